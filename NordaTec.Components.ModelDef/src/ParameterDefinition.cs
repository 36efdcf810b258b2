/*
 * Builds and maintains the definition of one model parameter. It fills the inherited naming,
 * sizing and type properties from a model data row, from an IO signal info row, from a BEB
 * parameter record or from an array definition, and Save writes the record back in the positions
 * the BEB Load reads. Apply merges a matching definition into this one and skips every property
 * whose read-only bit is set in PropROFlags; those bits come from Source through
 * GetStaticPropROFlags. The protected helpers derive NameInHeader from block names and header
 * variable names, with rules that vary by RTW file version. GetKey gives the lookup key that
 * GetArrayInfo and Apply use to match definitions across dictionaries.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using NordaTec.Components.ModelDef.ComponentModel;

namespace NordaTec.Components.ModelDef {
    /// <summary>
    /// The class which is related to the definition of Parameter
    /// </summary>
    [TypeConverter(typeof(ParameterDefinitionConverter))]
    internal class ParameterDefinition : CommonDefinition, IDisposable {
        #region private Constants

        // read only flags
        private const int ROMASK_NAME = 0x0001;
        private const int ROMASK_LABEL = 0x0002;
        private const int ROMASK_UNIT = 0x0004;
        private const int ROMASK_ENABLED = 0x0008;
        private const int ROMASK_DATATYPE = 0x0010;
        private const int ROMASK_LIMIT = 0x0020;
        private const int ROMASK_STEP = 0x0040;
        private const int ROMASK_NUMDIGITSAFTERDECIMAL = 0x0080;
        private const int ROMASK_PERSIST = 0x0100;
        private const int ROMASK_SETUPTYPE = 0x0200;
        private const int ROMASK_DEFAULTVALUE = 0x0400;
        private const int ROMASK_ARRAYINFO = 0x0800;
        /// <summary>
        /// ROMASK_ALL ORs the twelve single-bit masks above, 0x0001 through 0x0800, into 0x0FFF.
        /// The int indexer of BitVector32 returns true only when every bit of the mask is set, so
        /// each Is...ReadOnly getter tests exactly one bit.
        /// </summary>
        private const int ROMASK_ALL = 0x0FFF;

        /// <summary>
        /// Shared flag sets returned for the relayinfo and iosiginfo sources, so each instance with
        /// one of those sources gets the same vector value instead of building its own.
        /// </summary>
        private static readonly BitVector32 PropROFlags_RelayInfo;
        private static readonly BitVector32 PropROFlags_IOSigInfo;


        /// <summary>
        /// Load from a model row appends this once for a vector and twice for a matrix. A 2x3
        /// parameter therefore gets names ending in [0][0], while its IDInSource keeps a single
        /// [0].
        /// </summary>
        private const string K_DIMENSIONARRAY_SUFFIX = "[0]";
        private const string K_STORAGECLASS_EXPORTEDGLOBAL = "ExportedGlobal";
        private const string K_STORAGECLASS_SIMULINKGLOBAL = "SimulinkGlobal";
        /// <summary>
        /// K_ID_DELIMITER joins the IO subsystem ID and the signal name in IO signal IDs.
        /// K_NAME_DELIMITER joins subsystem, block and parameter parts everywhere else, and the
        /// name-parsing helpers split on it.
        /// </summary>
        private const string K_ID_DELIMITER = ".";
        private const string K_NAME_DELIMITER = "_";

        /// <summary>
        /// Values stored in Source. Only relayinfo and iosiginfo change the read-only flags;
        /// systemcode is assigned to System parameters whose record has no Source field.
        /// </summary>
        private const string K_SOURCE_SYSTEMCODE = "systemcode";
        private const string K_SOURCE_IOSIGINFO = "iosiginfo";
        private const string K_SOURCE_RELAYINFO = "relayinfo";

        /// <summary>
        /// First field of the parameter record line and of the optional line that carries Enabled
        /// in MDR files.
        /// </summary>
        private const string K_FILEID_PARAMINFO = "ParamInfo";
        private const string K_FILEID_SAVEINMDLFILE = "SaveInMdlFile";

        /// <summary>
        /// Version thresholds, parsed with CommonUtil.GetRTWFileVersion and compared with the
        /// model's RTW file version when names are derived.
        /// </summary>
        private const string K_RTWFILEVER_4_1 = "4.1";
        private const string K_RTWFILEVER_5_0 = "5.0";
        private const string K_RTWFILEVER_5_1 = "5.1";
        private const string K_RTWFILEVER_6_0 = "6.0";
        private const string K_RTWFILEVER_6_5 = "6.5";

        /// <summary>
        /// Subsystem ID passed to GetSubsystemIDInSource for models whose subsystem type is 0.
        /// </summary>
        private const string K_SUBSYSTEMID_ROOT = "root";

        /// <summary>
        /// Reported as the element type when a load fails.
        /// </summary>
        public const string K_DEFINITIONTYPE_PARAMETER = "Parameter";

        public const string K_PROPERTYNAME_STEP = "Step";
        public const string K_PROPERTYNAME_PERSIST = "Persist";
        public const string K_PROPERTYNAME_SETUPTYPE = "SetupType";
        public const string K_PROPERTYNAME_DEFAULTVALUE = "DefaultValue";

        #endregion

        #region private Members
        /// <summary>
        /// Guards Dispose(bool), so the owner reference is cleared only on the first disposing
        /// call.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The same object that is passed to the base constructor. After Dispose(true) clears it,
        /// Owner returns null.
        /// </summary>
        private ParameterDefManager _ParameterDefManager;

        private string _ParameterName = string.Empty;
        private ParameterType _ParameterType;
        /// <summary>
        /// Step starts at 1 until a load, CopyFrom or Apply sets it.
        /// </summary>
        private double _Step = 1;
        private bool _Persist;
        private SetupPermission _SetupType;
        private double _DefaultValue;

        /// <summary>
        /// -1 means no MDIndex. The IO signal Load also sets -1 when the linked element does not
        /// exist.
        /// </summary>
        private int _MDIndex = -1;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the two shared flag sets once. relayinfo makes all twelve properties read-only.
        /// iosiginfo locks only name, label, unit and data type, so limits, step, digits, persist,
        /// setup type, default value, enabled and array info stay editable.
        /// </summary>
        static ParameterDefinition()
        {
            PropROFlags_RelayInfo = new BitVector32(ROMASK_ALL);

            const int roMask = ROMASK_NAME | ROMASK_LABEL | ROMASK_UNIT | ROMASK_DATATYPE;
            PropROFlags_IOSigInfo = new BitVector32(roMask);
        }

        /// <summary>
        /// Passes null to the base and leaves the owner field null, so Owner returns null for
        /// instances built this way.
        /// </summary>
        private ParameterDefinition()
            : base(null)
        {
        }
        /// <summary>
        /// Clears IsDirty after setting the default limits of plus and minus 1e9, so a fresh
        /// definition starts out unchanged whatever those setters do.
        /// </summary>
        public ParameterDefinition(ParameterDefManager owner)
            : base(owner)
        {
            _ParameterDefManager = owner;
            UpperLimit = 1e9;
            LowerLimit = -1e9;
            IsDirty = false;
        }

        /// <summary>
        /// The base releases its state first. The owner reference is dropped only on the first call
        /// with disposing true; a call with disposing false just sets disposedValue.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!this.disposedValue)
            {
                if (disposing)
                {
                    _ParameterDefManager = null;
                }
            }
            this.disposedValue = true;
        }

        #endregion

        #region Properties

        [Browsable(false)]
        public ParameterDefManager Owner
        {
            get { return _ParameterDefManager; }
        }

        /// <summary>
        /// The setter marks the definition dirty only when the value actually differs.
        /// ParameterName, Step, Persist, SetupType and DefaultValue repeat this pattern, so
        /// assigning an equal value, as CopyFrom and Apply often do, leaves IsDirty untouched.
        /// </summary>
        [Browsable(false)]
        public ParameterType ParameterType
        {
            get { return _ParameterType; }
            set
            {
                if (_ParameterType != value)
                {
                    _ParameterType = value;
                    IsDirty = true;
                }
            }
        }

        [Browsable(false)]
        public string ParameterName
        {
            get { return _ParameterName; }
            set
            {
                if (_ParameterName != value)
                {
                    _ParameterName = value;
                    IsDirty = true;
                }
            }
        }

        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_Step")]
        [TypeConverter(typeof(StepConverter))]
        public double Step
        {
            get { return _Step; }
            set
            {
                if (_Step != value)
                {
                    _Step = value;
                    IsDirty = true;
                }
            }
        }

        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_NumDigitsAfterDecimal")]
        public ParameterDigit NumDigitsAfterDecimal
        {
            // The value is stored as an int in the base class. Enum.ToObject converts it without
            // checking, so a stored number with no matching ParameterDigit member still comes back
            // as that number.
            get { return (ParameterDigit)Enum.ToObject(typeof(ParameterDigit), base.NumDigitsAfterDecimal); }
            set { base.NumDigitsAfterDecimal = (int)value; }
        }

        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_Persist")]
        public bool Persist
        {
            get { return _Persist; }
            set
            {
                if (_Persist != value)
                {
                    _Persist = value;
                    IsDirty = true;
                }
            }
        }

        [Browsable(false)]
        public PersistType PersistType
        {
            // Derived from Persist rather than stored: false maps to DoNotPersist and true to
            // ParameterFile. There is no setter.
            get
            {
                if (_Persist == false)
                {
                    return PersistType.DoNotPersist;
                }
                return PersistType.ParameterFile;
            }
          }

        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_SetupType")]
        public SetupPermission SetupType
        {
            get { return _SetupType; }
            set
            {
                if (_SetupType != value)
                {
                    _SetupType = value;
                    IsDirty = true;
                }
            }
        }

        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_DefaultValue")]
        [TypeConverter(typeof(DefaultValueConverter))]
        public double DefaultValue
        {
            get { return _DefaultValue; }
            set
            {
                if (_DefaultValue != value)
                {
                    _DefaultValue = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one does not mark the definition dirty.
        /// </summary>
        [Browsable(false)]
        public int MDIndex
        {
            get { return _MDIndex; }
            set { _MDIndex = value; }
        }

        //////////////////////ReadOnly//////////////////////
        [Browsable(false)]
        public override bool IsNameReadOnly
        {
            // Each read-only getter tests its own bit of the flags that the loads set from Source.
            // For a source other than relayinfo or iosiginfo, every getter returns false.
            get { return base.PropROFlags[ROMASK_NAME]; }
        }

        [Browsable(false)]
        public override bool IsLabelReadOnly { get { return base.PropROFlags[ROMASK_LABEL]; } }

        [Browsable(false)]
        public override bool IsEnabledReadOnly { get { return base.PropROFlags[ROMASK_ENABLED]; } }

        [Browsable(false)]
        public override bool IsUnitReadOnly { get { return base.PropROFlags[ROMASK_UNIT]; } }

        [Browsable(false)]
        public override bool IsDataTypeReadOnly { get { return base.PropROFlags[ROMASK_DATATYPE]; } }

        [Browsable(false)]
        public override bool IsLimitReadOnly { get { return base.PropROFlags[ROMASK_LIMIT]; } }

        /// <summary>
        /// Step, persist, setup type and default value have no counterpart in the base, so these
        /// getters are declared here rather than overridden. Apply reads them the same way as the
        /// overridden ones.
        /// </summary>
        [Browsable(false)]
        public bool IsStepReadOnly { get { return base.PropROFlags[ROMASK_STEP]; } }

        [Browsable(false)]
        public override bool IsNumDigitsAfterDecimalReadOnly { get { return base.PropROFlags[ROMASK_NUMDIGITSAFTERDECIMAL]; } }

        [Browsable(false)]
        public bool IsPersistReadOnly { get { return base.PropROFlags[ROMASK_PERSIST]; } }

        [Browsable(false)]
        public bool IsSetupTypeReadOnly { get { return base.PropROFlags[ROMASK_SETUPTYPE]; } }

        [Browsable(false)]
        public bool IsDefaultValueReadOnly { get { return base.PropROFlags[ROMASK_DEFAULTVALUE]; } }

        [Browsable(false)]
        public override bool IsArrayInfoReadOnly { get { return base.PropROFlags[ROMASK_ARRAYINFO]; } }

        #endregion

        #region Public method

        /// <summary>
        /// Loads a contents of excel file entry.
        /// </summary>
        /// <param name="parameterRow">The entry of a excel file(*.csv,*.xls).</param>
        /// <param name="blockDataTable">Block information from code.</param>
        /// <param name="subSystemDataTable">Subsystem information from code.</param>
        /// <param name="nameList">Definition name list</param>
        /// <param name="index">The index of the table data.</param>
        /// <param name="modelIndex"></param>
        public bool Load(ModelDataSet.ParameterRow parameterRow, ModelDataSet.BlockDataTable blockDataTable
            , ModelDataSet.SubSystemDataTable subSystemDataTable, Dictionary<string, string> nameList, int index, int modelIndex)
        {
            // Returns false when the row fails validation, when the fixed-point or system
            // definition is missing, and on other errors. Only UnsupportedDataTypeException
            // escapes to the caller.
            try
            {
                if (!ModelDataSetUtil.ValidateParameterRow(parameterRow))
                {
                    return false;
                }

                // Rows from model data are never links, so any earlier link information is
                // cleared.
                LinkType = LinkType.None;
                LinkIDInSource = string.Empty;

                // Double is only the initial value for the out argument. A data type that
                // GetModelDataType cannot map aborts the load with UnsupportedDataTypeException.
                ModelDataType modelDataType = ModelDataType.Double;
                if (!ModelDataSetUtil.GetModelDataType(parameterRow, out modelDataType))
                {
                    throw new UnsupportedDataTypeException(parameterRow);
                }

                FixedPointDefinition fixedPointDefinition = null;
                string fixedPointIDInSource = string.Empty;
                // A fixed-point index of -1 or less means no fixed-point type. A valid index
                // overrides the mapped type with FixedPoint, and an index with no matching
                // definition fails the load.
                if (parameterRow.FixedPointIdx > -1)
                {
                    fixedPointDefinition = FpDM.GetFixedPointDefinition(modelIndex, parameterRow.FixedPointIdx);
                    if (fixedPointDefinition != null)
                    {
                        fixedPointIDInSource = fixedPointDefinition.IDInSource;
                        modelDataType = ModelDataType.FixedPoint;
                    }
                    else
                    {
                        return false;
                    }
                }
                this.ModelDataType = modelDataType;
                FixedPointIDInSource = fixedPointIDInSource;

                // The system definition decides which types are allowed. With
                // SupportAllModelDataType, the data type and limits are derived from the model
                // type and any fixed-point definition. Otherwise only Boolean is accepted, and
                // DataType and the limits keep their current values.
                SystemDefinition systemDefinition = SysDM.GetSystemDefinition(modelIndex);
                if (systemDefinition == null) return false;
                if (systemDefinition.SupportAllModelDataType)
                {
                    DataType = CommonUtil.GetDataType(ModelDataType);
                    UpperLimit = CommonUtil.GetUpperLimit(ModelDataType, fixedPointDefinition);
                    LowerLimit = CommonUtil.GetLowerLimit(ModelDataType, fixedPointDefinition);
                }
                else if (ModelDataType != ModelDataType.Boolean)
                {
                    throw new UnsupportedDataTypeException(parameterRow);
                }

                ModelIndex = modelIndex;
                // ArrayIndex starts at 1, the first element. The BEB Load reports a record as an
                // array's first element only when ArrayIndex is 1.
                ArrayIndex = 1;
                // A row is an array when either dimension exceeds 1. The actual sizes then come
                // from GetArraySize; otherwise both sizes are forced to 1.
                if (parameterRow.RowSize > 1 || parameterRow.ColSize > 1)
                {
                    IsArray = true;
                    int[] arraySize = ModelDataSetUtil.GetArraySize(parameterRow);
                    RowSize = arraySize[0];
                    ColumnSize = arraySize[1];
                }
                else
                {
                    IsArray = false;
                    RowSize = 1;
                    ColumnSize = 1;
                }

                // arraySuffixID keeps the single [0] used in IDInSource. arraySuffix doubles to
                // [0][0] when both stored sizes exceed 1, and is used for the names shown on the
                // model and in the header.
                string arraySuffix = (IsArray) ? K_DIMENSIONARRAY_SUFFIX : string.Empty;
                string arraySuffixID = arraySuffix;
                if (RowSize > 1 && ColumnSize > 1)
                {
                    arraySuffix += arraySuffix;
                }
                string identifierMODEL = string.Empty;
                string subsystemIDSource = string.Empty;

                // The storage class chooses how names are built. The two global classes name the
                // parameter after its identifier under a per-model global subsystem ID. Any other
                // class is treated as a block parameter.
                switch (parameterRow.StorageClass)
                {
                    case K_STORAGECLASS_EXPORTEDGLOBAL: // Parameter Block
                        {
                            // Example: identifier gain as a 1x4 vector gives NameOnModel gain[0].
                            // Its IDInSource is the exported global subsystem ID, an underscore
                            // and gain[0].
                            identifierMODEL = parameterRow.Identifier + arraySuffix;
                            subsystemIDSource = CommonUtil.GetExportedGlobalSubsystemID(modelIndex);
                            IDInSource = subsystemIDSource + K_NAME_DELIMITER + parameterRow.Identifier + arraySuffixID;
                            NameOnModel = identifierMODEL;
                            SubsystemIDInSource = subsystemIDSource;
                            ParameterName = identifierMODEL;
                            NameInHeader = identifierMODEL;
                            BlockName = string.Empty;
                            BlockType = string.Empty;
                            BlockIDInSource = string.Empty;
                        }
                        break;

                    case K_STORAGECLASS_SIMULINKGLOBAL: // Simulink global memory
                        {
                            string parameterName = parameterRow.Identifier;
                            // Only a leading rtP_ is removed, so identifier rtP_k becomes k. An
                            // identifier without that prefix is used unchanged.
                            if (parameterName.StartsWith("rtP_"))
                                parameterName = parameterName.Substring("rtP_".Length);
                            identifierMODEL = parameterName + arraySuffix;
                            subsystemIDSource = CommonUtil.GetSimulinkGlobalSubsystemID(modelIndex);
                            IDInSource = subsystemIDSource + K_NAME_DELIMITER + parameterName + arraySuffixID;
                            NameOnModel = identifierMODEL;
                            SubsystemIDInSource = subsystemIDSource;
                            ParameterName = identifierMODEL;
                            NameInHeader = identifierMODEL;
                            BlockName = string.Empty;
                            BlockType = string.Empty;
                            BlockIDInSource = string.Empty;
                        }
                        break;

                    default: // GPB
                        {
                            // Block name and type stay empty when the row has no matching block.
                            ModelDataSet.BlockRow blockRow = ModelDataSetUtil.GetBlockRow(parameterRow, blockDataTable);
                            if (blockRow == null)
                            {
                                BlockName = string.Empty;
                                BlockType = string.Empty;
                            }
                            else
                            {
                                BlockName = blockRow.Name;
                                BlockType = blockRow.Type;
                            }

                            // The subsystem ID comes from the block row's subsystem index. The
                            // block ID is built from that subsystem ID and the parameter row's
                            // system and block indexes.
                            subsystemIDSource = ModelDataSetUtil.GetSubSystemID(subSystemDataTable, blockRow.SubSysIdx);
                            SubsystemIDInSource = CommonUtil.GetSubsystemIDInSource(modelIndex, subsystemIDSource);
                            BlockIDInSource = CommonUtil.GetBlockIDInSource(modelIndex, subsystemIDSource,
                                parameterRow.SysIdx, parameterRow.BlkIdx);
                            ParameterName = parameterRow.Name;
                            // Example: block Gain1 with parameter Gain and no array gives
                            // NameOnModel Gain1_Gain. IDInSource is BlockIDInSource, an underscore
                            // and Gain.
                            NameOnModel = BlockName + K_NAME_DELIMITER + _ParameterName + arraySuffix;
                            IDInSource = BlockIDInSource + K_NAME_DELIMITER + _ParameterName + arraySuffixID;

                            // The header name follows version-dependent naming rules, so
                            // CreateNameInHeader derives it separately from the model name.
                            NameInHeader = CreateNameInHeader(parameterRow, blockRow, subsystemIDSource, arraySuffix, systemDefinition, nameList);
                        }
                        break;
                }

                // The label is NameOnModel passed through ReplaceComma. The read-only flags are
                // then taken from the row's Source.
                Label = CommonUtil.ReplaceComma(NameOnModel);
                Index = index;
                MDIndex = parameterRow.MDIndex;

                Source = parameterRow.Source;
                PropROFlags = GetPropROFlags(Source);
            }
            catch (UnsupportedDataTypeException)
            {
                // Unsupported data types are rethrown so the caller can tell them apart. Any other
                // failure is reported through Error.DetectBadElementError with the row identifier
                // and returns false.
                throw;
            }
            catch (Exception)
            {
                Error.DetectBadElementError(string.Empty, K_DEFINITIONTYPE_PARAMETER, parameterRow.Identifier);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads a one IO signal variable to IOSigInfo.csv
        /// </summary>
        /// <param name="parameterInfoRow"></param>
        /// <param name="logicalIOInfoRow"></param>
        /// <param name="linkIDInSource"></param>
        /// <param name="linkedParameterDefinition"></param>
        /// <param name="modelIndex"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public bool Load(NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.ParameterInfoRow parameterInfoRow
            , NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow logicalIOInfoRow
            , string linkIDInSource, ParameterDefinition linkedParameterDefinition, int modelIndex, string nodeName)
        {
            // A missing row or an empty identifier is rejected before any property changes.
            if (parameterInfoRow == null) return false;

            if (string.IsNullOrEmpty(parameterInfoRow.Identifier)) return false;

            try
            {
                // IO signal definitions are links: the link type is IOSigRef and the caller's link
                // ID is kept.
                LinkType = LinkType.IOSigRef;
                LinkIDInSource = linkIDInSource;

                // A missing logical IO row or a negative element index both mean element 0.
                int elementIndex = 0;
                if (logicalIOInfoRow != null && logicalIOInfoRow.ElementIndex > -1)
                {
                    elementIndex = logicalIOInfoRow.ElementIndex;
                }

                // With a linked definition, the data type is inherited and Index and MDIndex point
                // at the linked element. For a linked array of size 4, element 2 gives the linked
                // values plus 2, and element 4 or higher gives -1 for both. A size of 1 uses the
                // linked indexes directly, whatever the element index.
                if (linkedParameterDefinition != null)
                {
                    ModelDataType = linkedParameterDefinition.ModelDataType;
                    FixedPointIDInSource = linkedParameterDefinition.FixedPointIDInSource;
                    int arraySize = linkedParameterDefinition.ArraySize;
                    if (arraySize == 1)
                    {
                        Index = linkedParameterDefinition.Index;
                        MDIndex = linkedParameterDefinition.MDIndex;
                    }
                    else if (elementIndex >= arraySize)
                    {
                        Index = -1;
                        MDIndex = -1;
                    }
                    else
                    {
                        Index = linkedParameterDefinition.Index + elementIndex;
                        MDIndex = linkedParameterDefinition.MDIndex + elementIndex;
                    }
                }
                else
                {
                    // Without a linked definition, the signal is treated as Double with no
                    // indexes.
                    ModelDataType = ModelDataType.Double;
                    FixedPointIDInSource = string.Empty;
                    Index = -1;
                    MDIndex = -1;
                }

                // Limits come from the model data type alone, because no fixed-point definition is
                // passed.
                UpperLimit = CommonUtil.GetUpperLimit(ModelDataType, null);
                LowerLimit = CommonUtil.GetLowerLimit(ModelDataType, null);

                // A node name is appended after @. Identifier sig on node N1 becomes sig@N1, and
                // IDInSource becomes the IO subsystem ID, a dot and sig@N1.
                string identifierMODEL = parameterInfoRow.Identifier;
                if (!string.IsNullOrEmpty(nodeName))
                {
                    identifierMODEL += "@" + nodeName;
                }

                string subsystemIDSource = CommonUtil.GetIOSubsystemID(modelIndex);
                ModelIndex = modelIndex;
                IDInSource = subsystemIDSource + K_ID_DELIMITER + identifierMODEL;
                NameOnModel = identifierMODEL;
                Label = CommonUtil.ReplaceComma(identifierMODEL);
                SubsystemIDInSource = subsystemIDSource;
                ParameterName = identifierMODEL;
                NameInHeader = identifierMODEL;
                BlockName = string.Empty;
                BlockType = string.Empty;
                BlockIDInSource = string.Empty;
                // IO signal definitions are always scalars, whatever size the linked definition
                // has.
                IsArray = false;
                RowSize = 1;
                ColumnSize = 1;
                ArrayIndex = 1;
                Unit = parameterInfoRow.Unit;
                SelectString = parameterInfoRow.SelectionString;
                // DataType comes from the info row's own data type, independent of the
                // ModelDataType taken from the link.
                DataType = CommonUtil.GetDataType(parameterInfoRow.DataType);

                // Unlike the model row load, Source is fixed to iosiginfo, which locks name,
                // label, unit and data type against Apply.
                Source = K_SOURCE_IOSIGINFO;
                PropROFlags = GetPropROFlags(Source);

                return true;
            }
            catch (UnsupportedDataTypeException)
            {
                throw;
            }
            catch (Exception e)
            {
                Error.DetectBadElementError(e.Message, K_DEFINITIONTYPE_PARAMETER, parameterInfoRow.Identifier);
            }

            // Reached only after a failure other than an unsupported data type has been reported.
            return false;

        }

        /// <summary>
        /// Loads an array parameter.
        /// </summary>
        /// <param name="parameterDefinition">The array parameter defintion.</param>
        /// <param name="arrayIndex">The elemnt index of the array parameter.</param>
        /// <param name="index"></param>
        /// <param name="rtwFileVersion"></param>
        /// <param name="mDIndex"></param>
        public void LoadArrayInfo(ParameterDefinition parameterDefinition, int arrayIndex, int index
            , Version rtwFileVersion, int mDIndex)
        {
            try
            {
                // Copies everything except the element position from the given array definition.
                // The caller supplies index and mDIndex for each element, and any exception
                // propagates.
                ModelIndex = parameterDefinition.ModelIndex;
                Index = index;
                MDIndex = mDIndex;
                SubsystemIDInSource = parameterDefinition.SubsystemIDInSource;
                BlockIDInSource = parameterDefinition.BlockIDInSource;
                ParameterName = parameterDefinition.ParameterName;
                BlockName = parameterDefinition.BlockName;
                BlockType = parameterDefinition.BlockType;
                FixedPointIDInSource = parameterDefinition.FixedPointIDInSource;
                Enabled = parameterDefinition.Enabled;
                Unit = parameterDefinition.Unit;
                DataType = parameterDefinition.DataType;
                ModelDataType = parameterDefinition.ModelDataType;
                SelectString = parameterDefinition.SelectString;
                UpperLimit = parameterDefinition.UpperLimit;
                LowerLimit = parameterDefinition.LowerLimit;
                Step = parameterDefinition.Step;
                NumDigitsAfterDecimal = parameterDefinition.NumDigitsAfterDecimal;
                Persist = parameterDefinition.Persist;
                SetupType = parameterDefinition.SetupType;
                LinkType = parameterDefinition.LinkType;
                LinkIDInSource = parameterDefinition.LinkIDInSource;

                // Source and the read-only flags are copied as they are, so every element is
                // locked the same way as its array.
                Source = parameterDefinition.Source;
                PropROFlags = parameterDefinition.PropROFlags;

                // The old suffix is computed from the source's own sizes and ArrayIndex before
                // this instance's values change. That suffix can then be stripped from the copied
                // name and label.
                string oldArraySuffix = CommonUtil.GetArraySuffix(parameterDefinition.RowSize,
                    parameterDefinition.ColumnSize, parameterDefinition.ArrayIndex, rtwFileVersion);

                IsArray = parameterDefinition.IsArray;
                RowSize = parameterDefinition.RowSize;
                ColumnSize = parameterDefinition.ColumnSize;
                ArrayIndex = arrayIndex;

                string arraySuffix = CommonUtil.GetArraySuffix(RowSize, ColumnSize, ArrayIndex, rtwFileVersion);
                string arraySuffixForID = CommonUtil.GetArraySuffixForID(RowSize, ColumnSize, ArrayIndex, rtwFileVersion);
                // IDInSource and NameInHeader are cut at the bracket with ExtractString and then
                // get this element's suffix. NameOnModel uses GetArrayTitle instead.
                IDInSource = CommonUtil.ExtractString(parameterDefinition.IDInSource, "[", 1).Trim() + arraySuffixForID;
                NameOnModel = CommonUtil.GetArrayTitle(parameterDefinition.NameOnModel) + arraySuffix;
                NameInHeader = CommonUtil.ExtractString(parameterDefinition.NameInHeader, "[", 1).Trim() + arraySuffix;

                // Name and Label are rewritten only when non-empty. A trailing old suffix is
                // replaced by the new one; otherwise the new suffix is simply appended. The name
                // goes to TempName rather than Name.
                string name = parameterDefinition.Name;
                if (!string.IsNullOrEmpty(name))
                {
                    if (name.EndsWith(oldArraySuffix))
                    {
                        name = name.Remove(name.Length - oldArraySuffix.Length);
                    }
                    TempName = name + arraySuffix;
                }

                string label = parameterDefinition.Label;
                if (!string.IsNullOrEmpty(label))
                {
                    if (label.EndsWith(oldArraySuffix))
                    {
                        label = label.Remove(label.Length - oldArraySuffix.Length);
                    }
                    Label = label + arraySuffix;
                }
            } 
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads a contents of parameter section of a BEB file.
        /// </summary>
        /// <param name="file">The BEB file.</param>
        /// <returns>True if record is array and is not first element; false otherwise.</returns>
        /// <remarks>
        /// This method load contents of parameter file(*.par,*.mdl).
        /// </remarks>
        public override bool Load(BEBFile file)
        {
            // Save writes ParamInfo first, followed by the values in the positions read below.
            string[] items = ReadLine(file, K_FILEID_PARAMINFO, 22, false);

            IDInSource = items[1];
            ParameterType = (ParameterType)Enum.ToObject(typeof(ParameterType), Convert.ToInt32(items[2]));
            SubsystemIDInSource = items[3];
            BlockIDInSource = items[4];
            NameInHeader = items[5];
            Index = Convert.ToInt32(items[6]);
            ColumnSize = Convert.ToInt32(items[7]);
            RowSize = Convert.ToInt32(items[8]);
            ParameterName = items[9];
            // Field 10 holds the Enabled flag that Save writes, but Enabled is taken instead from
            // the optional SaveInMdlFile line further down.
            Name = items[11];
            Label = items[12];
            Unit = items[13];
            DataType = (DataType)Enum.ToObject(typeof(DataType), Convert.ToInt32(items[14]));
            SelectString = items[15];
            UpperLimit = Convert.ToDouble(items[16]);
            LowerLimit = Convert.ToDouble(items[17]);
            Step = Convert.ToDouble(items[18]);
            NumDigitsAfterDecimal = (ParameterDigit)Enum.ToObject(typeof(ParameterDigit), Convert.ToInt32(items[19]));
            Persist = (Convert.ToInt32(items[20]) == 1);
            SetupType = (SetupPermission)Enum.ToObject(typeof(SetupPermission), Convert.ToInt32(items[21]));
            DefaultValue = Convert.ToDouble(items[22]);

            // Trailing fields are optional and read only when the line is long enough. Fewer than
            // 25 fields means a non-array with ArrayIndex -1; fewer than 26 means Double; fewer
            // than 27 means no fixed-point ID; fewer than 29 means no link; fewer than 30 means no
            // Source.
            if (items.Length > 24)
            {
                IsArray = (Convert.ToInt32(items[23]) == 1);
                ArrayIndex = Convert.ToInt32(items[24]);
            }
            else
            {
                IsArray = false;
                ArrayIndex = -1;
            }

            if (items.Length > 25)
            {
                ModelDataType = (ModelDataType)Enum.ToObject(typeof(ModelDataType), Convert.ToInt32(items[25]));
            }
            else
            {
                ModelDataType = ModelDataType.Double;
            }

            if (items.Length > 26)
            {
                FixedPointIDInSource = items[26];
            }
            else
            {
                FixedPointIDInSource = string.Empty;
            }
   
            if (items.Length > 28)
            {
                LinkType = (LinkType)Enum.ToObject(typeof(LinkType), Convert.ToInt32(items[27]));
                LinkIDInSource = items[28];
            }
            else
            {
                LinkType = LinkType.None;
                LinkIDInSource = string.Empty;
            }

            if (items.Length > 29)
            {
                Source = items[29];
            }
            else
            {
                // Without a Source field, the source is inferred. IO signal links get iosiginfo,
                // and a System parameter gets systemcode even if it is also such a link, because
                // that check runs second.
                if (LinkType == LinkType.IOSigRef)
                {
                    Source = K_SOURCE_IOSIGINFO;
                }

                if (_ParameterType == ParameterType.System)
                {
                    Source = K_SOURCE_SYSTEMCODE;
                }
            }
            // Flags are recomputed from Source rather than stored, so relayinfo and iosiginfo
            // records are locked again on every load.
            PropROFlags = GetPropROFlags(Source);

            // For System parameters, K_NAME_SAMPLINGINERVAL is replaced by
            // K_NAME_SAMPLINGINTERVAL, both at the end of IDInSource and when it is the whole
            // header name.
            if (_ParameterType == ParameterType.System)
            {
                if (IDInSource.EndsWith(Consts.K_NAME_SAMPLINGINERVAL))
                {
                    IDInSource = IDInSource.Replace(Consts.K_NAME_SAMPLINGINERVAL, Consts.K_NAME_SAMPLINGINTERVAL);
                }
                if (NameInHeader == Consts.K_NAME_SAMPLINGINERVAL)
                {
                    NameInHeader = Consts.K_NAME_SAMPLINGINTERVAL;
                }
            }

            // NameOnModel is not in the record and defaults to NameInHeader. For a Block parameter
            // whose block definition is found, it is rebuilt as block name, underscore, parameter
            // name and the header name's array suffix.
            NameOnModel = NameInHeader;
            BlockName = string.Empty;
            BlockType = string.Empty;
            if (_ParameterType == ParameterType.Block && !string.IsNullOrEmpty(BlockIDInSource))
            {
                BlockDefinition blockDefinition = BlkDM.ItemOf(BlockIDInSource);
                if (blockDefinition != null)
                {
                    string arraySuffix = CommonUtil.GetArraySuffix(NameInHeader);
                    NameOnModel = blockDefinition.BlockName + K_NAME_DELIMITER + _ParameterName + arraySuffix;
                    BlockName = blockDefinition.BlockName;
                    BlockType = blockDefinition.BlockType;
                }
            }

            // TempName starts as the loaded Name. The model index is derived from IDInSource, so
            // it matches the stored ID.
            TempName = Name;
            ModelIndex = CommonUtil.GetModelIndex(IDInSource);

            bool isEnabled = true;
            string line = string.Empty;
            // The next line must exist. End closes the record and leaves Enabled true. A
            // SaveInMdlFile line supplies Enabled and is followed by a closing line that
            // ReadEndLine consumes. Any other first field throws InvalidFileException.
            if (!file.ReadLine(ref line))
            {
                throw new InvalidFileException(string.Format(Properties.Resources.Exception_InvalidFile
                    , file.FilePath), file.FilePath);
            }

            if (line != "End")
            {
                items = CommonUtil.SplitCommaLine(line);

                if (items[0] != K_FILEID_SAVEINMDLFILE)
                {
                    throw new InvalidFileException(string.Format(Properties.Resources.Exception_UnknownIdentifier
                        , items[0]), file.FilePath);
                }
                isEnabled = Convert.ToBoolean(items[1]);

                ReadEndLine(file);
            }

            Enabled = isEnabled;

            // True for scalars and for an array's first element (ArrayIndex 1), so the caller can
            // tell the first element apart from later ones.
            return (IsArray == false || ArrayIndex == 1);
        }

        /// <summary>
        /// Saves the parameter definition in the specfied BEB file.
        /// </summary>
        /// <param name="file">The BEB file.</param>
        public override void Save(BEBFile file)
        {
            // A null file writes nothing.
            if (file == null) return;

            try
            {
                // Appends 29 values after the ParamInfo identifier, in the positions the BEB Load
                // reads, with booleans written as 1 or 0.
                StringBuilder builder = new StringBuilder(K_FILEID_PARAMINFO);
                AppendValue(builder, IDInSource);
                AppendValue(builder, Convert.ToInt32(_ParameterType));
                AppendValue(builder, SubsystemIDInSource);
                AppendValue(builder, BlockIDInSource);
                AppendValue(builder, NameInHeader);
                AppendValue(builder, Index);
                AppendValue(builder, ColumnSize);
                AppendValue(builder, RowSize);
                AppendValue(builder, _ParameterName);
                if (Enabled)
                {
                    AppendValue(builder, 1);
                }
                else
                {
                    AppendValue(builder, 0);
                }
                AppendValue(builder, Name);
                AppendValue(builder, Label);
                AppendValue(builder, Unit);
                AppendValue(builder, Convert.ToInt32(DataType));
                AppendValue(builder, SelectString);
                AppendValue(builder, UpperLimit);
                AppendValue(builder, LowerLimit);
                AppendValue(builder, Step);
                AppendValue(builder, Convert.ToInt32(NumDigitsAfterDecimal));
                if (_Persist)
                {
                    AppendValue(builder, 1);
                }
                else
                {
                    AppendValue(builder, 0);
                }
                AppendValue(builder, Convert.ToInt32(_SetupType));
                AppendValue(builder, _DefaultValue);
                if (IsArray)
                {
                    AppendValue(builder, 1);
                }
                else
                {
                    AppendValue(builder, 0);
                }
                AppendValue(builder, ArrayIndex);
                AppendValue(builder, Convert.ToInt32(ModelDataType));
                AppendValue(builder, FixedPointIDInSource);
                AppendValue(builder, Convert.ToInt32(LinkType));
                AppendValue(builder, LinkIDInSource);
                AppendValue(builder, Source);

                // The main record is written for every file type.
                file.WriteLine(builder.ToString());

                // MDR file only
                if (!file.IsMdr)
                {
                    // Non-MDR files stop after the ParamInfo line. Only MDR files get the
                    // SaveInMdlFile line carrying Enabled, which the BEB Load reads back.
                    return;
                }

                // The builder is reused, so it is cleared before the second line is built.
                builder.Clear();
                AppendValue(builder, K_FILEID_SAVEINMDLFILE);
                AppendValue(builder, Enabled);
                file.WriteLine(builder.ToString());
            } 
            catch (Exception)
              {
                throw;
            }
        }

        /// <summary>
        /// Copies a specified definition to this instance.
        /// </summary>
        /// <param name="definition">The copied parameter definition.</param>
        public override void CopyFrom(Definition definition)
        {
            // Null input, a non-parameter definition and this instance itself are all ignored.
            // Otherwise the base copies its share first, and the parameter-only fields follow,
            // including MDIndex. This method does not consult the read-only flags.
            if (definition == null)
            {
                return;
            }

            ParameterDefinition parameterDefinition = definition as ParameterDefinition;
            // A non-parameter definition makes the cast null and is not copied.
            if (parameterDefinition == null || parameterDefinition == this)
            {
                return;
            }

            base.CopyFrom(definition);
            MDIndex = parameterDefinition.MDIndex;
            this.ParameterType = parameterDefinition.ParameterType;
            Step = parameterDefinition.Step;
            Persist = parameterDefinition.Persist;
            SetupType = parameterDefinition.SetupType;
            DefaultValue = parameterDefinition.DefaultValue;
            ParameterName = parameterDefinition.ParameterName;
        }

        /// <summary>
        /// Swaps the model ID prefix on IDInSource and SubsystemIDInSource by replacing as many
        /// leading characters as the old model ID has. Name, together with TempName, is renamed
        /// only when it starts with the old ID. Nothing changes when the index is already the same.
        /// </summary>
        public void ChangeModelIndex(int modelIndex)
        {
            if (ModelIndex != modelIndex)
            {
                string oldModelID = CommonUtil.GetModelID(ModelIndex);
                string newModelID = CommonUtil.GetModelID(modelIndex);

                IDInSource = newModelID + IDInSource.Substring(oldModelID.Length);
                SubsystemIDInSource = newModelID + SubsystemIDInSource.Substring(oldModelID.Length);

                if (!string.IsNullOrEmpty(Name) && Name.StartsWith(oldModelID))
                {
                    string newName = newModelID + Name.Substring(oldModelID.Length);
                    TempName = newName;
                    Name = newName;
                }

                ModelIndex = modelIndex;
            }
        }

        /// <summary>
        /// For CSV file
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="sourceType"></param>
        /// <param name="isArray"></param>
        /// <param name="arrayIndex"></param>
        /// <returns></returns>
        public bool GetArrayInfo(Dictionary<string, ParameterDefinition> dictionary, SourceType sourceType, ref bool isArray, ref int arrayIndex)
        {
            // Finds the matching definition by this instance's key for the given source type.
            // Returns false and leaves the ref arguments untouched when the dictionary is null,
            // the key is absent or the entry is null.
            if (dictionary != null)
            {
                string key = GetKey(sourceType);
                if (dictionary.ContainsKey(key))
                {
                    ParameterDefinition parameterDefinition = dictionary[key];
                    if (parameterDefinition != null)
                    {
                        isArray = parameterDefinition.IsArray;
                        arrayIndex = parameterDefinition.ArrayIndex;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches a dictionary entry by key and array size, merges it into this definition, and
        /// then takes the entry's header name and array suffix.
        /// </summary>
        public void Apply(Dictionary<string, ParameterDefinition> dictionary, SourceType sourceType, bool ignoreDefaultValue, bool adoptSpecifiedValue)
        {
            // The current Name moves to TempName and is cleared before the lookup, so this happens
            // even when no match is found and the method returns early.
            TempName = Name;
            SetNameEmpty();

            // ApplyUnit
            string key = GetKey(sourceType);
            if (!dictionary.ContainsKey(key))
            {
                return;
            }
            ParameterDefinition parameterDefinition = dictionary[key];
            // A size mismatch leaves every other property unchanged.
            if (ArraySize != parameterDefinition.ArraySize)
            {
                return;
            }

            // Copy all to base definition
            Apply(parameterDefinition, ignoreDefaultValue, adoptSpecifiedValue);

            // NameInHeader is taken from the matched entry unconditionally. NameOnModel keeps this
            // instance's title and takes the entry's array suffix.
            NameInHeader = parameterDefinition.NameInHeader;
            string arraySuffix = CommonUtil.GetArraySuffix(parameterDefinition.NameOnModel);
            string nameOnModelTitle = CommonUtil.GetArrayTitle(NameOnModel);
            NameOnModel = nameOnModelTitle + arraySuffix;
        }


        /// <summary>
        /// Copies a specified parameter definition to this instance.
        /// </summary>
        /// <param name="parameterDefinition">The copied parameter definition.</param>
        public void Apply(ParameterDefinition parameterDefinition, bool ignoreDefaultValue, bool adoptSpecifiedValue)
        {
            // Copies each editable property from the given definition and skips every property
            // whose bit in PropROFlags is set.
            if (parameterDefinition == null) return;

            // Array shape is copied only when array info is editable. If this instance is an array
            // and only one side is one-dimensional, the names first take the source's suffix so
            // they fit the new shape.
            if (IsArrayInfoReadOnly == false)
            {
                if (ColumnSize > 1 || RowSize > 1)
                {
                    if (Is1DArray != parameterDefinition.Is1DArray)
                    {
                        string arraySuffix = CommonUtil.GetArraySuffix(parameterDefinition.NameOnModel);
                        NameOnModel = CommonUtil.GetArrayTitle(NameOnModel) + arraySuffix;
                        NameInHeader = CommonUtil.GetArrayTitle(NameInHeader) + arraySuffix;
                    }
                }

                ColumnSize = parameterDefinition.ColumnSize;
                RowSize = parameterDefinition.RowSize;
                IsArray = parameterDefinition.IsArray;
            }
            // The source's Name goes to TempName, not to Name.
            if (!IsNameReadOnly)
            {
                TempName = parameterDefinition.Name;
            }
            if (!IsLabelReadOnly)
            {
                Label = parameterDefinition.Label;
            }
            // adoptSpecifiedValue keeps this instance's Enabled value; ignoreDefaultValue likewise
            // keeps its DefaultValue.
            if (!adoptSpecifiedValue && !IsEnabledReadOnly)
            {
                Enabled = parameterDefinition.Enabled;
            }
            if (!IsUnitReadOnly)
            {
                Unit = parameterDefinition.Unit;
            }
            // SelectString moves together with DataType under the same bit.
            if (!IsDataTypeReadOnly)
            {
                DataType = parameterDefinition.DataType;
                SelectString = parameterDefinition.SelectString;
            }
            // Both limits share one bit, just as the two sizes and IsArray share the array-info
            // bit above.
            if (!IsLimitReadOnly)
            {
                UpperLimit = parameterDefinition.UpperLimit;
                LowerLimit = parameterDefinition.LowerLimit;
            }
            if (!IsStepReadOnly)
            {
                Step = parameterDefinition.Step;
            }
            if (!IsNumDigitsAfterDecimalReadOnly)
            {
                NumDigitsAfterDecimal = parameterDefinition.NumDigitsAfterDecimal;
            }
            if (!IsPersistReadOnly)
            {
                Persist = parameterDefinition.Persist;
            }
            if (!IsSetupTypeReadOnly)
            {
                SetupType = parameterDefinition.SetupType;
            }
            if (!ignoreDefaultValue && !IsDefaultValueReadOnly)
            {
                DefaultValue = parameterDefinition.DefaultValue;
            }
            // Both definitions are marked IsAlreadyCopied, even when every property was read-only.
            IsAlreadyCopied = true;
            parameterDefinition.IsAlreadyCopied = true;
        }

        /// <summary>
        /// Reshapes this element for new sizes. When the suffix for the new sizes differs from the
        /// one on NameOnModel, the model name, header name, Name and Label are rewritten. The sizes
        /// themselves are stored last.
        /// </summary>
        public void AdjustArrayPropertyChanged(int rowSize, int columnSize, Version rTWFileVersion)
        {
            string oldArraySuffix = CommonUtil.GetArraySuffix(NameOnModel);
            string newArraySuffix = CommonUtil.GetArraySuffix(rowSize, columnSize, ArrayIndex, rTWFileVersion);
            if (oldArraySuffix != newArraySuffix)
            {
                NameOnModel = CommonUtil.GetArrayTitle(NameOnModel) + newArraySuffix;
                NameInHeader = CommonUtil.ExtractString(NameInHeader, "[", 1).Trim() + newArraySuffix;
                // Name is rewritten only when it ends with the old suffix. The namer entry is
                // removed before TempName changes, and Name is then cleared through SetNameEmpty.
                if (Name.EndsWith(oldArraySuffix))
                {
                  
                    if (Namer != null)
                    {
                        Namer.Remove(this);
                    }

                    TempName = Name.Remove(Name.Length - oldArraySuffix.Length) + newArraySuffix;
                    SetNameEmpty();
                }
                // Label is replaced directly, because it has no TempName step.
                if (Label.EndsWith(oldArraySuffix))
                {
                    Label = Label.Remove(Label.Length - oldArraySuffix.Length) + newArraySuffix;
                    // Do not need to SetLabelEmpty() 
                }
            }

            RowSize = rowSize;
            ColumnSize = columnSize;
        }
        #endregion

        #region Protected method

        /// <summary>
        /// Creates the definition construction name.
        /// </summary>
        /// <param name="parameterRow"></param>
        /// <param name="blockRow"></param>
        /// <param name="subSystemID"></param>
        /// <param name="arraySuffix">If identifier is an array, this suffix is added to the name.</param>
        /// <param name="systemDefinition"></param>
        /// <param name="nameList"></param>
        /// <returns>The construction name.</returns>
        protected string CreateNameInHeader(ModelDataSet.ParameterRow parameterRow, ModelDataSet.BlockRow blockRow
            , string subSystemID, string arraySuffix, SystemDefinition systemDefinition
            , Dictionary<string, string> nameList)
        {
            // Builds the header name from either the header variable name or the block name and
            // passes it through AddIDInSource with nameList. For non-root models it strips the
            // subsystem part, and it finally applies the caller's array suffix.
            int modelIndex = systemDefinition.ModelIndex;
            Version rTWFileVersion = systemDefinition.RTWFileVersion;
            int subSystemType = SubDM.GetSubsystemType(modelIndex);

            Version rTWFileVer5_0 = CommonUtil.GetRTWFileVersion(K_RTWFILEVER_5_0);
            bool nameHasVariableName = false;
            // The subsystem-prefix test is made only for versions below 5.0 and ignores case.
            // Subsystem Sub1 with identifier sub1_gain counts as containing the variable name.
            if (rTWFileVersion >= rTWFileVer5_0)
            {
                nameHasVariableName = false;
            }
            else if (parameterRow.Identifier.ToLower().IndexOf(subSystemID.ToLower() + K_NAME_DELIMITER) > -1)
            {
                // Variable name includes a subsystem prefix
                nameHasVariableName = true;
            }
            else
            {
                nameHasVariableName = false;
            }

            string nameSource = string.Empty;
            HeaderDefinitionText headerDefinitionText = new HeaderDefinitionText(parameterRow);
            // && binds before ||, so this reads (below 5.0 and prefixed) or (below 5.0 and
            // subsystem type 0). When it is false, the else-if below always holds, so exactly one
            // builder runs.
            if (rTWFileVersion <rTWFileVer5_0 && nameHasVariableName || rTWFileVersion < rTWFileVer5_0 && subSystemType == 0)
            {
                nameSource = GetIDInSource(modelIndex, headerDefinitionText, rTWFileVersion);
            }
            else if (rTWFileVersion >= rTWFileVer5_0 || !nameHasVariableName ||
                rTWFileVersion == rTWFileVer5_0 && subSystemType == 0)
            {
                nameSource = GetIDInSource(modelIndex, headerDefinitionText, blockRow, subSystemID, rTWFileVersion);
            }

            nameSource = AddIDInSource(nameSource, nameList);

            string subsystemName = string.Empty;
            string nameOnModel = string.Empty;
            // Subsystem type 0 uses the whole name. Otherwise the leading subsystem name that
            // ExtractString takes and one underscore are removed; if that name is sub, sub_gain
            // becomes gain.
            if (subSystemType == 0)
            {
                subsystemName = CommonUtil.GetSubsystemIDInSource(modelIndex, K_SUBSYSTEMID_ROOT);
                nameOnModel = nameSource;
            }
            else
            {
                subsystemName = CommonUtil.ExtractString(nameSource, K_NAME_DELIMITER, 1);
                int nameOnModelStart = subsystemName.Length + K_NAME_DELIMITER.Length;
                int nameOnModelLeght = nameSource.Length - subsystemName.Length - K_NAME_DELIMITER.Length;
                nameOnModel = nameSource.Substring(nameOnModelStart,  nameOnModelLeght);
            }

            // A name containing a bracket keeps its title and takes the caller's suffix, so a
            // matrix built with a single index ends in [0][0].
            if (nameOnModel.IndexOf('[') > -1)     // When nameSource is an array, 
            {
                nameOnModel = CommonUtil.GetArrayTitle(nameOnModel) + arraySuffix;
            }

            return nameOnModel;
        }

        /// <summary>
        /// Places the header variable name under this model's subsystem ID. From version 4.1 it
        /// also lets ValidateIDInSourceMATLAB6 replace a generated P-number segment.
        /// </summary>
        protected string GetIDInSource(int modelIndex, HeaderDefinitionText headerDefinitionText, Version rTWFileVersion)
        {
            string iDInSource = CommonUtil.GetSubsystemIDInSource(modelIndex, headerDefinitionText.VariableName);
            if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_4_1))
            {
                // name will be different if a variable name and a parameter name are differnet
                // P1 => p
                iDInSource = ValidateIDInSourceMATLAB6(iDInSource, headerDefinitionText);
            }
            return iDInSource;
        }

        // P1 => p etc.
        protected string ValidateIDInSourceMATLAB6(string iDInSource, HeaderDefinitionText headerDefinitionText)
        {
            try
            {
                // Only the part after the last underscore is examined, and an ID without an
                // underscore is returned unchanged.
                int pos = iDInSource.LastIndexOf(K_NAME_DELIMITER);
                if (pos < 0) return iDInSource;

                string variableName = iDInSource.Substring(pos + 1);
                string prefix = iDInSource.Substring(0, pos);

                string varTitle = string.Empty;
                string arrayAdditional = string.Empty;
                CommonUtil.ExtractArrayName(variableName, out varTitle, out arrayAdditional);
                // If that part's title is P followed by numeric text, and the row name passes
                // IsValidParameterName, the part is replaced by the row name with the array text
                // kept. sub_P1[2] with row name gain becomes sub_gain[2] when ExtractArrayName
                // splits P1 from [2].
                if (varTitle.StartsWith("P") && CommonUtil.IsNumeric(varTitle.Substring(1)))
                {
                    if (IsValidParameterName(headerDefinitionText.ParameterRowName))
                    {
                        return prefix + K_NAME_DELIMITER + headerDefinitionText.ParameterRowName + arrayAdditional;
                    }
                    return iDInSource;
                }

                return iDInSource;
            }
            catch (Exception)
            {
            }
            // Any exception yields an empty string, which callers pass on as the ID.
            return string.Empty;
        }

        /// <summary>
        /// Rejects a name that contains any listed Consts entry or literal (space, either
        /// parenthesis, plus, minus, asterisk, slash, either bracket, dot, comma), or that
        /// CommonUtil.IsNumeric treats as numeric. Any other name is accepted.
        /// </summary>
        protected bool IsValidParameterName(string name)
        {
            string[] inValidStrings = { " ", Consts.K_PARENTHESIS_LEFT, Consts.K_PARENTHESIS_RIGHT
                , "+", "-", Consts.K_ASTERISK, Consts.K_SLASH, "[", "]", ".", Consts.K_COMMA };

            foreach (string text in inValidStrings)
            {
                if (name.Contains(text))
                {
                    return false;
                }
            }

            if (CommonUtil.IsNumeric(name))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the ID from the block name plus the text that follows it in the header variable
        /// name. It then applies the model's subsystem ID and the P-number check, and any exception
        /// gives an empty string.
        /// </summary>
        protected string GetIDInSource(int modelIndex, HeaderDefinitionText headerDefinitionText, ModelDataSet.BlockRow blockRow
            , string subSystemID, Version rTWFileVersion)
        {
            try
            {
                // The subsystem name is lower-cased once and used in that form both for prefix
                // tests and in the built ID.
                string subsystemName = subSystemID.ToLower();
                string parameterName = GetParameterName(blockRow, rTWFileVersion);
                // GetAdditionalText may shorten or replace parameterName through its ref argument,
                // and a leading underscore left on the name is dropped.
                string additionalText = GetAdditionalText(headerDefinitionText, ref parameterName, rTWFileVersion, subsystemName);
                if (parameterName.StartsWith(K_NAME_DELIMITER))
                {
                    parameterName = parameterName.Substring(1);
                }

                string iDInSource = string.Empty;
                // The additional text is joined with an underscore unless it is empty or starts
                // with a bracket. Block Gain1 with text Gain gives Gain1_Gain, and with text [2]
                // gives Gain1[2]. Non-root models put the subsystem name and an underscore in
                // front.
                if (SubDM.GetSubsystemType(modelIndex) == 0)
                {
                    if (additionalText.StartsWith(Consts.K_BRACKET_LEFT) || string.IsNullOrEmpty(additionalText))
                    {
                        iDInSource = parameterName + additionalText;
                    }
                    else
                    {
                        iDInSource = parameterName + K_NAME_DELIMITER + additionalText;
                    }
                }
                else
                {
                    // For version 5.1, a block name that starts with the subsystem name and an
                    // underscore loses that prefix, so the prefix is not repeated.
                    if (rTWFileVersion == CommonUtil.GetRTWFileVersion(K_RTWFILEVER_5_1) && parameterName.StartsWith(subsystemName + K_NAME_DELIMITER))
                    {
                        parameterName = parameterName.Substring(subsystemName.Length + 1);
                    }

                    if (additionalText.StartsWith(Consts.K_BRACKET_LEFT) || string.IsNullOrEmpty(additionalText))
                    {
                        iDInSource = subsystemName + K_NAME_DELIMITER + parameterName + additionalText;
                    }
                    else
                    {
                        iDInSource = subsystemName + K_NAME_DELIMITER + parameterName + K_NAME_DELIMITER + additionalText;
                    }
                }

                iDInSource = CommonUtil.GetSubsystemIDInSource(modelIndex, iDInSource);

                return ValidateIDInSourceMATLAB6(iDInSource, headerDefinitionText);
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// For version 5.1 the block name is unescaped first. Every version then passes it through
        /// GetMATLABStyleName.
        /// </summary>
        protected string GetParameterName(ModelDataSet.BlockRow blockRow, Version rTWFileVersion)
        {
            string blockName = blockRow.Name;

            if (rTWFileVersion == CommonUtil.GetRTWFileVersion(K_RTWFILEVER_5_1))
            {
                blockName = CommonUtil.Unescape(blockName);
            }

            return CommonUtil.GetMATLABStyleName(blockName);
        }

        /// <summary>
        /// Finds where parameterName lies in the header variable name and returns what follows it,
        /// cleaned by ValidateAdditionalText; parameterName may be changed along the way. Any
        /// exception yields an empty string.
        /// </summary>
        protected string GetAdditionalText(HeaderDefinitionText headerDefinitionText, ref string parameterName
            , Version rTWFileVersion, string subsystemName)
        {
            try
            {
                string variableName_ = headerDefinitionText.VariableName;

                // Only the first space-separated token, as ExtractString returns it, is compared.
                // From version 6.5 a leading subsystem name and underscore are removed as well.
                variableName_ = CommonUtil.ExtractString(variableName_, " ", 1);

                if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_5) && variableName_.StartsWith(subsystemName + K_NAME_DELIMITER))
                {
                    variableName_ = variableName_.Substring(subsystemName.Length + 1);
                }

                int index = -1;
                int decrease = 0;
                string addText; 
                // An empty block name is replaced by the variable title, so the remainder starts
                // right after that title.
                if (string.IsNullOrEmpty(parameterName))
                {
                    parameterName = headerDefinitionText.VariableTitle;
                    index = 0;
                }
                else
                {
                    string varTitle = CommonUtil.GetArrayTitle(variableName_);
                    string arraySuffix = CommonUtil.GetArraySuffix(variableName_);
                    index = varTitle.IndexOf(parameterName);
                    // For version 5.0, a numeric block name is never treated as found.
                    if (rTWFileVersion == CommonUtil.GetRTWFileVersion(K_RTWFILEVER_5_0))
                    {
                        if (CommonUtil.IsNumeric(parameterName))
                        {
                            index = -1;
                        }
                    }
                    else if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                    {
                        // parameter name includes underbar of multiple times.
                        if (index < 0)
                        {
                            // From version 6.0, when the block name has underscores that the title
                            // lacks, the title is rebuilt by finding each piece of the block name
                            // in order and putting underscores between them. The first piece must
                            // be at the very start, or the rebuild stops. For a variable without
                            // array text, block my_gain and variable mygain_x give my_gain_x,
                            // where my_gain is found at 0.
                            if (parameterName.Contains(K_NAME_DELIMITER))
                            {
                                string newText = string.Empty;
                                string target = string.Empty;
                                string remained = varTitle;

                                bool isFrirst = true;
                                foreach (string text in parameterName.Split(new char[] { K_NAME_DELIMITER[0] }))
                                {
                                    int pos = remained.IndexOf(text);
                                    if (isFrirst && pos != 0)
                                    {
                                        break;
                                    }
                                    isFrirst = false;

                                    if (pos > -1)
                                    {
                                        target = remained.Substring(0, text.Length + pos);
                                        remained = remained.Substring(text.Length + pos);

                                        if (string.IsNullOrEmpty(newText) || target.StartsWith(K_NAME_DELIMITER))
                                        {
                                            newText += target;
                                        }
                                        else
                                        {
                                            newText += K_NAME_DELIMITER + target;
                                        }
                                    }

                                    if (string.IsNullOrEmpty(remained))
                                    {
                                        break;
                                    }
                                }

                                // No target underbar
                                if (string.IsNullOrEmpty(newText) || remained.StartsWith(K_NAME_DELIMITER))
                                {
                                    // Any unmatched rest is appended, with an underscore unless it
                                    // already starts with one or nothing was matched.
                                    newText += remained;
                                }
                                else if (!string.IsNullOrEmpty(remained))
                                {
                                    newText += K_NAME_DELIMITER + remained;
                                }

                                variableName_ = newText + arraySuffix;
                            }
                            index = CommonUtil.GetArrayTitle(variableName_).IndexOf(parameterName);
                        }
                        if (index < 0)  // p1_1 <= P_1 1 =>p etc.
                        {
                            // When the block name starts with a digit, its leading digits are put
                            // in front of the variable name if the first characters differ.
                            // Separate handling covers a variable that begins with an underscore,
                            // one with an underscore second, and one that starts with u when the
                            // digit run is longer than 2.
                            int ch = parameterName[0];
                            if (Consts.K_NUMBER0 <= ch && ch <= Consts.K_NUMBER9)
                            {
                                string numericText = string.Empty;
                                if (ch != variableName_[0])
                                {
                                    numericText = CommonUtil.GetNumericTextLeft(parameterName);
                                }

                                if (variableName_.StartsWith(K_NAME_DELIMITER))
                                {
                                    variableName_ = numericText + variableName_;
                                }
                                else if (variableName_[1] == Consts.K_UNDERBAR_CHAR)
                                {
                                    variableName_ = numericText + variableName_.Substring(1);
                                }
                                else if (numericText.Length > 2)
                                {
                                    if (variableName_.StartsWith("u"))
                                    {
                                        variableName_ = numericText.Substring(0, 2) + variableName_.Substring(1);
                                    }
                                    else
                                    {
                                        variableName_ = numericText + variableName_;
                                    }
                                }
                                else
                                {
                                    variableName_ = numericText + variableName_;
                                }
                            }

                            // leftText1 is the variable's text before its first underscore.
                            // leftText2 is the whole block name when it has no underscore, and
                            // only its first character otherwise. If leftText2 does not contain
                            // leftText1, that leading piece and its underscore are dropped before
                            // the block name is searched.
                            int pos2 = variableName_.IndexOf(K_NAME_DELIMITER);
                            string leftText1 = (pos2 > -1) ? variableName_.Substring(0, pos2) : variableName_;
                            pos2 = parameterName.IndexOf(K_NAME_DELIMITER);
                            string leftText2 = (pos2 > -1) ? parameterName.Substring(0, 1) : parameterName;
                            string targetText = string.Empty;
                            if (leftText2.IndexOf(leftText1) < 0)
                            {
                                targetText = (variableName_.Contains(K_NAME_DELIMITER)) ? variableName_.Substring(leftText1.Length + 1) : variableName_;
                            }
                            else
                            {
                                targetText = variableName_;
                            }

                            index = parameterName.IndexOf(targetText);
                            // If still not found, the variable title is tried, or the target
                            // itself when it has no array suffix. If that is absent too, it is cut
                            // before its last underscore, and trailing underscores are trimmed. A
                            // match at 0 that is shorter than the block name sets decrease, so the
                            // remainder starts right after the matched text.
                            if (index < 0)
                            {
                                string titleOfVariablName = CommonUtil.GetArrayTitle(variableName_);
                                if (string.IsNullOrEmpty(CommonUtil.GetArraySuffix(targetText)))       // Skip Array elements
                                {
                                    titleOfVariablName = targetText;
                                }
                                pos2 = parameterName.IndexOf(titleOfVariablName);
                                if (pos2 > - 1)
                                {
                                    targetText = titleOfVariablName;
                                }
                                else
                                {
                                    targetText = titleOfVariablName;
                                    pos2 = targetText.LastIndexOf(K_NAME_DELIMITER);
                                    if (pos2 > -1)
                                    {
                                        targetText = titleOfVariablName.Substring(0, pos2);
                                    }
                                }
                                targetText = targetText.TrimEnd(new char[] { K_NAME_DELIMITER[0] });
                                index = parameterName.IndexOf(targetText);
                                if (index == 0 && parameterName.Length > targetText.Length)
                                {
                                    decrease = parameterName.Length - targetText.Length;
                                }
                            }
                        }
                    }

                    // Last resort is a character-by-character comparison. A mismatch at the first
                    // character, or at a character that is not an underscore, makes the whole
                    // variable the parameter name with no additional text. A mismatch at an
                    // underscore keeps the text before it: under 5.1, variable Gain_x and block
                    // Gain1 give parameterName Gain and remainder _x.
                    if (index < 0)
                    {
                        for (int i = 0; i < variableName_.Length; i++)
                        {
                            char ch1 = variableName_[i];
                            char ch2 = (i < parameterName.Length) ? parameterName[i] : Consts.K_NULLCHAR;
                            if (ch1 != ch2)
                            {
                                if (i == 0)
                                {
                                    parameterName = variableName_;
                                    return string.Empty;
                                }

                                if (ch1 == Consts.K_UNDERBAR_CHAR)
                                {
                                    parameterName = variableName_.Substring(0, i);
                                    index = 0;
                                    break;
                                }
                                parameterName = variableName_;
                                return string.Empty;
                            }
                        }
                    }

                }

                // The remainder starts after the matched name, less any decrease. Variable
                // Gain1_Gain with block Gain1 found at 0 gives index 5 and remainder _Gain.
                // Doubled underscores are collapsed before validation.
                index += parameterName.Length - decrease;
                addText = (variableName_.Length > index) ? variableName_.Substring(index) : string.Empty;
                if (!string.IsNullOrEmpty(addText))
                {
                    addText = addText.Replace(K_NAME_DELIMITER + K_NAME_DELIMITER , K_NAME_DELIMITER);
                    addText = ValidateAdditionalText(addText, rTWFileVersion);
                }
                return addText;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Cleans the text after the block name. The part after its first underscore, or the whole
        /// text if there is none, is split at the next underscore into left and right segments.
        /// Short left segments are dropped or joined depending on their characters, and array text
        /// is added back at the end. Any exception gives an empty string.
        /// </summary>
        protected string ValidateAdditionalText(string text, Version rTWFileVersion)
        {
            try
            {

                // Below version 6.0, _Gain becomes Gain. With no further underscore and four or
                // more characters it is returned as is, so the block ID becomes Gain1_Gain.
                int pos = text.IndexOf(K_NAME_DELIMITER);
                string newPostfix = text.Substring(pos + 1);

                string tmp = string.Empty;
                // From version 6.0, array text is taken off the whole postfix and kept in tmp.
                // Below 6.0 it is removed only from a left segment that contains a bracket, and
                // tmp then holds that split's text.
                if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                {
                    CommonUtil.ExtractArrayName(newPostfix, out newPostfix, out tmp);
                }

                string leftPostfix = newPostfix;
                string rightPostfix = string.Empty;
                pos = newPostfix.IndexOf(K_NAME_DELIMITER);
                if (pos > -1)
                {
                    leftPostfix = newPostfix.Substring(0, pos);
                    rightPostfix = newPostfix.Substring(pos + 1);
                }

                if (rTWFileVersion < CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0) && leftPostfix.Contains("["))
                {
                    CommonUtil.ExtractArrayName(leftPostfix, out leftPostfix, out tmp);
                }

                // Below 6.0, the scan applies only to a left segment under four characters. A
                // character between K_COL_a and K_COL_z in last position replaces the left segment
                // with the right one. The first character outside that range joins left and right
                // with an underscore and stops, or simply stops when there is no right segment.
                if (rTWFileVersion < CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                {
                    if (leftPostfix.Length < 4)
                    {
                        for (int i = 0; i < leftPostfix.Length; i++)
                        {
                            int ch = leftPostfix[i];
                            if (Consts.K_COL_a <= ch && ch <= Consts.K_COL_z)    // p1_NOMINALu1 => p1_u1
                            {
                                if (i == leftPostfix.Length - 1) // u1_NOMINALu1 => u1
                                {
                                    leftPostfix = rightPostfix;
                                }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(rightPostfix))
                                {
                                    break;
                                }
                                leftPostfix = leftPostfix + K_NAME_DELIMITER + rightPostfix;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // From 6.0, the scan also replaces the left segment with the right one when
                    // its first character is in the K_COL range. At a character outside the range,
                    // the right segment's character at the same position decides whether the right
                    // segment is first cleaned recursively before the two are joined.
                    if (leftPostfix.Length < 4)
                    {
                        for (int i = 0; i < leftPostfix.Length; i++)
                        {
                            int ch = leftPostfix[i];
                            if (Consts.K_COL_a <= ch && ch <= Consts.K_COL_z)    // p1_NOMINALu1 => p1_u1
                            {
                                if (i == leftPostfix.Length - 1) // u1_NOMINALu1 => u1
                                {
                                    leftPostfix = rightPostfix;
                                }
                                else if (i == 0)
                                {
                                    //u2_NOMINALx => NOMINAL_x
                                    leftPostfix =  rightPostfix;
                                    break;
                                }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(rightPostfix))
                                {
                                    break;
                                }

                                ch = rightPostfix[i];
                                 if (Consts.K_COL_a <= ch && ch <= Consts.K_COL_z)
                                {
                                    rightPostfix = ValidateAdditionalText(rightPostfix, rTWFileVersion);
                                    if (string.IsNullOrEmpty(rightPostfix))
                                    {
                                        break;
                                    }
                                    leftPostfix = leftPostfix + K_NAME_DELIMITER + rightPostfix;
                                    break;
                                }
                                else
                                {
                                    leftPostfix = leftPostfix + K_NAME_DELIMITER + rightPostfix;
                                    break;
                                }
                            }
                        }
                    }
                }

                // The array text in tmp goes back at the end, after whatever left segment remains.
                return leftPostfix + tmp;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Routes the instance override to the static lookup, so the flags depend only on the
        /// source string.
        /// </summary>
        protected override BitVector32 GetPropROFlags(string source)
        {
            return GetStaticPropROFlags(source); ;
        }

        /// <summary>
        /// Sources are matched by exact, case-sensitive comparison. Any other source, including
        /// null or empty, gets a vector with no bit set, so nothing is read-only.
        /// </summary>
        protected static BitVector32 GetStaticPropROFlags(string source)
        {
            if (source == K_SOURCE_RELAYINFO)
                return PropROFlags_RelayInfo;

            if (source == K_SOURCE_IOSIGINFO)
                return PropROFlags_IOSigInfo;

            return new BitVector32();
        }

        /// <summary>
        /// Builds the key as a subsystem identifier, a comma and a name. System parameters use
        /// SubsystemIDInSource and NameOnModel. Block parameters use their subsystem definition's
        /// path, and an empty key is returned at once if that definition is missing. Other types
        /// keep an empty key.
        /// </summary>
        protected string GetKey(SourceType sourceTyep)
        {
            string key = string.Empty;
            if (_ParameterType == ParameterType.System)
            {
                key = SubsystemIDInSource + "," + NameOnModel;
            }
            else if (_ParameterType == ParameterType.Block)
            {
                SubsystemDefinition subsystemDefinition = SubDM.ItemOf(SubsystemIDInSource);
                if (subsystemDefinition == null)
                {
                    return key;
                }
                // The header path and NameInHeader are used only when this definition came from an
                // info file and the caller asks for the header-file key; otherwise the model path
                // and NameOnModel are used.
                if (this.SourceType == SourceType.InfoFile && sourceTyep == SourceType.HeaderFile)
                {
                    key = subsystemDefinition.FullPathInHeader + "," + NameInHeader;
                }
                else
                {
                    key = subsystemDefinition.FullPathOnModel + "," + NameOnModel;
                }
            }
            // For a matrix, the key keeps its GetArrayTitle part and gets a single zero-based
            // index, so ArrayIndex 5 gives [4].
            if (ColumnSize > 1 && RowSize > 1)
            {
                key = CommonUtil.GetArrayTitle(key) + string.Format("[{0}]", ArrayIndex - 1);
            }
            return key;
        }
        #endregion
    }
}
