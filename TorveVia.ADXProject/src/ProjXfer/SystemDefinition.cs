/*
 * Holds the settings of one model's target system and reads and writes them as records of a
 * BEBFile. Load splits the "SystemInfo" record into positional fields and assigns them through the
 * property setters, which mark the definition dirty on any change. Fields past a given position
 * are read only when the record is long enough, so shorter records keep the current values. Save
 * writes the same fields in the same positions. For file versions above 1, both directions add a
 * "Source" record and an "IsConvertedSourceID" record. Names stay unique through the Namer shared
 * with the owning SystemDefManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using TorveVia.ADXProject.Properties;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// Each instance is keyed by "Model_" plus its model index, so the owning manager finds it by
    /// index alone.
    /// </summary>
    internal class SystemDefinition : Definition, IDisposable
    {
        #region constants
        public const string K_ADXPANELDEF_PACKER = "AD5431-01PanelDef.txt";
        public const string K_ADXPANELDEF_FFT = "AD5432-02PanelDef.txt";
        public const string K_ADXPANELDEF_AD4820 = "AD4820PanelDef.txt";
        public const string K_ADXPANELDEF_AD5433_35 = "AD5433_35PanelDef.txt";
        public const string K_ADXPANELDEF_AD5450 = "AD5450PanelDef.txt";
        public const string K_ADXPANELDEF_CADX = "AD7011-EVAPanelDef.txt";
        public const string K_ADXPANELDEF_AD5436 = "AD5436PanelDef.txt";
        public const string K_ADXPANELDEF_SEARCHPATTERN = "AD*PanelDef.txt";
        public const string K_OLDTARGETFOLDER = "ADX1";
        public const string K_TARGETFOLDER_PREFIX = "Target_";
        /// <summary>
        /// Index bounds are stored as one string. Entries are separated by "//", and within an
        /// entry the name, lower bound and upper bound are separated by "/".
        /// </summary>
        private const string K_INDEXBOUNDSEPARATOR_SOURCE = "//";
        private const string K_INDEXBOUNDSEPARATOR_VALUE = "/";
        private const string K_FILEID_SYSTEMINFO = "SystemInfo";
        private const string K_FILEID_SOURCE = "Source";
        private const string K_FILEID_ISCONVERTEDSOURCEID = "IsConvertedSourceID";
        /// <summary>
        /// The lowest RTW file version. Save writes an empty field for it, Load turns an empty
        /// field back into it, and it is the starting value of _RTWFileVersion.
        /// </summary>
        private const string K_RTWFILEVER_0_0 = "0.0";
        private const string K_MODELNAME_PREFIX = "Model_";
        private const string K_BEB_MODELEND = "End";
        #endregion

        #region fields
        private bool disposedValue;
        private SystemDefManager _SystemDefManager;
        private FrontendType _FrontendType;
        private bool _IsADXSystem;
        private bool _ModelSynchronization;
        private bool _SupportAllModelDataType;
        private bool _UseIOConfig;
        private SynchronousMethod _ParameterSynchronousMethod;
        private SourceType _ModelSourceType;
        private string _Label = string.Empty;
        private int _DeviceNumber = 1;
        private string _IPAddress = string.Empty;
        private string _ModelExecutableFile = string.Empty;
        private string _ComputerName = string.Empty;
        private ADXSystemType _ADXSystemType = ADXSystemType.Packer;
        /// <summary>
        /// Matches the default Packer system type; the ADXSystemType setter changes the two
        /// together.
        /// </summary>
        private string _ADXPanelDefFile = K_ADXPANELDEF_PACKER;
        /// <summary>
        /// THDataBufferSize defaults to 100000 and the ADX buffer to 10000. Load overwrites the ADX
        /// buffer with THDataBufferSize when the record lacks a field for it.
        /// </summary>
        private int _THDataBufferSize = 100000;
        /// <summary>
        /// Always four elements: the setter copies into this array element by element, and Load
        /// builds a four-element array from fields 13 to 16.
        /// </summary>
        private double[] _Checksum = new double[4];
        private DateTime _CreationDate = DateTime.FromOADate(0d);
        /// <summary>
        /// -1 means the definition has no place in the synchronization sequence;
        /// SystemDefManager.Remove relies on that value.
        /// </summary>
        private int _SynchronizationOrder = -1;
        private string _TargetFolder = string.Empty;
        private Version _RTWFileVersion = CommonUtil.GetRTWFileVersion(K_RTWFILEVER_0_0);
        private int _ADXTHDataBufferSize = 10000;
        private string _CADXPanelDefFile = string.Empty;
        /// <summary>
        /// These -1 defaults stay until a record long enough to hold fields 25 to 27 is loaded.
        /// </summary>
        private int _UpperLimitMonitorDataCount = -1;
        private int _UpperLimit2DMonitorDataCount = -1;
        private int _UpperLimitModelParameterCount = -1;
        private string _IOProjectFilePath = string.Empty;
        private bool _SynchronousUpdate = true;
        private UpdateType _UpdateType = UpdateType.ModelOnly;
        /// <summary>
        /// The setters of the two bound maps refill these dictionaries instead of replacing them,
        /// so the same dictionary objects stay in place for the life of the definition.
        /// </summary>
        private Dictionary<string, IndexBounds> _SignalIndexBounds = new Dictionary<string, IndexBounds>();
        private Dictionary<string, IndexBounds> _ParameterIndexBounds = new Dictionary<string, IndexBounds>();
        private string _ModelSourceDirPath = string.Empty;
        private bool _IsConvertedSourceID = true;
        /// <summary>
        /// Holds the target folder as last loaded or saved. Save updates it after writing so that
        /// it follows TargetFolder.
        /// </summary>
        private string _OldTargetFolder = string.Empty;
        /// <summary>
        /// NewModule and DeleteModule are copied by CopyFrom but are not written by Save.
        /// </summary>
        private bool _NewModule = true;
        private bool _DeleteModule = true;
        #endregion

        #region constructors
        private SystemDefinition()
        {
        }

        public SystemDefinition(SystemDefManager owner)
        {
            // The owner must be non-null, since its Namer is read at once. Every definition of one
            // manager therefore checks names against the same set.
            _SystemDefManager = owner;
            Namer = _SystemDefManager.Namer;
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                // Drops the owner reference only on explicit disposal.
                if (disposing)
                {
                    _SystemDefManager = null;
                }
                disposedValue = true;
            }
        }
        #endregion

        #region properties and frieds for field of the Definition

        public SystemDefManager Owner
        {
            get { return _SystemDefManager; }
        }

        public override string Key
        {
            // Example: model index 3 gives the key "Model_3".
            get { return GetKey(ModelIndex); }
        }
        /// <summary>
        /// Gets or sets name of 'Model_0'. Note: It is consists of prefix 'Model_' and 'model index'.
        /// </summary>
        public new string Name
        {
            get { return base.Name; }
            set
            {
                // The Namer entry is removed and re-added around the change so that it records the
                // new name. A name that Namer does not report as Unique throws ArgumentException
                // and keeps the old name. Without a Namer, any value is taken.
                if (Name != value)
                {
                    if (Namer != null)
                    {
                        if (Namer.ValidateUniqueName(value) == UniqueType.Unique)
                        {
                            Namer.Remove(this);
                            base.Name = value;
                            Namer.Add(this);
                        }
                        else
                        {
                            throw new ArgumentException();
                        }
                    }
                    else
                    {
                        base.Name = value;
                    }
                }
            }
        }

        public string Label
        {
            get { return _Label; }
            set
            {
                // The settable properties from here on follow this pattern: assigning an equal
                // value leaves IsDirty alone, and any change sets it.
                if (_Label != value)
                {
                    _Label = value;
                    IsDirty = true;
                }
            }
        }

        public int DeviceNumber
        {
            get { return _DeviceNumber; }
            set
            {
                if (_DeviceNumber != value)
                {
                    _DeviceNumber = value;
                    IsDirty = true;
                }
            }
        }

        public string IPAddress
        {
            get { return _IPAddress; }
            set
            {
                if (_IPAddress != value)
                {
                    _IPAddress = value;
                    IsDirty = true;
                }
            }
        }

        public FrontendType FrontendType
        {
            get { return _FrontendType; }
            set
            {
                if (_FrontendType != value)
                {
                    _FrontendType = value;
                    IsDirty = true;
                }
            }
        }

        public string ModelExecutableFile
        {
            get { return _ModelExecutableFile; }
            set
            {
                if (_ModelExecutableFile != value)
                {
                    _ModelExecutableFile = value;
                    IsDirty = true;
                }
            }
        }

        public string ComputerName
        {
            get { return _ComputerName; }
            set
            {
                if (_ComputerName != value)
                {
                    _ComputerName = value;
                    IsDirty = true;
                }
            }
        }

        public bool IsADXSystem
        {
            get { return _IsADXSystem; }
            set
            {
                if (_IsADXSystem != value)
                {
                    _IsADXSystem = value;
                    IsDirty = true;
                }
            }
        }

        public ADXSystemType ADXSystemType
        {
            get { return _ADXSystemType; }
            set
            {
                if (_ADXSystemType != value)
                {
                    _ADXSystemType = value;
                    IsDirty = true;
                    // For every type except CADX, changing the type replaces the panel definition
                    // file with that type's fixed file. An assignment to ADXPanelDefFile must
                    // therefore come after this one to survive. With CADX, the current file is
                    // kept.
                    if (_ADXSystemType != ADXSystemType.CADX)
                    {
                        ADXPanelDefFile = GetADXPanelDefFile(_ADXSystemType);
                    }
                }
            }
        }

        public string ADXPanelDefFile
        {
            get { return _ADXPanelDefFile; }
            set
            {
                if (_ADXPanelDefFile != value)
                {
                    _ADXPanelDefFile = value;
                    IsDirty = true;
                }
            }
        }

        public int THDataBufferSize
        {
            get { return _THDataBufferSize; }
            set
            {
                if (_THDataBufferSize != value)
                {
                    _THDataBufferSize = value;
                    IsDirty = true;
                }
            }
        }

        public double[] Checksum
        {
            get { return _Checksum; }
            set
            {
                // Values are copied into the existing four-element array, so later changes to the
                // caller's array don't reach this one. IsDirty is set only if at least one element
                // differs. The value needs at least as many elements as the stored array.
                if (_Checksum != value)
                {
                    for (int index = 0; index < _Checksum.Length; index++)
                    {
                        if (_Checksum[index] != value[index])
                        {
                            _Checksum[index] = value[index];
                            IsDirty = true;
                        }
                    }
                }
            }
        }

        public DateTime CreationDate
        {
            get { return _CreationDate; }
            set
            {
                if (_CreationDate != value)
                {
                    _CreationDate = value;
                    IsDirty = true;
                }
            }
        }

        public bool ModelSynchronization
        {
            get { return _ModelSynchronization; }
            set
            {
                if (_ModelSynchronization != value)
                {
                    _ModelSynchronization = value;
                    IsDirty = true;
                }
            }
        }

        public int SynchronizationOrder
        {
            get { return _SynchronizationOrder; }
            set
            {
                if (_SynchronizationOrder != value)
                {
                    _SynchronizationOrder = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Save writes this value and then copies it into OldTargetFolder.
        /// </summary>
        public string TargetFolder
        {
            get { return _TargetFolder; }
            set
            {
                if (_TargetFolder != value)
                {
                    _TargetFolder = value;
                    IsDirty = true;
                }
            }
        }

        public Version RTWFileVersion
        {
            get { return _RTWFileVersion; }
            set
            {
                if (_RTWFileVersion != value)
                {
                    _RTWFileVersion = value;
                    IsDirty = true;
                }
            }
        }

        public int ADXTHDataBufferSize
        {
            get { return _ADXTHDataBufferSize; }
            set
            {
                if (_ADXTHDataBufferSize != value)
                {
                    _ADXTHDataBufferSize = value;
                    IsDirty = true;
                }
            }
        }

        public bool SupportAllModelDataType
        {
            get { return _SupportAllModelDataType; }
            set
            {
                if (_SupportAllModelDataType != value)
                {
                    _SupportAllModelDataType = value;
                    IsDirty = true;
                }
            }
        }

        public string CADXPanelDefFile
        {
            get { return _CADXPanelDefFile; }
            set
            {
                if (_CADXPanelDefFile != value)
                {
                    _CADXPanelDefFile = value;
                    IsDirty = true;
                }
            }
        }

        public int UpperLimitMonitorDataCount
        {
            get { return _UpperLimitMonitorDataCount; }
            set
            {
                if (_UpperLimitMonitorDataCount != value)
                {
                    _UpperLimitMonitorDataCount = value;
                    IsDirty = true;
                }
            }
        }

        public int UpperLimit2DMonitorDataCount
        {
            get { return _UpperLimit2DMonitorDataCount; }
            set
            {
                if (_UpperLimit2DMonitorDataCount != value)
                {
                    _UpperLimit2DMonitorDataCount = value;
                    IsDirty = true;
                }
            }
        }

        public int UpperLimitModelParameterCount
        {
            get { return _UpperLimitModelParameterCount; }
            set
            {
                if (_UpperLimitModelParameterCount != value)
                {
                    _UpperLimitModelParameterCount = value;
                    IsDirty = true;
                }
            }
        }

        public bool UseIOConfig
        {
            get { return _UseIOConfig; }
            set
            {
                if (_UseIOConfig != value)
                {
                    _UseIOConfig = value;
                    IsDirty = true;
                }
            }
        }

        public string IOProjectFilePath
        {
            get { return _IOProjectFilePath; }
            set
            {
                if (_IOProjectFilePath != value)
                {
                    _IOProjectFilePath = value;
                    IsDirty = true;
                }
            }
        }

        public bool SynchronousUpdate
        {
            get { return _SynchronousUpdate; }
            set
            {
                if (_SynchronousUpdate != value)
                {
                    _SynchronousUpdate = value;
                    IsDirty = true;
                }
            }
        }

        public UpdateType UpdateType
        {
            get { return _UpdateType; }
            set
            {
                if (_UpdateType != value)
                {
                    _UpdateType = value;
                    IsDirty = true;
                }
            }
        }

        public Dictionary<string, IndexBounds> SignalIndexBounds
        {
            get { return _SignalIndexBounds; }
            set
            {
                // Entries are copied into the existing dictionary. Assigning the same dictionary
                // object does nothing, and any other assignment marks the definition dirty even
                // when the contents are equal.
                if (!ReferenceEquals(_SignalIndexBounds, value))
                {
                    _SignalIndexBounds.Clear();
                    foreach (var key in value.Keys)
                    {
                        _SignalIndexBounds.Add(key, value[key]);
                    }
                    IsDirty = true;
                }
            }
        }

        public Dictionary<string, IndexBounds> ParameterIndexBounds
        {
            get { return _ParameterIndexBounds; }
            set
            {
                // Same copy-in rule as SignalIndexBounds.
                if (!ReferenceEquals(_ParameterIndexBounds, value))
                {
                    _ParameterIndexBounds.Clear();
                    foreach (var key in value.Keys)
                    {
                        _ParameterIndexBounds.Add(key, value[key]);
                    }
                    IsDirty = true;
                }
            }
        }

        public SynchronousMethod ParameterSynchronousMethod
        {
            get { return _ParameterSynchronousMethod; }
            set
            {
                if (_ParameterSynchronousMethod != value)
                {
                    _ParameterSynchronousMethod = value;
                    IsDirty = true;
                }
            }
        }

        public SourceType ModelSourceType
        {
            get { return _ModelSourceType; }
            set
            {
                if (_ModelSourceType != value)
                {
                    _ModelSourceType = value;
                    IsDirty = true;
                }
            }
        }

        public string ModelSourceDirPath
        {
            get { return _ModelSourceDirPath; }
            set
            {
                if (_ModelSourceDirPath != value)
                {
                    _ModelSourceDirPath = value;
                    IsDirty = true;
                }
            }
        }

        public bool IsConvertedSourceID
        {
            get { return _IsConvertedSourceID; }
            set
            {
                if (_IsConvertedSourceID != value)
                {
                    _IsConvertedSourceID = value;
                    IsDirty = true;
                }
            }
        }

        public string IOProjectPath
        {
            get
            {
                // Splits the stored path. An empty path, or one that Path cannot parse, gives an
                // empty string rather than an exception.
                if (string.IsNullOrEmpty(_IOProjectFilePath))
                {
                    return string.Empty;
                }
                try
                {
                    return Path.GetDirectoryName(_IOProjectFilePath);
                }
                catch (Exception)
                {
                }
                return string.Empty;
            }
        }

        public string IOProjectFile
        {
            get
            {
                // Same rule as IOProjectPath, returning only the file name part.
                if (string.IsNullOrEmpty(_IOProjectFilePath))
                {
                    return string.Empty;
                }
                try
                {
                    return Path.GetFileName(_IOProjectFilePath);
                }
                catch (Exception)
                {
                }
                return string.Empty;
            }
        }

        public string ModuleID
        {
            // The module identifier is the definition's name.
            get { return Name; }
        }

        protected string OldTargetFolder
        {
            get { return _OldTargetFolder; }
            set { _OldTargetFolder = value; }
        }

        protected bool NewModule
        {
            get { return _NewModule; }
            set { _NewModule = value; }
        }

        protected bool DeleteModule
        {
            get { return _DeleteModule; }
            set { _DeleteModule = value; }
        }
        #endregion

        #region IDefinition

        /// <see cref="Dtl.ProjXfer.IDefinition.Load(BEBFile)" />
        public override bool Load(BEBFile file)
        {
            // "SystemInfo - virNmPtr - iModNo - pLabel - iDevNo - pIPAdd - iBrd - pExeFile - pCompName - iADX - iADXSys - pADXPanDef - iBuffSize - dCheckSum(0) - dCheckSum(1) - dCheckSum(2) - dCheckSum(3) - dCreate - iDemod - iModDemod - pTgtFolder - pADXRTWVer - pADXBuffSize
            // - bSupAllModDataType - pCADXPanelDef - iUppLmMonDatCnt- iUppLm2DMonDatCnt - i32UppLmModParaCnt - bUseIOCfg - pIOPrjFilePath - bUpdSync - i32UpdTyp - pSigIndBounds - pParaIndBounds - i32ParaUpdMeth - i32MngResult
            string[] lines = ReadLine(file, K_FILEID_SYSTEMINFO, 7, false);
            // Fields 1 to 7 are read without a length check, and every later field is guarded by
            // lines.Length. Assignments go through the setters, so loading marks the definition
            // dirty wherever a value differs.
            Name = lines[1];
            ModelIndex = Convert.ToInt32(lines[2]);
            Label = lines[3];
            DeviceNumber = Convert.ToInt32(lines[4]);
            IPAddress = lines[5];
            FrontendType = (FrontendType)Enum.ToObject(typeof(FrontendType), Convert.ToInt32(lines[6]));
            ModelExecutableFile = lines[7];

            // The system type is assigned before the panel definition file because its setter
            // overwrites the file for non-CADX types. The file from the record, corrected by
            // AdjustADXPanelDefFile, is assigned afterwards.
            if (lines.Length > 11)
            {
                ComputerName = lines[8];
                IsADXSystem = (Convert.ToInt32(lines[9]) == 1 ? true : false);
                ADXSystemType = (ADXSystemType)Enum.ToObject(typeof(ADXSystemType), Convert.ToInt32(lines[10]));
                // When CADX support is off, a CADX record is loaded as Packer.
                if(!Configuration.SupportCADX && _ADXSystemType == ADXSystemType.CADX)
                {
                    ADXSystemType = ADXSystemType.Packer;
                }
                var adxPanelDefFile = lines[11];
                // When the stored file had to be corrected, the CADX panel definition field is
                // blanked so that CADXPanelDefFile is loaded as empty. Example: type FFT with
                // "AD5431-01PanelDef.txt" becomes "AD5432-02PanelDef.txt", and CADXPanelDefFile
                // ends up empty.
                if (AdjustADXPanelDefFile(_ADXSystemType, adxPanelDefFile, out adxPanelDefFile))
                {
                    if(lines.Length > 24)
                    {
                        lines[24] = string.Empty; // CADXPanelDefFile
                    }
                }
                ADXPanelDefFile = adxPanelDefFile;
            }
            if (lines.Length > 12)
            {
                THDataBufferSize = Convert.ToInt32(lines[12]);
            }
            // The four checksum values and the creation date, stored as an OLE Automation date,
            // are taken only together, when field 17 exists.
            if (lines.Length > 17)
            {
                double[] checksum = new double[Checksum.Length];
                checksum[0] = Convert.ToDouble(lines[13]);
                checksum[1] = Convert.ToDouble(lines[14]);
                checksum[2] = Convert.ToDouble(lines[15]);
                checksum[3] = Convert.ToDouble(lines[16]);
                Checksum = checksum;
                CreationDate = DateTime.FromOADate(Convert.ToDouble(lines[17]));
            }
            // RTLinux front ends always synchronize, with order -1. Other front ends start
            // unsynchronized and take fields 18 and 19 only when IsModelSyncronizationSupport
            // allows it and the record holds them.
            if (FrontendType == FrontendType.RTLinux)
            {
                ModelSynchronization = true;
                SynchronizationOrder = -1;
            }
            else
            {
                ModelSynchronization = false;
                SynchronizationOrder = -1;
                if (IsModelSyncronizationSupport(_IsADXSystem, _ADXSystemType))
                {
                    if (lines.Length > 19)
                    {
                        ModelSynchronization = (Convert.ToInt32(lines[18]) == 1 ? true : false);
                        SynchronizationOrder = Convert.ToInt32(lines[19]);
                    }
                }
            }
            // A record without field 20 falls back to the "ADX1" folder for an ADX system on
            // RTLinux, and otherwise keeps the current OldTargetFolder.
            if (lines.Length > 20)
            {
                OldTargetFolder = lines[20];
            }
            else
            {
                if (_FrontendType == FrontendType.RTLinux
                    && _IsADXSystem)
                {
                    OldTargetFolder = K_OLDTARGETFOLDER;
                }
            }
            // TargetFolder starts equal to OldTargetFolder, so Save can later tell whether the
            // folder was changed.
            TargetFolder = _OldTargetFolder; // Must older than the above
            // Field 21 is read three ways. An empty field means version 0.0, a number above 1000
            // is taken as the ADX buffer size, and anything else is parsed as an RTW file version.
            // Example: "20000" goes to the buffer size branch, while "4.2" is numeric but not
            // above 1000 and is parsed as a version.
            if (lines.Length > 21)
            {
                if (string.IsNullOrEmpty(lines[21]))
                {
                    RTWFileVersion = CommonUtil.GetRTWFileVersion(K_RTWFILEVER_0_0);
                }
                else if (CommonUtil.IsNumeric(lines[21])
                    && Convert.ToDouble(lines[21]) > 1000)
                {
                    ADXTHDataBufferSize = Convert.ToInt32(lines[21]);
                }
                else
                {
                    string fileVersionText = CommonUtil.ExtractRTWFileVersion(lines[21]);
                    RTWFileVersion = CommonUtil.GetRTWFileVersion(fileVersionText);
                }
            }
            // Without field 22, the ADX buffer size copies THDataBufferSize, which is either field
            // 12 or its current value.
            if (lines.Length > 22)
            {
                ADXTHDataBufferSize = Convert.ToInt32(lines[22]);
            }
            else
            {
                ADXTHDataBufferSize = THDataBufferSize;
            }
            if (lines.Length > 23)
            {
                SupportAllModelDataType = Convert.ToBoolean(lines[23]);
            }
            if (lines.Length > 24)
            {
                CADXPanelDefFile = lines[24];
            }
            if (lines.Length > 25)
            {
                UpperLimitMonitorDataCount = Convert.ToInt32(lines[25]);
            }
            if (lines.Length > 26)
            {
                UpperLimit2DMonitorDataCount = Convert.ToInt32(lines[26]);
            }
            if (lines.Length > 27)
            {
                UpperLimitModelParameterCount = Convert.ToInt32(lines[27]);
            }
            string solutionPath = Configuration.SolutionPath;
            // Fields 28 to 31 are taken only as a group. The IO project path is stored relative to
            // the solution path and is resolved to an absolute path here.
            if (lines.Length > 31)
            {
                UseIOConfig = Convert.ToBoolean(lines[28]);
                IOProjectFilePath = CommonUtil.GetAbsoluteFilePath(solutionPath, lines[29]);
                SynchronousUpdate = Convert.ToBoolean(lines[30]);
                UpdateType = (UpdateType)Enum.ToObject(typeof(UpdateType), Convert.ToInt32(lines[31]));
            }
            // The two bound maps need fields 32 and 33 together.
            if (lines.Length > 33)
            {
                SignalIndexBounds = GetIndexBounds(lines[32]);
                ParameterIndexBounds = GetIndexBounds(lines[33]);
            }
            if (lines.Length > 34)
            {
                ParameterSynchronousMethod = (SynchronousMethod)Enum.ToObject(typeof(SynchronousMethod), Convert.ToInt32(lines[34]));
            }
            // Header file is the source type for version 1 files, which have no Source record.
            ModelSourceType = SourceType.HeaderFile;

            // Newer files carry a Source record with the source type and the model source
            // directory, resolved against the solution path like the IO project path.
            if (file.FileVersion > 1)
            {
                lines = ReadLine(file, K_FILEID_SOURCE, 2, false);
                ModelSourceType = (SourceType)Enum.ToObject(typeof(SourceType), Convert.ToInt32(lines[1]));
                ModelSourceDirPath = CommonUtil.GetAbsoluteFilePath(solutionPath, lines[2]);

                string line = string.Empty;
                // A missing line here means the file ended inside the definition, which is
                // reported as InvalidFileException.
                if (!file.ReadLine(ref line))
                {
                    throw new InvalidFileException(
                        string.Format(Resources.Exception_InvalidFile, file.FilePath), file.FilePath);
                }
                // The next line is either the end marker, which returns at once because it has
                // already been consumed, or the IsConvertedSourceID record. Split on commas, that
                // record must hold at least the identifier and a value.
                if (line != K_BEB_MODELEND)
                {
                    lines = line.Split(',');
                    if (lines.Length < 2)
                    {
                        throw new InvalidFileException(
                            string.Format(Resources.Exception_InvalidFile, file.FilePath), file.FilePath);
                    }
                    // An identifier other than IsConvertedSourceID is reported with its name in
                    // the exception.
                    if (lines[0] != K_FILEID_ISCONVERTEDSOURCEID)
                    {
                        throw new InvalidFileException(
                            string.Format(Resources.Exception_UnknownIdentifier, lines[0]), file.FilePath);
                    }
                    IsConvertedSourceID = Convert.ToBoolean(lines[1]);
                }
                else
                {
                    return true;
                }
            }
            // Reached for version 1 files and after the IsConvertedSourceID record, where the end
            // marker is still unread.
            ReadEndLine(file);
            return true;
        }
        /// <see cref="Dtl.ProjXfer.IDefinition.Save(BEBFile)" />
        public override void Save(BEBFile file)
        {
            // A null file is ignored. Any exception while writing is passed on to the caller.
            if (file == null)
            {
                return;
            }
            try
            {
                // The SystemInfo record starts with its identifier and then writes each field in
                // the position Load reads it from, so a new field must be appended at the end on
                // both sides. The ADX flag and the synchronization flag are written as 1 or 0, and
                // enums as their integer values.
                var sbuilder = new StringBuilder(K_FILEID_SYSTEMINFO);
                // write system info. attributes
                AppendValue(sbuilder, Name);
                AppendValue(sbuilder, ModelIndex);
                AppendValue(sbuilder, _Label);
                AppendValue(sbuilder, _DeviceNumber);
                AppendValue(sbuilder, _IPAddress);
                AppendValue(sbuilder, Convert.ToInt32(_FrontendType));
                AppendValue(sbuilder, _ModelExecutableFile);
                AppendValue(sbuilder, _ComputerName);
                if (_IsADXSystem)
                {
                    AppendValue(sbuilder, 1);
                }
                else
                {
                    AppendValue(sbuilder, 0);
                }
                AppendValue(sbuilder, Convert.ToInt32(_ADXSystemType));
                AppendValue(sbuilder, _ADXPanelDefFile);
                AppendValue(sbuilder, _THDataBufferSize);
                // Exactly four checksum values are written, filling fields 13 to 16.
                foreach (var value in _Checksum)
                {
                    AppendValue(sbuilder, value);
                }
                // The creation date is written as an OLE Automation date number, the form Load
                // converts back with FromOADate.
                AppendValue(sbuilder, _CreationDate.ToOADate());
                if (_ModelSynchronization)
                {
                    AppendValue(sbuilder, (Int32)1);
                }
                else
                {
                    AppendValue(sbuilder, (Int32)0);
                }
                AppendValue(sbuilder, (Int32)_SynchronizationOrder);
                AppendValue(sbuilder, _TargetFolder);
                // Saving also records the current target folder as the old one, without going
                // through IsDirty.
                if (_OldTargetFolder != _TargetFolder)
                {
                    OldTargetFolder = _TargetFolder;
                }
                string fileVersionText = string.Empty;
                // Version 0.0 or lower is written as an empty field, which Load reads back as 0.0.
                if (_RTWFileVersion > CommonUtil.GetRTWFileVersion(K_RTWFILEVER_0_0))
                {
                    fileVersionText = _RTWFileVersion.ToString();
                }
                AppendValue(sbuilder, fileVersionText);
                AppendValue(sbuilder, _ADXTHDataBufferSize);
                AppendValue(sbuilder, _SupportAllModelDataType);
                AppendValue(sbuilder, _CADXPanelDefFile);
                AppendValue(sbuilder, _UpperLimitMonitorDataCount);
                AppendValue(sbuilder, _UpperLimit2DMonitorDataCount);
                AppendValue(sbuilder, _UpperLimitModelParameterCount);
                AppendValue(sbuilder, _UseIOConfig);
                var solutionPath = Configuration.SolutionPath;
                // Paths are written relative to the solution path, matching Load, which resolves
                // them against the same path.
                var ioProjectFilePath = CommonUtil.GetRelativeFilePath(solutionPath, _IOProjectFilePath);
                AppendValue(sbuilder, ioProjectFilePath);
                AppendValue(sbuilder, _SynchronousUpdate);
                AppendValue(sbuilder, Convert.ToInt32(_UpdateType));
                // The bound maps are flattened by GetIndexBoundsText into single fields 32 and 33.
                AppendValue(sbuilder, GetIndexBoundsText(_SignalIndexBounds));
                AppendValue(sbuilder, GetIndexBoundsText(_ParameterIndexBounds));
                AppendValue(sbuilder, Convert.ToInt32(_ParameterSynchronousMethod));
                file.WriteLine(sbuilder.ToString());
                // For file versions above 1, two more records follow, matching what Load reads:
                // the source type with its directory, then the converted-source flag.
                if (file.FileVersion > 1)
                {
                    sbuilder.Clear();
                    AppendValue(sbuilder, K_FILEID_SOURCE);
                    AppendValue(sbuilder, Convert.ToInt32(_ModelSourceType));
                    var modelSourceDirPath = CommonUtil.GetRelativeFilePath(solutionPath, _ModelSourceDirPath);
                    AppendValue(sbuilder, modelSourceDirPath);
                    file.WriteLine(sbuilder.ToString());
                    sbuilder.Clear();
                    AppendValue(sbuilder, K_FILEID_ISCONVERTEDSOURCEID);
                    AppendValue(sbuilder, _IsConvertedSourceID);
                    file.WriteLine(sbuilder.ToString());
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <see cref="Dtl.ProjXfer.IDefinition.CopyFrom(IDefinition)" />
        public override void CopyFrom(Definition definition)
        {
            if (definition == null)
            {
                return;
            }
            // A definition of another type gives null here and is not copied.
            var system = definition as SystemDefinition;
            // Copying a definition onto itself is skipped.
            if (system == null || system == this)
            {
                return;
            }
            // Properties are assigned through their setters, so IsDirty is set only where a value
            // differs. ADXSystemType comes before ADXPanelDefFile so that the copied file replaces
            // the one the type setter picks.
            base.CopyFrom(definition);
            Label = system.Label;
            DeviceNumber = system.DeviceNumber;
            FrontendType = system.FrontendType;
            IPAddress = system.IPAddress;
            ModelExecutableFile = system.ModelExecutableFile;
            THDataBufferSize = system.THDataBufferSize;
            ADXTHDataBufferSize = system.ADXTHDataBufferSize;
            ComputerName = system.ComputerName;
            IsADXSystem = system.IsADXSystem;
            ADXSystemType = system.ADXSystemType;
            ADXPanelDefFile = system.ADXPanelDefFile;
            // Checksum and the bound maps are copied element by element by their setters, so
            // afterwards the two definitions don't share the array or the dictionaries.
            Checksum = system.Checksum;
            CreationDate = system.CreationDate;
            // NewModule, DeleteModule and OldTargetFolder have plain setters, so copying them does
            // not touch IsDirty.
            NewModule = system.NewModule;
            DeleteModule = system.DeleteModule;
            OldTargetFolder = system.OldTargetFolder;
            TargetFolder = system.TargetFolder;
            RTWFileVersion = system.RTWFileVersion;
            SupportAllModelDataType = system.SupportAllModelDataType;
            CADXPanelDefFile = system.CADXPanelDefFile;
            UpperLimitMonitorDataCount = system.UpperLimitMonitorDataCount;
            UpperLimit2DMonitorDataCount = system.UpperLimit2DMonitorDataCount;
            UpperLimitModelParameterCount = system.UpperLimitModelParameterCount;
            // ModelSourceDirPath is copied as the absolute path held in memory.
            ModelSourceDirPath = system.ModelSourceDirPath;
            ModelSourceType = system.ModelSourceType;
            IsConvertedSourceID = system.IsConvertedSourceID;
            UseIOConfig = system.UseIOConfig;
            IOProjectFilePath = system.IOProjectFilePath;
            SynchronousUpdate = system.SynchronousUpdate;
            UpdateType = system.UpdateType;
            SignalIndexBounds = system.SignalIndexBounds;
            ParameterIndexBounds = system.ParameterIndexBounds;
            ParameterSynchronousMethod = system.ParameterSynchronousMethod;
            // The synchronization flag and order are copied as they are, without the front-end and
            // type checks Load applies.
            ModelSynchronization = system.ModelSynchronization;
            SynchronizationOrder = system.SynchronizationOrder;
        }
        #endregion

        #region functions
        /// <summary>
        /// Gets the file name of the file 'Model_0'.
        /// </summary>
        /// <param name="modelIndex">The index of the Model_0.</param>
        /// <returns>The file name of 'Model_0' file.</returns>
        public static string GetKey(int modelIndex)
        {
            return K_MODELNAME_PREFIX + modelIndex.ToString();
        }

        protected string GetADXPanelDefFile(ADXSystemType aDXSystemType)
        {
            // Any value without a case maps to an empty file name.
            switch (aDXSystemType)
            {
                default:
                    return string.Empty;
                case ADXSystemType.Packer:
                    return K_ADXPANELDEF_PACKER;
                case ADXSystemType.FFT:
                    return K_ADXPANELDEF_FFT;
                case ADXSystemType.AD4820:
                    return K_ADXPANELDEF_AD4820;
                case ADXSystemType.AD5433_35:
                    return K_ADXPANELDEF_AD5433_35;
                case ADXSystemType.AD5450:
                    return K_ADXPANELDEF_AD5450;
                case ADXSystemType.CADX:
                    return K_ADXPANELDEF_CADX;
                case ADXSystemType.AD5436:
                    return K_ADXPANELDEF_AD5436;
            }
        }

        /// <summary>
        /// Packer and FFT always get their fixed file. Other types keep the source name unless it
        /// is empty; then CADX gets its own default and every other type gets the Packer file.
        /// Returns true when the destination differs from the source. Example: AD5450 with an empty
        /// source gives "AD5431-01PanelDef.txt" and true, while AD5450 with "AD5450PanelDef.txt" is
        /// kept and returns false.
        /// </summary>
        protected bool AdjustADXPanelDefFile(ADXSystemType aDXSystemType, string source, out string destination)
        {
            bool isModified = false;
            destination = source;
            switch (aDXSystemType)
            {
                case ADXSystemType.Packer:
                    if (destination != K_ADXPANELDEF_PACKER)
                    {
                        destination = K_ADXPANELDEF_PACKER;
                        isModified = true;
                    }
                    break;
                case ADXSystemType.FFT:
                    if (destination != K_ADXPANELDEF_FFT)
                    {
                        destination = K_ADXPANELDEF_FFT;
                        isModified = true;
                    }
                    break;
            }
            if (string.IsNullOrEmpty(destination))
            {
                destination = aDXSystemType == ADXSystemType.CADX ? K_ADXPANELDEF_CADX : K_ADXPANELDEF_PACKER;
                isModified = true;
            }
            return isModified;
        }

        /// <summary>
        /// Non-ADX systems always support model synchronization; among ADX systems only AD5433_35
        /// and AD5436 do.
        /// </summary>
        protected bool IsModelSyncronizationSupport(bool isADXSystem, ADXSystemType aDXSystemType)
        {
            if (!isADXSystem)
            {
                return true;
            }
            if (aDXSystemType == ADXSystemType.AD5433_35)
            {
                return true;
            }
            if (aDXSystemType == ADXSystemType.AD5436)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses the text written by GetIndexBoundsText. Example: "a/0/3//b/2/7" gives a with
        /// bounds 0 to 3 and b with 2 to 7. Entries with fewer than three parts are skipped,
        /// including the single empty entry of an empty string, and extra parts are ignored. A
        /// repeated name throws from Dictionary.Add, and a non-numeric bound throws from
        /// Convert.ToInt32.
        /// </summary>
        protected Dictionary<string, IndexBounds> GetIndexBounds(string indexBoundsText)
        {
            var indexBounds = new Dictionary<string, IndexBounds>();
            var texts = indexBoundsText.Split(new string[] { K_INDEXBOUNDSEPARATOR_SOURCE },
                StringSplitOptions.None);
            foreach (var text in texts)
            {
                var strings = text.Split(new string[] { K_INDEXBOUNDSEPARATOR_VALUE },
                    StringSplitOptions.None);
                if (strings.Length > 2)
                {
                    var signalName = strings[0];
                    var lowerBound = Convert.ToInt32(strings[1]);
                    var upperBound = Convert.ToInt32(strings[2]);
                    indexBounds.Add(signalName, new IndexBounds(lowerBound, upperBound));
                }
            }
            return indexBounds;
        }

        /// <summary>
        /// Null or empty maps give an empty string, which GetIndexBounds reads back as an empty
        /// map. "//" is placed only between entries, so one entry named s with bounds 1 and 4 gives
        /// "s/1/4".
        /// </summary>
        protected string GetIndexBoundsText(Dictionary<string, IndexBounds> indexBounds)
        {
            if (indexBounds == null)
            {
                return string.Empty;
            }
            if (indexBounds.Count < 1)
            {
                return string.Empty;
            }
            var sbuilder = new StringBuilder();
            foreach (var pair in indexBounds)
            {
                if (sbuilder.Length > 0)
                {
                    sbuilder.Append(K_INDEXBOUNDSEPARATOR_SOURCE);
                }
                sbuilder.Append(pair.Key);
                sbuilder.Append(K_INDEXBOUNDSEPARATOR_VALUE);
                sbuilder.Append(pair.Value.Lower);
                sbuilder.Append(K_INDEXBOUNDSEPARATOR_VALUE);
                sbuilder.Append(pair.Value.Upper);
            }
            return sbuilder.ToString();
        }
        #endregion
    }
}
