/*
 * Holds one parameter definition and moves it between three forms: rows from an IO signal info
 * file, ParamInfo lines in a BEBFile, and in-memory definitions that are merged with one another.
 * Load(BEBFile) and Save share one column order. The Source string set while loading picks a
 * BitVector32 of read-only flags, and the IsXxxReadOnly getters and the Apply merge both consult
 * those flags. Most setters raise IsDirty only when the value actually changes. LoadArrayInfo and
 * AdjustArrayPropertyChanged rebuild array-element names by swapping suffixes. GetAdditionalText
 * and ValidateAdditionalText work out the text that follows a parameter's name in a header
 * variable, and the rules they apply depend on the RTW file version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;
using System.Text;
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// パラメータの定義クラスです。
    /// </summary>
    internal class ParameterDefinition : CommonDefinition, IDisposable
    {
        #region PropROFlags

        /// <summary>
        /// Each mask is one bit of PropROFlags, and a set bit makes the matching property read-only
        /// for the loaded Source. The twelve masks run from 0x001 to 0x800, and ROMASK_ALL (0xFFF)
        /// is their union.
        /// </summary>
        const int ROMASK_NAME = 0x00001;
        const int ROMASK_LABEL = 0x00002;
        const int ROMASK_UNIT = 0x00004;
        const int ROMASK_ENABLED = 0x00008;
        const int ROMASK_DATATYPE = 0x00010;
        const int ROMASK_LIMIT = 0x00020;
        const int ROMASK_STEP = 0x00040;
        const int ROMASK_NUMDIGITSAFTERDECIMAL = 0x00080;
        const int ROMASK_PERSIST = 0x00100;
        const int ROMASK_SETUPTYPE = 0x00200;
        const int ROMASK_DEFAULTVALUE = 0x00400;
        const int ROMASK_ARRAYINFO = 0x00800;
        const int ROMASK_ALL = 0x00FFF;

        /// <summary>
        /// Relay info data gets all twelve bits. Every read-only getter below therefore returns
        /// true, and Apply copies no property into such a definition; it still marks both sides as
        /// copied.
        /// </summary>
        static readonly BitVector32 PropROFlags_RelayInfo = new BitVector32(ROMASK_ALL);
        /// <summary>
        /// IO signal info data locks only name, label, unit and data type: 0x001|0x002|0x004|0x010
        /// = 0x017. The BitVector32 indexer is true only when every bit of the mask is set, so
        /// IsUnitReadOnly gives 0x017 &amp; 0x004 = 0x004 (true), while IsLimitReadOnly gives 0x017
        /// &amp; 0x020 = 0 (false).
        /// </summary>
        static readonly BitVector32 PropROFlags_IOSigInfo = new BitVector32(
            ROMASK_NAME |
            ROMASK_LABEL |
            ROMASK_UNIT |
            ROMASK_DATATYPE);

        #endregion

        private const string K_DIMENSIONARRAY_SUFFIX = "[0]";
        private const string K_STORAGECLASS_EXPORTEDGLOBAL = "ExportedGlobal";
        private const string K_STORAGECLASS_SIMULINKGLOBAL = "SimulinkGlobal";
        /// <summary>
        /// Joins the model's subsystem ID and the parameter name when the IO signal info Load
        /// builds IDInSource.
        /// </summary>
        private const string K_ID_DELIMITER = ".";
        /// <summary>
        /// Separates a block name from its parameter name in NameOnModel. The header-text parsing
        /// below also splits names into segments at this character.
        /// </summary>
        private const string K_NAME_DELIMITER = "_";
        /// <summary>
        /// Values stored in Source. Save writes Source as the last column, and GetStaticPropROFlags
        /// maps it to read-only flags. "systemcode" and any unknown value get no read-only bits.
        /// </summary>
        private const string K_SOURCE_SYSTEMCODE = "systemcode";
        private const string K_SOURCE_IOSIGINFO = "iosiginfo";
        private const string K_SOURCE_RELAYINFO = "relayinfo";

        /// <summary>
        /// First column of the line that Save writes and Load(BEBFile) expects. An optional line
        /// that starts with the SaveInMdlFile id may follow it and carries the enabled state.
        /// </summary>
        private const string K_FILEID_PARAMINFO = "ParamInfo";
        private const string K_FILEID_SAVEINMDLFILE = "SaveInMdlFile";

        private string _ParameterName = string.Empty;
        /// <summary>
        /// Step starts at 1.0. MDIndex starts at -1, the same value the IO signal Load assigns when
        /// no linked element exists.
        /// </summary>
        private double _Step = 1.0;
        private int _MDIndex = -1;

        public const string K_DEFINITIONTYPE_PARAMETER = "Parameter";
        public const string K_PROPERTYNAME_STEP = "Step";

        public const string K_PROPERTYNAME_PERSIST = "Persist";
        public const string K_PROPERTYNAME_SETUPTYPE = "SetupType";
        public const string K_PROPERTYNAME_DEFAULTVALUE = "DefaultValue";

        /// <summary>
        /// Each is turned into a Version by CommonUtil.GetRTWFileVersion and compared with the file
        /// version passed in. From 4.1 on, GetIDInSource rewrites IDs. Exactly 5.0 treats numeric
        /// names specially. From 6.0 on, the extended name matching is used, and from 6.5 on, a
        /// subsystem prefix is stripped.
        /// </summary>
        const string K_RTWFILEVER_4_1 = "4.1";
        const string K_RTWFILEVER_5_0 = "5.0";
        const string K_RTWFILEVER_5_1 = "5.1";
        const string K_RTWFILEVER_6_0 = "6.0";
        const string K_RTWFILEVER_6_5 = "6.5";

        /// <summary>
        /// Set once Dispose(bool) has run its own part. A later call then only reaches
        /// base.Dispose.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// The same manager object passed to the base constructor. It is exposed as Owner and
        /// dropped on Dispose(true).
        /// </summary>
        ParameterDefManager _ParameterDefManager;

        ParameterType _ParameterType;

        bool _Persist;

        SetupPermission _SetupType;

        double _DefaultValue;

        const string K_SUBSYSTEMID_ROOT = "root";

        /// <summary>
        /// デフォルトのコンストラクタを無効
        /// </summary>
        private ParameterDefinition()
            :base(null)
        { }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="owner">ParameterDefManagerクラスのインスタンス</param>
        public ParameterDefinition(ParameterDefManager owner)
            : base(owner)
        {
            // The limits default to ±10^9. IsDirty is cleared after they are assigned, so a new
            // definition starts clean whatever those setters do.
            this._ParameterDefManager = owner;
            this.UpperLimit = 1000000000; // 10^9
            this.LowerLimit = -1000000000; // -10^9
            this.IsDirty = false;
        }

        /// <summary>
        /// Disposeパターンを実装するDispose(bool disposing)です。
        /// </summary>
        /// <param name="disposing">デストラクタから呼び出された場合はfalse、アプリケーションコードから呼び出された場合はtrue</param>
        protected override void Dispose(bool disposing)
        {
            // base.Dispose runs on every call, before the disposedValue guard, so it also sees
            // repeated calls.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the manager reference is dropped, and Owner returns null from then on.
                    this._ParameterDefManager = null;
                }

                disposedValue = true;
            }
        }

        [Browsable(false)]
        public ParameterDefManager Owner
        {
            get { return _ParameterDefManager; }
        }

        /// <summary>
        /// パラメーターのタイプ
        /// </summary>
        [Browsable(false)]
        public ParameterType ParameterType
        {
            get { return _ParameterType; }
            set
            {
                // ParameterType, ParameterName, Step, Persist, SetupType and DefaultValue all use
                // this pattern: the field and IsDirty change only when the new value differs.
                // Assigning the current value again leaves IsDirty as it was.
                if (this._ParameterType != value)
                {
                    this._ParameterType = value;
                    this.IsDirty = true;
                }
            }
        }

        [Browsable(false)]
        public string ParameterName
        {
            get { return this._ParameterName; }
            set
            {
                if (this._ParameterName != value)
                {
                    this._ParameterName = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// ステップ
        /// </summary>
        public double Step
        {
            get { return _Step; }
            set
            {
                // Doubles are compared with !=, so assigning 0.1 over 0.1 is no change. NaN never
                // equals itself, so assigning NaN marks the definition dirty every time.
                if (this._Step != value)
                {
                    this._Step = value;
                    this.IsDirty = true;
                }
            }
        }
        /// <summary>
        /// 小数点以下の桁数
        /// </summary>
        public ParameterDigit NumDigitsAfterDecimal
        {
            // Enum.ToObject does not check that the value is defined, so a base digit count with
            // no ParameterDigit member comes back as that raw number. The setter writes the enum's
            // integer straight to the base.
            get { return (ParameterDigit)Enum.ToObject(typeof(ParameterDigit), base.NumDigitsAfterDecimal); }
            set { base.NumDigitsAfterDecimal = (int)value; }
        }

        /// <summary>
        /// 永続化 
        /// </summary>
        public bool Persist
        {
            get { return _Persist; }
            set
            {
                if (this._Persist != value)
                {
                    this._Persist = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 永続化タイプ
        /// </summary>
        [Browsable(false)]
        public PersistType PersistType
        {
            get
            {
                // Derived only from Persist, with no setter of its own: false gives DoNotPersist
                // and true gives ParameterFile.
                if (!this._Persist)
                {
                    return PersistType.DoNotPersist;
                }
                else
                {
                    return PersistType.ParameterFile;
                }
            }
        }

        /// <summary>
        /// 制御可否
        /// </summary>
        public SetupPermission SetupType
        {
            get { return _SetupType; }
            set
            {
                if (this._SetupType != value)
                {
                    this._SetupType = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// デフォルト値
        /// </summary>
        public double DefaultValue
        {
            get { return this._DefaultValue; }
            set
            {
                if (this._DefaultValue != value)
                {
                    this._DefaultValue = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// MDIndex
        /// </summary>
        [Browsable(false)]
        public int MDIndex
        {
            get { return _MDIndex; }
            // Unlike the other setters here, this one neither compares the values nor raises
            // IsDirty.
            set { _MDIndex = value; }
        }

        #region ROProp：対象データソースの種類ごとに

        /// <summary>
        /// 名称（出力接頭辞を除く）（読取専用か）
        /// </summary>
        [Browsable(false)]
        public override bool IsNameReadOnly
        {
            get
            {
                // Each getter in this region tests one mask against the PropROFlags chosen when
                // Source was set. With the empty flag set from an unknown Source, every getter
                // returns false.
                return this.PropROFlags[ROMASK_NAME];
            }
        }

        /// <summary>
        /// ラベル（読取専用か）
        /// </summary>
        [Browsable(false)]
        public override bool IsLabelReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_LABEL];
            }
        }

        /// <summary>
        /// 有効であるかどうか（読取専用か）
        /// </summary>
        [Browsable(false)]
        public override bool IsEnabledReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_ENABLED];
            }
        }

        /// <summary>
        /// 単位（読取専用か）
        /// </summary>
        [Browsable(false)]
        public override bool IsUnitReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_UNIT];
            }
        }

        /// <summary>
        /// データ型（読取専用か）
        /// </summary>
        [Browsable(false)]
        public override bool IsDataTypeReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_DATATYPE];
            }
        }

        /// <summary>
        /// リミット（読取専用か）
        /// </summary>
        [Browsable(false)]
        public override bool IsLimitReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_LIMIT];
            }
        }

        /// <summary>
        /// ステップ（読取専用か）
        /// </summary>
        [Browsable(false)]
        public bool IsStepReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_STEP];
            }
        }

        /// <summary>
        /// 小数点以下の桁数（読取専用か）
        /// </summary>
        [Browsable(false)]
        public override bool IsNumDigitsAfterDecimalReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_NUMDIGITSAFTERDECIMAL];
            }
        }

        /// <summary>
        /// 永続化（読取専用か）
        /// </summary>
        [Browsable(false)]
        public bool IsPersistReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_PERSIST];
            }
        }

        /// <summary>
        /// 制御可否（読取専用か）
        /// </summary>
        [Browsable(false)]
        public bool IsSetupTypeReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_SETUPTYPE];
            }
        }

        /// <summary>
        /// デフォルト値（読取専用か）
        /// </summary>
        [Browsable(false)]
        public bool IsDefaultValueReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_DEFAULTVALUE];
            }
        }

        /// <summary>
        /// 配列（読取専用か）
        /// </summary>
        [Browsable(false)]
        public override bool IsArrayInfoReadOnly
        {
            get
            {
                return this.PropROFlags[ROMASK_ARRAYINFO];
            }
        }

        #endregion

        #region IO定義ファイルの解析による読込作業

        /// <summary>
        /// IO定義ファイルParamInfo行の解析とParameterコレクションへの格納を行います。
        /// </summary>
        /// <returns>読込に成功した場合<c>true</c>、失敗した場合、<c>false</c>。</returns>
        public bool Load(NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.ParameterInfoRow parameterInfoRow, NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow logicalIOInfoRow, string linkIDInSource, ParameterDefinition linkedParameterDefinition, int modelIndex, string nodeName)
        {
            // A null row or an empty Identifier fails before any property is touched.
            if (parameterInfoRow == null)
                return false;

            if (string.IsNullOrEmpty(parameterInfoRow.Identifier))
                return false;

            // Any exception below returns false, but properties assigned before the throw keep
            // their new values.
            try
            {
                LinkType = LinkType.IOSigRef;
                LinkIDInSource = linkIDInSource;

                int elementIndex = 0;
                // elementIndex stays 0 when there is no logical IO row or its ElementIndex is
                // negative.
                if (logicalIOInfoRow != null && logicalIOInfoRow.ElementIndex > -1)
                    elementIndex = logicalIOInfoRow.ElementIndex;

                if (linkedParameterDefinition != null)
                {
                    ModelDataType = linkedParameterDefinition.ModelDataType;
                    FixedPointIDInSource = linkedParameterDefinition.FixedPointIDInSource;
                    // A scalar link copies its indexes unchanged. For an array link the element
                    // index is added: with ArraySize 4, Index 10, MDIndex 20 and element 2, the
                    // result is Index 12 and MDIndex 22. Element 4 or higher falls outside the
                    // array and gives -1 for both.
                    if (linkedParameterDefinition.ArraySize == 1)
                    {
                        Index = linkedParameterDefinition.Index;
                        MDIndex = linkedParameterDefinition.MDIndex;
                    }
                    else
                    {
                        if (elementIndex >= linkedParameterDefinition.ArraySize)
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
                }
                else
                {
                    // Without a linked definition the parameter defaults to Double with no
                    // fixed-point ID and index -1.
                    ModelDataType = ModelDataType.Double;
                    FixedPointIDInSource = string.Empty;
                    Index = -1;
                    MDIndex = -1;
                }

                // These replace the ±10^9 constructor defaults with limits taken from the model
                // data type chosen above.
                UpperLimit = CommonUtil.GetUpperLimit(ModelDataType, null);
                LowerLimit = CommonUtil.GetLowerLimit(ModelDataType, null);

                // A node name is appended after "@", so the identifier Speed on node N1 becomes
                // Speed@N1. The ID, the model name, the parameter name and the header name all use
                // this combined form.
                string name = parameterInfoRow.Identifier;
                if (!string.IsNullOrEmpty(nodeName))
                    name += "@" + nodeName;

                string model_id = CommonUtil.GetIOSubsystemID(modelIndex);
                ModelIndex = modelIndex;
                IDInSource = model_id + K_ID_DELIMITER + name;
                NameOnModel = name;
                // Only Label goes through ReplaceComma; the other name properties keep the raw
                // name.
                Label = CommonUtil.ReplaceComma(name);
                SubsystemIDInSource = model_id;
                ParameterName = name;
                NameInHeader = name;
                BlockName = string.Empty;
                BlockType = string.Empty;
                BlockIDInSource = string.Empty;
                // These definitions are always scalar (1×1, ArrayIndex 1), so when Load(BEBFile)
                // reads them back it treats them as a first element and returns true.
                IsArray = false;
                RowSize = 1;
                ColumnSize = 1;
                ArrayIndex = 1;
                Unit = parameterInfoRow.Unit;
                SelectString = parameterInfoRow.SelectionString;
                DataType = CommonUtil.GetDataType(parameterInfoRow.DataType);

                // Source must be set before GetPropROFlags so that the flags follow the IO signal
                // info rules (name, label, unit and data type locked).
                Source = K_SOURCE_IOSIGINFO;
                PropROFlags = this.GetPropROFlags(Source);

                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Turns this definition into element arrayIndex of the array whose template is
        /// parameterDefinition. It copies the template's settings, takes index and mDIndex from the
        /// caller, and swaps the template's array suffix for this element's suffix in every name.
        /// Any exception propagates unchanged.
        /// </summary>
        public void LoadArrayInfo(ParameterDefinition parameterDefinition, int arrayIndex, int index, Version rtwFileVersion, int mDIndex)
        {
            try
            {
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
                Source = parameterDefinition.Source;
                PropROFlags = parameterDefinition.PropROFlags;

                // The old suffix comes from the template's own sizes and ArrayIndex. The new one
                // uses the same sizes with the given arrayIndex, so only the element position
                // differs.
                string old_suffix = CommonUtil.GetArraySuffix(parameterDefinition.RowSize, parameterDefinition.ColumnSize, parameterDefinition.ArrayIndex, rtwFileVersion);
                IsArray = parameterDefinition.IsArray;
                RowSize = parameterDefinition.RowSize;
                ColumnSize = parameterDefinition.ColumnSize;
                ArrayIndex = arrayIndex;
                string new_suffix = CommonUtil.GetArraySuffix(RowSize, ColumnSize, ArrayIndex, rtwFileVersion);
                string new_suffix_id = CommonUtil.GetArraySuffixForID(RowSize, ColumnSize, ArrayIndex, rtwFileVersion);
                // The template's IDInSource is cut by ExtractString at "[" and trimmed, then the
                // ID form of the new suffix is appended. NameOnModel and NameInHeader get the
                // display form of the suffix instead.
                IDInSource = CommonUtil.ExtractString(parameterDefinition.IDInSource, "[", 1).Trim() + new_suffix_id;
                NameOnModel = CommonUtil.GetArrayTitle(parameterDefinition.NameOnModel) + new_suffix;
                NameInHeader = CommonUtil.ExtractString(parameterDefinition.NameInHeader, "[", 1).Trim() + new_suffix;
                // If the template's Name is X followed by the old suffix, this element gets X
                // followed by the new suffix. A Name without the old suffix keeps its whole text
                // before the new suffix. The result goes to TempName, not Name, and an empty Name
                // leaves TempName alone. Label follows the same rule but is assigned directly.
                string parameter_name = parameterDefinition.Name;
                if (!string.IsNullOrEmpty(parameter_name))
                {
                    if (parameter_name.EndsWith(old_suffix))
                        parameter_name = parameter_name.Remove(parameter_name.Length - old_suffix.Length);

                    TempName = parameter_name + new_suffix;
                }

                string parameter_label = parameterDefinition.Label;
                if (!string.IsNullOrEmpty(parameter_label))
                {
                    if (parameter_label.EndsWith(old_suffix))
                        parameter_label = parameter_label.Remove(parameter_label.Length - old_suffix.Length);

                    Label = parameter_label + new_suffix;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// ファイルパスで指定したファイルからパラメータ定義情報を読み込みます。
        /// </summary>
        /// <param name="file">読込ファイル</param>
        /// <returns>配列でないか、配列の先頭要素であれば<c>true</c>、それ以外は<c>false</c></returns>
        public override bool Load(BEBFile file)
        {
            // 行を読込
            string[] columns = base.ReadLine(file, K_FILEID_PARAMINFO, 22, false);

            // 値を格納
            IDInSource = columns[1];
            ParameterType = (ParameterType)Enum.ToObject(typeof(ParameterType), Convert.ToInt32(columns[2]));
            SubsystemIDInSource = columns[3];
            BlockIDInSource = columns[4];
            NameInHeader = columns[5];
            Index = Convert.ToInt32(columns[6]);
            ColumnSize = Convert.ToInt32(columns[7]);
            RowSize = Convert.ToInt32(columns[8]);
            // Column 10 holds the enabled state written by Save but is not read here. Enabled is
            // restored only from the SaveInMdlFile line further down.
            ParameterName = columns[9];
            // IsValidをColumns[10]に登録していた。
            Name = columns[11];
            Label = columns[12];
            Unit = columns[13];
            DataType = (DataType)Enum.ToObject(typeof(DataType), Convert.ToInt32(columns[14]));
            SelectString = columns[15];
            UpperLimit = Convert.ToDouble(columns[16]);
            LowerLimit = Convert.ToDouble(columns[17]);
            this.Step = Convert.ToDouble(columns[18]);
            NumDigitsAfterDecimal = (ParameterDigit)Enum.ToObject(typeof(ParameterDigit), Convert.ToInt32(columns[19]));
            // Persist is true only for exactly 1 in column 20; any other number gives false.
            this.Persist = (Convert.ToInt32(columns[20]) == 1? true : false);
            this.SetupType = (SetupPermission)Enum.ToObject(typeof(SetupPermission), Convert.ToInt32(columns[21]));
            this.DefaultValue = Convert.ToDouble(columns[22]);
            // Later columns are optional and tested by array length, so shorter lines load with
            // defaults. Columns 23 and 24 are read only as a pair: with fewer than 25 columns,
            // IsArray is false and ArrayIndex is -1.
            if (columns.Length > 24)
            {
                IsArray = (Convert.ToInt32(columns[23]) == 1 ? true : false);
                ArrayIndex = Convert.ToInt32(columns[24]);
            }
            else
            {
                IsArray = false;
                ArrayIndex = -1;
            }
            if (columns.Length > 25)
                ModelDataType = (ModelDataType)Enum.ToObject(typeof(ModelDataType), Convert.ToInt32(columns[25]));
            else
                ModelDataType = ModelDataType.Double;

            if (columns.Length > 26)
                FixedPointIDInSource = columns[26];
            else
                FixedPointIDInSource = string.Empty;

            // LinkType and LinkIDInSource need both columns 27 and 28; otherwise the definition
            // has no link.
            if (columns.Length > 28)
            {
                LinkType = (LinkType)Enum.ToObject(typeof(LinkType), Convert.ToInt32(columns[27]));
                LinkIDInSource = columns[28];
            }
            else
            {
                LinkType = LinkType.None;
                LinkIDInSource = string.Empty;
            }

            // With no Source column, Source is guessed: an IOSigRef link gives iosiginfo, and a
            // System parameter gives systemcode, which wins when both apply. If neither applies,
            // Source keeps whatever value it already had.
            if (columns.Length > 29)
                Source = columns[29];
            else
            {
                if (LinkType == LinkType.IOSigRef)
                    Source = K_SOURCE_IOSIGINFO;

                if (_ParameterType == ParameterType.System)
                    Source = K_SOURCE_SYSTEMCODE;
            }

            PropROFlags = this.GetPropROFlags(Source);

            // For System parameters, an ID that ends with the spelling SamplingInerval and a
            // header name equal to it are both rewritten to SamplingInterval. Either spelling in
            // the file therefore loads under the same ID and header name.
            if (_ParameterType == ParameterType.System)
            {
                if (IDInSource.EndsWith("SamplingInerval"))
                    IDInSource = IDInSource.Replace("SamplingInerval", "SamplingInterval");

                if (NameInHeader == "SamplingInerval")
                    NameInHeader = "SamplingInterval";
            }

            // NameOnModel starts as the header name with no block. A SubSystem parameter whose
            // block is found in BlkDM gets the block name, "_", ParameterName and the array suffix
            // of NameInHeader. For example, block Gain1, parameter K and header suffix S give
            // Gain1_K followed by S.
            NameOnModel = NameInHeader;
            BlockName = string.Empty;
            BlockType = string.Empty;
            
            if (_ParameterType == ParameterType.SubSystem && !string.IsNullOrEmpty(BlockIDInSource))
            {
                // If the lookup misses, NameOnModel stays equal to NameInHeader and both block
                // fields stay empty.
                BlockDefinition block = this.BlkDM.ItemOf(BlockIDInSource);
                if (block != null)
                {
                    string suffixParameter = CommonUtil.GetArraySuffix(NameInHeader);
                    NameOnModel = block.BlockName + K_NAME_DELIMITER + _ParameterName + suffixParameter;
                    BlockName = block.BlockName;
                    BlockType = block.BlockType;
                }
            }

            // TempName mirrors the loaded Name, the same pairing that Apply and ChangeModelIndex
            // maintain.
            TempName = Name;

            // The model index is parsed from IDInSource, so it has to run after the
            // SamplingInterval rewrite above.
            ModelIndex = CommonUtil.GetModelIndex(IDInSource);

            // 行を読込
            bool enabled = true;
            string temp_line = string.Empty;
            // A missing next line makes the file invalid. A line reading exactly "End" means there
            // is no SaveInMdlFile line, and Enabled stays true.
            if (!file.ReadLine(ref temp_line))
                throw new InvalidFileException(string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath), file.FilePath);

            if (temp_line != "End")
            {
                columns = CommonUtil.SplitCommaLine(temp_line);
                // ２次元配列にはならない
                if (columns[0] != K_FILEID_SAVEINMDLFILE)
                    throw new InvalidFileException(string.Format(Properties.Resources.Exception_UnknownIdentifier, columns[0]), file.FilePath);

                // Convert.ToBoolean accepts only "True" or "False" text, in any case, and throws
                // otherwise. ReadEndLine then consumes the closing line.
                enabled = Convert.ToBoolean(columns[1]);
                ReadEndLine(file);
            }

            Enabled = enabled;

            // falseだったら順番ないことなるので、入出力共にDisOrderListで回収しに行く。
            return (IsArray == false || ArrayIndex == 1);
        }

        #endregion

        #region ファイルへの書込作業

        /// <summary>
        /// EDCファイルにパラメータ定義情報を書き込みます。
        /// </summary>
        /// <param name="file">書込ファイル</param>
        public override void Save(BEBFile file)
        {
            // A null file writes nothing. Any exception while writing is passed on to the caller.
            if (file == null) { return; }
            try
            {
                // The line starts with the ParamInfo id, and each AppendValue adds one column in
                // exactly the order Load(BEBFile) reads them: IDs in columns 1–5, sizes in 6–8,
                // names and display settings in 9–22, array flags in 23–24, then model type, fixed
                // point, link and Source in 25–29.
                var line = new StringBuilder(K_FILEID_PARAMINFO);
                // 書式に従って情報を書き込み
                AppendValue(line, this.IDInSource);
                AppendValue(line, Convert.ToInt32(this._ParameterType));
                AppendValue(line, this.SubsystemIDInSource);
                AppendValue(line, this.BlockIDInSource);
                AppendValue(line, this.NameInHeader);
                AppendValue(line, this.Index);
                AppendValue(line, this.ColumnSize);
                AppendValue(line, this.RowSize);
                AppendValue(line, this._ParameterName);

                // iNa-8最適化により追加
                if (this.Enabled)
                    AppendValue(line, 1);
                else
                    AppendValue(line, 0);

                AppendValue(line, this.Name);
                AppendValue(line, this.Label);
                AppendValue(line, this.Unit);
                AppendValue(line, Convert.ToInt32(this.DataType));
                AppendValue(line, this.SelectString);
                AppendValue(line, this.UpperLimit);
                AppendValue(line, this.LowerLimit);
                AppendValue(line, this.Step);
                AppendValue(line, Convert.ToInt32(this.NumDigitsAfterDecimal));
                
                // Booleans become 1 or 0 so that Load's "== 1" test reads them back.
                if (this._Persist)
                    AppendValue(line, 1);
                else
                    AppendValue(line, 0);
                
                AppendValue(line, Convert.ToInt32(this._SetupType));
                AppendValue(line, this._DefaultValue);

                if (IsArray)
                    AppendValue(line, 1);
                else
                    AppendValue(line, 0);
                AppendValue(line, ArrayIndex);
                AppendValue(line, Convert.ToInt32(ModelDataType));
                AppendValue(line, FixedPointIDInSource);
                AppendValue(line, Convert.ToInt32(LinkType));
                AppendValue(line, LinkIDInSource);
                AppendValue(line, Source);

                // IO定義ファイルの場合信号Index , RowSize , ColumnSizeは使用しない。
                // IO定義ファイルにおける配列情報は信号名に含まれているので、変更前後の情報を保持するために取っておく

                // 書き込み
                file.WriteLine(line.ToString());
                // Only files with IsMdr set get the second line carrying Enabled. For other files
                // Enabled reloads as true.
                if (!file.IsMdr)
                    return;

                line.Clear();
                AppendValue(line, K_FILEID_SAVEINMDLFILE);
                AppendValue(line, Enabled);
                file.WriteLine(line.ToString());
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Copies the base fields, then this class's own fields, from another ParameterDefinition.
        /// The setters raise IsDirty only where a value changes, except MDIndex, which is copied
        /// without touching IsDirty.
        /// </summary>
        public override void CopyFrom(Definition definition)
        {
            if (definition == null)
                return;

            var parameterDefinition = definition as ParameterDefinition;
            // A definition that is not a ParameterDefinition makes the cast null and is not
            // copied. Copying from yourself does nothing.
            if (parameterDefinition == null || parameterDefinition == this)
                return;

            base.CopyFrom(definition);

            this.MDIndex = parameterDefinition.MDIndex;
            this.ParameterType = parameterDefinition.ParameterType;
            this.Step = parameterDefinition.Step;
            this.Persist = parameterDefinition.Persist;
            this.SetupType = parameterDefinition.SetupType;
            this.DefaultValue = parameterDefinition.DefaultValue;
            this.ParameterName = parameterDefinition.ParameterName;
        }

        /// <summary>
        /// Moves the definition to another model by swapping the model-ID prefix of its IDs.
        /// IDInSource and SubsystemIDInSource lose as many leading characters as the old model ID
        /// is long, whatever those characters are, and the new ID takes their place. Nothing
        /// happens when the index is unchanged.
        /// </summary>
        public void ChangeModelIndex(int modelIndex)
        {
            if (this.ModelIndex != modelIndex)
            {
                string srcModelID = CommonUtil.GetModelID(this.ModelIndex);
                string modelID = CommonUtil.GetModelID(modelIndex);

                this.IDInSource = modelID + this.IDInSource.Substring(srcModelID.Length);
                this.SubsystemIDInSource = modelID + this.SubsystemIDInSource.Substring(srcModelID.Length);

                // Name is rewritten only when it really starts with the old model ID. TempName and
                // Name are then both set to the new text.
                if (!string.IsNullOrEmpty(this.Name) && this.Name.StartsWith(srcModelID))
                {
                    string name = modelID + this.Name.Substring(srcModelID.Length);
                    this.TempName = name;
                    this.Name = name;
                }
                this.ModelIndex = modelIndex;
            }
        }

        /// <summary>
        /// Looks up the matching definition by GetKey and reports its array flag and index through
        /// the ref arguments. It returns false, leaving both arguments untouched, when the
        /// dictionary is null, the key is absent or the mapped value is null.
        /// </summary>
        public bool GetArrayInfo(Dictionary<string, ParameterDefinition> dictionary, SourceType sourceType, ref bool isArray, ref int arrayIndex)
        {
            if (dictionary != null)
            {
                string key = this.GetKey(sourceType);

                if (dictionary.ContainsKey(key))
                {
                    ParameterDefinition def = dictionary[key];
                    if (def != null)
                    {
                        isArray = def.IsArray;
                        arrayIndex = def.ArrayIndex;
                        return true;
                    }
                }
            }
            return false;
        }

        public void Apply(Dictionary<string, ParameterDefinition> dictionary, SourceType sourceType, bool ignoreDefaultValue, bool adoptSpecifiedValue)
        {
            // This runs before the lookup, so every definition ends with its Name moved into
            // TempName and cleared, even when no match is found.
            TempName = Name;
            SetNameEmpty();

            string key = this.GetKey(sourceType);
            if (!dictionary.ContainsKey(key))
                return;

            var exParamDef = dictionary[key];

            // A match with a different element count is ignored entirely, and no properties are
            // merged.
            if (this.ArraySize != exParamDef.ArraySize)
                return;

            this.Apply(exParamDef, ignoreDefaultValue, adoptSpecifiedValue);

            // These run after Apply(def) and overwrite any name it produced. NameInHeader is taken
            // whole from the match, while NameOnModel keeps this definition's title with the
            // match's array suffix.
            NameInHeader = exParamDef.NameInHeader;
            string suffix = CommonUtil.GetArraySuffix(exParamDef.NameOnModel);
            string title = CommonUtil.GetArrayTitle(NameOnModel);
            this.NameOnModel = title + suffix;
        }

        /// <summary>
        /// Merges another definition's editable properties into this one, each guarded by its
        /// read-only flag. ignoreDefaultValue keeps this DefaultValue, and adoptSpecifiedValue
        /// keeps this Enabled. A null argument returns without marking anything as copied.
        /// </summary>
        public void Apply(ParameterDefinition parameterDefinition, bool ignoreDefaultValue, bool adoptSpecifiedValue)
        {
            if (parameterDefinition == null)
                return;

            if (!this.IsArrayInfoReadOnly)
            {
                // Names are re-suffixed only when this definition has more than one row or column
                // and its one-dimensional shape differs from the source's. Both names then take
                // the source NameOnModel's suffix.
                if ((this.ColumnSize > 1) || (this.RowSize > 1))
                {
                    if ((this.Is1DArray) != (parameterDefinition.Is1DArray))
                    {
                        string suffix = CommonUtil.GetArraySuffix(parameterDefinition.NameOnModel);
                        NameOnModel = CommonUtil.GetArrayTitle(NameOnModel) + suffix;
                        NameInHeader = CommonUtil.GetArrayTitle(NameInHeader) + suffix;
                    }
                }

                // The sizes and array flag are copied even when the names were left alone.
                this.ColumnSize = parameterDefinition.ColumnSize;
                this.RowSize = parameterDefinition.RowSize;
                this.IsArray = parameterDefinition.IsArray;
            }

            // The name is staged in TempName rather than assigned to Name directly.
            if (!IsNameReadOnly) { TempName = parameterDefinition.Name; }
            if (!IsLabelReadOnly) { Label = parameterDefinition.Label; }
            if (!adoptSpecifiedValue && !IsEnabledReadOnly) { Enabled = parameterDefinition.Enabled; }
            if (!IsUnitReadOnly) { Unit = parameterDefinition.Unit; }
            // SelectString moves together with DataType under the same flag.
            if (!IsDataTypeReadOnly)
            {
                DataType = parameterDefinition.DataType;
                SelectString = parameterDefinition.SelectString;
            }
            if (!IsLimitReadOnly)
            {
                // 制限値を変更する
                UpperLimit = parameterDefinition.UpperLimit;
                LowerLimit = parameterDefinition.LowerLimit;
            }
            if (!IsStepReadOnly)
            {
                this.Step = parameterDefinition.Step;
            }
            if (!IsNumDigitsAfterDecimalReadOnly)
            {
                this.NumDigitsAfterDecimal = parameterDefinition.NumDigitsAfterDecimal;
            }
            if (!IsPersistReadOnly)
            {
                this.Persist = parameterDefinition.Persist;
            }
            if (!IsSetupTypeReadOnly)
            {
                this.SetupType = parameterDefinition.SetupType;
            }
            if (!ignoreDefaultValue && !IsDefaultValueReadOnly)
            {
                this.DefaultValue = parameterDefinition.DefaultValue;
            }

            // Both sides are flagged as copied even when the flags blocked every property.
            this.IsAlreadyCopied = true;
            parameterDefinition.IsAlreadyCopied = true;
        }

        /// <summary>
        /// Recomputes this element's suffix for the new row and column counts and renames it when
        /// the suffix changes. NameOnModel gets the title plus the new suffix, and NameInHeader is
        /// cut at "[" and re-suffixed. Name and Label are re-suffixed only if they end with the
        /// previous suffix. Name and Label are dereferenced without null checks.
        /// </summary>
        public void AdjustArrayPropertyChanged(int rowSize, int columnSize, Version rTWFileVersion)
        {
            string prevSuffixOnModel = CommonUtil.GetArraySuffix(this.NameOnModel);
            string suffixOnModel = CommonUtil.GetArraySuffix(rowSize, columnSize, this.ArrayIndex, rTWFileVersion);

            if (prevSuffixOnModel != suffixOnModel)
            {
                this.NameOnModel = CommonUtil.GetArrayTitle(this.NameOnModel) + suffixOnModel;
                this.NameInHeader = CommonUtil.ExtractString(this.NameInHeader, "[", 1).Trim() + suffixOnModel;

                if (this.Name.EndsWith(prevSuffixOnModel))
                {
                    // The definition is removed from Namer before its name changes. The new name
                    // is staged in TempName and Name is cleared, the same staging Apply uses.
                    if (this.Namer != null)
                        this.Namer.Remove(this);

                    this.TempName = this.Name.Remove(this.Name.Length - prevSuffixOnModel.Length) + suffixOnModel;
                    this.SetNameEmpty();
                }
                if (this.Label.EndsWith(prevSuffixOnModel))
                    this.Label = this.Label.Remove(this.Label.Length - prevSuffixOnModel.Length) + suffixOnModel;
            }

            // The sizes are stored whether or not the suffix changed.
            this.RowSize = rowSize;
            this.ColumnSize = columnSize;
        }

        /// <summary>
        /// Builds the subsystem ID from the model index and the header's variable name. For RTW
        /// file version 4.1 or later, the ID also goes through ValidateIDInSourceMATLAB6.
        /// </summary>
        protected string GetIDInSource(int modelIndex, HeaderDefinitionText headerDefinitionText, Version rTWFileVersion)
        {
            string retVal = CommonUtil.GetSubsystemIDInSource(modelIndex, headerDefinitionText.VariableName);
            if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_4_1))
                retVal = ValidateIDInSourceMATLAB6(retVal, headerDefinitionText);

            return retVal;
        }

        protected string ValidateIDInSourceMATLAB6(string iDInSource, HeaderDefinitionText headerDefinitionText)
        {
            try
            {
                // The ID is split at its last "_": target is the part before it, and name is the
                // part after it. An ID without "_" is returned unchanged.
                int index = iDInSource.LastIndexOf(K_NAME_DELIMITER);
                if (index < 0 )
                    return iDInSource;

                string name = iDInSource.Substring(index + 1); // 配列名削除
                string target = iDInSource.Substring(0, index);
                string rowSuffix = string.Empty;
                string arraySuffix = string.Empty;
                CommonUtil.ExtractArrayName(name, out rowSuffix, out arraySuffix);

                // When ExtractArrayName's first output is P followed by a numeric string, as in
                // P12, it is replaced by the header's ParameterRowName, provided
                // IsValidParameterName accepts that name. The array part is kept, so the result is
                // the target, "_", the row name and then the array suffix.
                if (rowSuffix.StartsWith("P") && CommonUtil.IsNumeric(rowSuffix.Substring(1)))
                {
                    if (IsValidParameterName(headerDefinitionText.ParameterRowName))
                        return target + K_NAME_DELIMITER + headerDefinitionText.ParameterRowName + arraySuffix;
                    else
                        return iDInSource;
                }

                return iDInSource;
            }
            catch (Exception)
            {
            }

            // Only an exception reaches this point, so an empty string signals failure, whereas
            // the other paths return the ID itself or a rewritten one.
            return string.Empty;
        }

        protected bool IsValidParameterName(string name)
        {
            // A name fails if it contains any of these eleven characters, so Gain-1 or a[2] is
            // rejected. A name that CommonUtil.IsNumeric accepts is rejected as well.
            string[] prohibitStrings = { " ", "(", ")", "+", "-", "*", "/", "[", "]", ".", "," };
            foreach (string s in prohibitStrings)
            {
                if (name.Contains(s))
                    return false;
            }

            if (CommonUtil.IsNumeric(name))
                return false;

            return true;
        }

        /// <summary>
        /// Returns the text that follows parameterName in the header variable's title, cleaned by
        /// ValidateAdditionalText. Through ref, parameterName itself may be replaced by a prefix of
        /// the title or by the whole title. For example, with parameterName Gain and title Gain_k,
        /// index is 0 and then 4, and the returned text comes from "_k". Any exception returns an
        /// empty string.
        /// </summary>
        protected string GetAdditionalText(HeaderDefinitionText headerDefinitionText, ref string parameterName, Version rTWFileVersion, string subsystemName)
        {
            try
            {
                string variableTitle = headerDefinitionText.VariableName;
                // Only the variable name's text up to the first space, as cut by ExtractString, is
                // searched.
                variableTitle = CommonUtil.ExtractString(variableTitle, " ", 1);

                // From version 6.5 on, a leading subsystem name plus "_" is dropped, so subsystem
                // Sub and title Sub_Gain_k leave Gain_k.
                if ((rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_5)) && (variableTitle.StartsWith(subsystemName + K_NAME_DELIMITER)))
                    variableTitle = variableTitle.Substring(subsystemName.Length + 1);

                int index = -1;
                int lengthSpecifiedByMultidimensionalSuffix = 0;
                if (string.IsNullOrEmpty(parameterName))
                {
                    // An empty parameterName is replaced by the header's VariableTitle, and the
                    // text after its length in variableTitle is returned. The caller sees the new
                    // name through ref.
                    parameterName = headerDefinitionText.VariableTitle;
                    index = 0;
                }
                else
                {
                    // 配列ならRowSuffixも除外
                    string parameterTitle = CommonUtil.GetArrayTitle(variableTitle);
                    string parameterSuffix = CommonUtil.GetArraySuffix(variableTitle);

                    index = parameterTitle.IndexOf(parameterName);
                    if (rTWFileVersion == CommonUtil.GetRTWFileVersion(K_RTWFILEVER_5_0))
                    {
                        // In version 5.0 a numeric name is never matched by IndexOf. It goes
                        // straight to the prefix walk at the end.
                        if (CommonUtil.IsNumeric(parameterName))
                            index = -1;
                    }
                    else if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                    {
                        // MATLAB6 以降
                        if (index < 0)
                        {
                            // The name's "_" segments are matched in order against the title, and
                            // the title is rebuilt with "_" inserted between the consumed pieces.
                            // Name Ab_Cd against title AbCd consumes Ab, then Cd, and gives Ab_Cd
                            // plus the original suffix, which IndexOf then finds at 0.
                            if (parameterName.Contains(K_NAME_DELIMITER))
                            {
                                string self_name = string.Empty;
                                string sub_name = string.Empty;
                                string parameter_name_on_src = parameterTitle;

                                // 最初の文字列が先頭でマッチしない場合は整形しない
                                bool isFirst = true;
                                foreach (string name in parameterName.Split(K_NAME_DELIMITER[0]))
                                {
                                    int matchIndex = parameter_name_on_src.IndexOf(name);

                                    // If the first segment is not at position 0 of the title, the
                                    // walk stops at once. The rebuilt title is then just the
                                    // original title with its suffix.
                                    if (isFirst && matchIndex != 0) { break; }
                                    isFirst = false;

                                    if (matchIndex > -1)
                                    {
                                        sub_name = parameter_name_on_src.Substring(0, name.Length + matchIndex);
                                        parameter_name_on_src = parameter_name_on_src.Substring(name.Length + matchIndex);
                                        if (string.IsNullOrEmpty(self_name) || sub_name.StartsWith(K_NAME_DELIMITER))
                                        { self_name += sub_name; }
                                        else
                                        { self_name += K_NAME_DELIMITER + sub_name; }
                                    }

                                    if (string.IsNullOrEmpty(parameter_name_on_src)) { break; }
                                }

                                // Whatever part of the title was not consumed is appended, joined
                                // by "_" unless it already starts with one.
                                if (string.IsNullOrEmpty(self_name) || parameter_name_on_src.StartsWith(K_NAME_DELIMITER))
                                { self_name += parameter_name_on_src; }
                                else if (!string.IsNullOrEmpty(parameter_name_on_src))
                                { self_name += K_NAME_DELIMITER + parameter_name_on_src; }

                                variableTitle = self_name + parameterSuffix;
                            }

                            // The search is repeated on the rebuilt title without its array
                            // suffix.
                            index = CommonUtil.GetArrayTitle(variableTitle).IndexOf(parameterName);
                        }

                        if (index < 0)
                        {
                            // 数値からはじまる場合は補正をかける
                            int firstChar = parameterName[0];
                            // 0x30 to 0x39 are the characters '0' to '9'. A name starting with a
                            // digit gets a numeric prefix grafted onto the title. The digits come
                            // from GetNumericTextLeft, but are empty when both strings start with
                            // the same character. A leading "_" or a single first character before
                            // "_" is where the digits go, and more than two digits replace a
                            // leading "u" with their first two characters.
                            if (firstChar >= 0x30 && firstChar <= 0x39)
                            {
                                string numberText = string.Empty;
                                // 先頭どうしが同じなら補正の必要はない
                                if (firstChar != variableTitle[0]) { numberText = CommonUtil.GetNumericTextLeft(parameterName); }

                                if (variableTitle.StartsWith(K_NAME_DELIMITER))
                                { variableTitle = numberText + variableTitle; }
                                else if (variableTitle[1] == '_')
                                { variableTitle = numberText + variableTitle.Substring(1); }
                                else if (numberText.Length > 2)
                                {
                                    if (variableTitle.StartsWith("u"))
                                    { variableTitle = numberText.Substring(0, 2) + variableTitle.Substring(1); }
                                    else
                                    { variableTitle = numberText + variableTitle; }
                                }
                                else
                                {
                                    variableTitle = numberText + variableTitle;
                                }
                            }

                            // topVariableName is the title up to its first "_".
                            // srcIOTopVariableName is the first character of parameterName when
                            // the name contains "_", and the whole name otherwise.
                            int delimiterIndex = variableTitle.IndexOf(K_NAME_DELIMITER);
                            string topVariableName = (delimiterIndex) > -1 ? variableTitle.Substring(0, delimiterIndex) : variableTitle;

                            delimiterIndex = parameterName.IndexOf(K_NAME_DELIMITER);
                            string srcIOTopVariableName = (delimiterIndex) > -1 ? parameterName.Substring(0, 1) : parameterName;

                            string compareText = string.Empty;

                            // 頭に指定名が含まれない: 名称がフル定義 
                            // ex. parameterName: A.u.TCCE_CRDI.ST
                            //     variableName : A.u.TCCE_CRDI.TCCE_CRDI_TCCE_CRDI.ST
                            if (srcIOTopVariableName.IndexOf(topVariableName) < 0)
                            { compareText = variableTitle.Contains(K_NAME_DELIMITER) ? variableTitle.Substring(topVariableName.Length + 1) : variableTitle; }
                            // 頭に指定名が含まれる: 名称のみ
                            // ex. parameterName: TCCE_CRDI_TCCE_CRDI_StrgAnglCtrlTrgtIpCurrDgre
                            //     variableName : A.u.TCCE_CRDI.TCCE_CRDI_TCCE_CRDI.StrgAnglCtrlTrgtIpCurrDgre
                            else
                            { compareText = variableTitle; }
                            // compareText is searched for inside parameterName, the reverse of the
                            // direct search done earlier.
                            index = parameterName.IndexOf(compareText);

                            if (index < 0)
                            {
                                // If that fails, compareText becomes the title without its suffix,
                                // unless compareText had no array suffix, in which case it is
                                // kept. If still not found, the text after its last "_" is
                                // dropped, and trailing "_" characters are trimmed before the
                                // final search.
                                string tmp = CommonUtil.GetArrayTitle(variableTitle);
                                if (string.IsNullOrEmpty(CommonUtil.GetArraySuffix(compareText)))
                                { tmp = compareText; }

                                delimiterIndex = parameterName.IndexOf(tmp);
                                compareText = tmp;
                                if (delimiterIndex < 0)
                                {
                                    // 見つからない場合は最後の区切り以降を除いて比較する
                                    delimiterIndex = compareText.LastIndexOf(K_NAME_DELIMITER);
                                    if (delimiterIndex > -1)
                                    { compareText = tmp.Substring(0, delimiterIndex); }
                                }
                                compareText = compareText.TrimEnd(K_NAME_DELIMITER[0]);
                                index = parameterName.IndexOf(compareText);
                                // When compareText starts parameterName and is shorter, the extra
                                // length is remembered. With a name of 10 characters and a
                                // compareText of 7, the value is 3, and the final index becomes 0
                                // + 10 − 3 = 7, just past compareText.
                                if (index == 0 && parameterName.Length > compareText.Length)
                                { lengthSpecifiedByMultidimensionalSuffix = parameterName.Length - compareText.Length; }
                            }
                        }
                    }
                    // MATLAB6 以降 ここまで

                    if (index < 0)
                    {
                        // 先頭から一致する部分を区切り位置まで採用する
                        for (int i = 0; i < variableTitle.Length; i++)
                        {
                            // The name and the title are compared character by character, and past
                            // the end of the name the comparison uses '\0'. For version 5.0, name
                            // 12 and title 12_x first differ at the "_", so parameterName becomes
                            // 12, index becomes 0 and 2, and "_x" is returned for cleaning.
                            char c = i < parameterName.Length ? parameterName[i] : '\0';
                            if (variableTitle[i] != c)
                            {
                                // A mismatch on the first character means nothing is shared. The
                                // whole title becomes the parameter name, and there is no
                                // additional text.
                                if (i == 0)
                                {
                                    parameterName = variableTitle;
                                    return string.Empty;
                                }
                                // A mismatch that falls on a "_" in the title cuts the name at
                                // that point. Any other mismatch, like a first-character one,
                                // gives up and returns an empty string.
                                if (variableTitle[i] == K_NAME_DELIMITER[0])
                                {
                                    parameterName = variableTitle.Substring(0, i);
                                    index = 0;
                                    break;
                                }
                                parameterName = variableTitle;
                                return string.Empty;
                            }
                        }
                    }
                }

                // index now points just past the matched name inside variableTitle, reduced by any
                // extra length recorded above.
                index += parameterName.Length - lengthSpecifiedByMultidimensionalSuffix;

                // A match that reaches the end of the title leaves no additional text, and an
                // empty string is returned without further cleaning.
                string retVal = variableTitle.Length > index ? variableTitle.Substring(index) : string.Empty;
                if (!string.IsNullOrEmpty(retVal))
                {
                    // Each pair of "__" becomes "_" in a single left-to-right pass, so "___"
                    // becomes "__".
                    retVal = retVal.Replace(K_NAME_DELIMITER + K_NAME_DELIMITER, K_NAME_DELIMITER); // 余計な区切りはカット
                    retVal = ValidateAdditionalText(retVal, rTWFileVersion);
                }

                return retVal;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Cleans additional text by dropping its first "_" and any short lower-case leading
        /// segment, and keeps the row suffix when the version rules extract one. For versions
        /// before 6.0, "_k" returns an empty string, "_ab_x" returns x, and "_AB_x" returns AB_x.
        /// Any exception returns an empty string.
        /// </summary>
        protected string ValidateAdditionalText(string text, Version rTWFileVersion)
        {
            try
            {
                // 先頭の_のみ抜く
                int index = text.IndexOf(K_NAME_DELIMITER);
                // Text without "_" has IndexOf −1, so Substring(0) keeps the whole text.
                string name = text.Substring(index + 1);

                // 配列であれば（注目しているが配列、配列の場合多分最初にだけ出現）、あれば
                string rowSuffix = string.Empty;
                // From version 6.0 on, the row suffix is split off before the segment split.
                // Before 6.0, that happens only when the first segment contains "[".
                if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                {
                    // MATLAB6 以降
                    CommonUtil.ExtractArrayName(name, out name, out rowSuffix);
                }

                // 接頭辞と残りに分割
                string temp = string.Empty;
                // The text is split at its first "_" into the leading segment name and the
                // remainder temp.
                index = name.IndexOf(K_NAME_DELIMITER);
                if (index > -1)
                {
                    temp = name.Substring(index + 1);
                    name = name.Substring(0, index);
                }

                // 配列出力
                if (rTWFileVersion < CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0) && name.Contains("["))
                {
                    CommonUtil.ExtractArrayName(name, out name, out rowSuffix);
                }

                if (rTWFileVersion < CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                {
                    // Before 6.0, a leading segment shorter than 4 characters that is entirely a–z
                    // is replaced by temp. At its first character outside a–z the loop stops, and
                    // temp, when present, is appended after "_".
                    if (name.Length < 4)
                    {
                        for (int i = 0; i < name.Length; i++)
                        {
                            int j = name[i];
                            if (j >= 'a' && j <= 'z')
                            {
                                if (i == name.Length - 1)
                                {
                                    name = temp;
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(temp))
                                {
                                    name = name + K_NAME_DELIMITER + temp;
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // MATLAB6 以降
                    if (name.Length < 4)
                    {
                        // From 6.0 on, a short leading segment that starts with a–z is always
                        // replaced by temp, even when later characters are not lower-case. One
                        // that starts with any other character keeps temp appended after "_".
                        for (int i = 0; i < name.Length; i++)
                        {
                            int j = name[i];
                            // 小文字の場合
                            if (j >= 'a' && j <= 'z')
                            {
                                if (i == name.Length - 1)
                                {
                                    name = temp;
                                }
                                else if (i == 0)
                                {
                                    // ex. Gainみたいなケース
                                    name = temp;
                                    break;
                                }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(temp))
                                {
                                    break;
                                }
                                else
                                {
                                    // If temp's character at the same position is lower-case, temp
                                    // is cleaned recursively first. An empty result leaves name
                                    // without the remainder.
                                    j = temp[i];
                                    if (j >= 'a' && j <= 'z')
                                    {
                                        temp = this.ValidateAdditionalText(temp, rTWFileVersion);
                                        if (string.IsNullOrEmpty(temp))
                                        { break; }
                                    }
                                    // _k: Gain1みたいな部分文字列の問題
                                    name = name + K_NAME_DELIMITER + temp;
                                    break;
                                }
                            }
                        }
                    }
                }
                // The row suffix extracted earlier is put back after the cleaned name.
                return name + rowSuffix;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// 指定文字列から取得する。
        /// </summary>
        /// <param name="source">データソース</param>
        /// <returns>読取専用フラグ</returns>
        protected override BitVector32 GetPropROFlags(string source)
        {
            // Forwards to the static mapping, so loading and copying pick the same shared flag
            // sets for a given Source.
            return GetStaticPropROFlags(source);
        }

        /// <summary>
        /// 指定文字列から取得する。
        /// </summary>
        /// <param name="source">データソース</param>
        /// <returns>読取専用フラグ</returns>
        protected static BitVector32 GetStaticPropROFlags(string source)
        {
            // Relay info and IO signal info return the shared static vectors. Any other Source,
            // including null and systemcode, gets an empty set, leaving every property editable.
            if (source == K_SOURCE_RELAYINFO)
                return PropROFlags_RelayInfo;
            else if (source == K_SOURCE_IOSIGINFO)
                return PropROFlags_IOSigInfo;
            else
                return new BitVector32(0);
        }

        /// <summary>
        /// キーを取得します。
        /// </summary>
        /// <param name="sourceTyep">比較対象のソース種別</param>
        /// <returns>キー</returns>
        protected string GetKey(SourceType sourceTyep)
        {
            // Builds the key used to match definitions across dictionaries. A System parameter
            // uses its subsystem ID, ",", NameOnModel. A SubSystem parameter uses its subsystem's
            // path on the model with NameOnModel, or its header path with NameInHeader when an
            // info-file definition is compared against a header file. A two-dimensional array then
            // has the key's array part replaced by the zero-based element number, so ArrayIndex 5
            // gives "[4]".
            string key = string.Empty;
            if (this._ParameterType == ParameterType.System)
            {
                key = SubsystemIDInSource + "," + NameOnModel;
            }
            else if (_ParameterType == ParameterType.SubSystem)
            {
                SubsystemDefinition subsystem = this.SubDM.ItemOf(this.SubsystemIDInSource);
                // An unknown subsystem returns the empty key at once, before the array adjustment,
                // and such a key matches no dictionary entry built from real keys.
                if (subsystem == null)
                    return key;
                if ((this.SourceType == SourceType.InfoFile) && (sourceTyep == SourceType.HeaderFile))
                    key = subsystem.FullPathInHeader + "," + NameInHeader;
                else
                    key = subsystem.FullPathOnModel + "," + NameOnModel;
            }

            // モデル上は配列でヘッダ上ではない、のときに判定が混乱する。
            if ((this.ColumnSize > 1) && (this.RowSize > 1))
                key = CommonUtil.GetArrayTitle(key) + string.Format("[{0}]", this.ArrayIndex - 1);

            return key;
        }
    }
}
