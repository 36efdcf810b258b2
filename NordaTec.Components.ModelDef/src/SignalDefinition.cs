/*
 * Holds one signal's definition, filled from one of three inputs: a model data set row, an I/O
 * signal info row, or a saved SignalInfo record in a BEBFile. Saving writes the SignalInfo record
 * back in the field order that loading reads. Loading from a model row branches on storage class.
 * For block signals it derives the header name through CreateNameInHeader, which chains
 * GetIDInSource, GetSubsystemName, GetSignalName, GetAdditionalText, ValidateAdditionalText and
 * ValidateOutputPortText. Each load sets Source and then PropROFlags from it, and those bits
 * decide which properties Apply may overwrite from a definition matched by GetKey. LoadArrayInfo
 * turns a copy of an array's first element into the definition for another element.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using NordaTec.Components.ModelDef.ComponentModel;
using System.ComponentModel.Design;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// Every setter declared in this class marks IsDirty only when the new value differs, so
    /// assigning an equal value leaves the dirty state as it was.
    /// </summary>
    [TypeConverter(typeof(SignalDefinitionConverter))]
    internal class SignalDefinition : CommonDefinition, IDisposable
    {
        #region 定数定義 

        /// <summary>
        /// Single-bit masks tested against PropROFlags by the IsXxxReadOnly getters; they are
        /// distinct powers of two, so any set of them can be OR-ed into one BitVector32.
        /// </summary>
        private const int ROMASK_NAME = 0x1; // (1<<0) 信号名は読み取り専用
        private const int ROMASK_LABEL = 0x2; // (1<<1) 信号ラベルは読み取り専用
        private const int ROMASK_UNIT = 0x4; // (1<<2) 単位は読み取り専用
        private const int ROMASK_ENABLED = 0x8; // (1<<3) 取得要否は読み取り専用
        private const int ROMASK_ENABLED2D = 0x10; // (1<<4) 2Dデータ記録要否は読み取り専用
        private const int ROMASK_DATATYPE = 0x20; // (1<<5) データ型は読み取り専用
        private const int ROMASK_NUMDIGITSAFTERDECIMAL = 0x40; // (1<<6) 小数点以下の桁数は読み取り専用
        private const int ROMASK_LIMIT = 0x80; // (1<<7) データ範囲は読み取り専用
        private const int ROMASK_ARRAYINFO = 0x100; // (1<<8) 配列情報は読み取り専用
        /// <summary>
        /// All nine bits together, which is 0x1FF.
        /// </summary>
        private const int ROMASK_ALL = ROMASK_NAME
                                        | ROMASK_LABEL
                                        | ROMASK_UNIT
                                        | ROMASK_ENABLED
                                        | ROMASK_ENABLED2D
                                        | ROMASK_DATATYPE
                                        | ROMASK_NUMDIGITSAFTERDECIMAL
                                        | ROMASK_LIMIT
                                        | ROMASK_ARRAYINFO;

        /// <summary>
        /// Mask that GetStaticPropROFlags returns for Source "relayinfo": every bit except
        /// ROMASK_ENABLED2D is set, so Apply can change only Enabled2D, and only when
        /// adoptSpecifiedValue is false.
        /// </summary>
        private static readonly BitVector32 PropROFlags_RelayInfo
            = new BitVector32(ROMASK_NAME // 名前
                                | ROMASK_LABEL // ラベル
                                | ROMASK_UNIT // 単位
                                | ROMASK_ENABLED // 取得要否
                                | ROMASK_DATATYPE // データ型
                                | ROMASK_NUMDIGITSAFTERDECIMAL // 小数点以下の桁数
                                | ROMASK_LIMIT // データ範囲
                                | ROMASK_ARRAYINFO); // 配列情報
        /// <summary>
        /// Mask for Source "iosiginfo": only name, label and unit are locked, so Apply still copies
        /// the enabled flags, data type, digits, limits and IsArray.
        /// </summary>
        private static readonly BitVector32 PropROFlags_IOSigInfo
            = new BitVector32(ROMASK_NAME // 名前
                                | ROMASK_LABEL // ラベル
                                | ROMASK_UNIT); // 単位

        /// <summary>
        /// Appended to the names built in the model-row Load when the signal has more than one
        /// element, so the stored names refer to the first element; LoadArrayInfo later replaces it
        /// with each element's own suffix.
        /// </summary>
        const string K_DIMENSIONARRAY_SUFFIX = "[0]";

        /// <summary>
        /// Storage class values matched by the switch in the model-row Load; any other value takes
        /// the block-signal path.
        /// </summary>
        const string K_STORAGECLASS_EXPORTEDGLOBAL = "ExportedGlobal";
        const string K_STORAGECLASS_SIMULINKGLOBAL = "SimulinkGlobal";

        #endregion

        #region メソッド - ファイル入出力用定数定義

        /// <summary>
        /// K_ID_DELIMITER joins the I/O subsystem id and identifier in the I/O Load, while
        /// K_NAME_DELIMITER joins parts inside names. Both are one character long, which the
        /// prefix-stripping arithmetic in CreateNameInHeader and GetNameInHeader depends on.
        /// </summary>
        const string K_ID_DELIMITER = ".";
        const string K_NAME_DELIMITER = "_";
        const string K_BUSOBJ_DELIMITER = "_";

        /// <summary>
        /// Values stored in Source. Only iosiginfo and relayinfo select a read-only mask in
        /// GetStaticPropROFlags; systemcode and any other value lock nothing.
        /// </summary>
        const string K_SOURCE_SYSTEMCODE = "systemcode";
        const string K_SOURCE_IOSIGINFO = "iosiginfo";
        const string K_SOURCE_RELAYINFO = "relayinfo";

        /// <summary>
        /// First field of each line in a saved record: the main SignalInfo line, then the optional
        /// SaveInMdlFile and SigLabel lines that Save writes only for IsMdr files.
        /// </summary>
        const string K_FILEID_SIGNALINFO = "SignalInfo";
        const string K_FILEID_SAVEINMDLFILE = "SaveInMdlFile";
        const string K_FILEID_SIGNALLABEL = "SigLabel";

        /// <summary>
        /// Version strings parsed by CommonUtil.GetRTWFileVersion and compared against
        /// systemDefinition.RTWFileVersion while building header names.
        /// </summary>
        const string K_RTWFILEVER_5_0 = "5.0";
        const string K_RTWFILEVER_5_1 = "5.1";
        const string K_RTWFILEVER_6_0 = "6.0";
        const string K_RTWFILEVER_6_5 = "6.5";

        const string K_SUBSYSTEMID_ROOT = "root";

        /// <summary>
        /// Value of BusObjIdx, once its surrounding brackets are trimmed, that marks a signal as
        /// not belonging to a bus.
        /// </summary>
        const string K_BUSOBJIDX_NOUSE = "-1";

        #endregion

        #region フィールドとプロパティ

        /// <summary>
        /// Element type name passed to Error.DetectBadElementError when a load fails.
        /// </summary>
        public const string K_DEFINITIONTYPE_SIGNAL = "Signal";

        public const string K_PROPERTYNAME_ENABLED2D = "Enabled2D";

        /// <summary>IDispose実装確認フラグ</summary>
        private bool disposedValue = false;
        /// <summary>親のSignalDefManager</summary>
        private SignalDefManager _SignalDefManager = null;
        /// <summary>ポート名を持つ派生クラスのポート番号</summary>
        private int _PortIndex = -1; // ポート名を持つ場合のみ使用
        /// <summary>2Dデータ記録オン/オフの設定</summary>
        private bool _Enabled2D = false;
        /// <summary>信号ラベル</summary>
        private string _SignalLabel = string.Empty;

        // Disposeメソッド参照
        protected override void Dispose(bool disposing)
        {
            // The base cleanup runs on every call, including repeated ones. disposedValue guards
            // only this class's own step, which drops the manager reference so that Owner returns
            // null afterwards.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    _SignalDefManager = null;
                }

                disposedValue = true;
            }
        }

        // プロパティ

        [Browsable(false)]
        public SignalDefManager Owner
        {
            get
            {
                return _SignalDefManager;
            }
        }

        [Browsable(false)]
        public int PortIndex
        {
            get
            {
                return _PortIndex;
            }
            set
            {
                // Unchanged values are ignored, so reassigning the same port leaves IsDirty as it
                // was.
                if (_PortIndex != value)
                {
                    _PortIndex = value;

                    IsDirty = true;
                }
            }
        }

        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_Enabled2D")]
        public bool Enabled2D
        {
            get
            {
                return _Enabled2D;
            }
            set
            {
                if (_Enabled2D != value)
                {
                    _Enabled2D = value;

                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Hides the int property of the base class behind the SignalDigit enum. Enum.ToObject
        /// yields a SignalDigit even for an int with no named member, and the setter casts it back
        /// to int for the base.
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_NumDigitsAfterDecimal")]
        public new SignalDigit NumDigitsAfterDecimal
        {
            get
            {
                return (SignalDigit)(Enum.ToObject(typeof(SignalDigit), base.NumDigitsAfterDecimal));
            }
            set
            {
                base.NumDigitsAfterDecimal = (int)value;
            }
        }

        /// <summary>
        /// Not shown in the property grid. The model-row Load and Load(BEBFile) insert it into
        /// NameOnModel, and Save writes it in the SigLabel line.
        /// </summary>
        [Browsable(false)]
        public string SignalLabel
        {
            get
            {
                return _SignalLabel;
            }
            set
            {
                if (_SignalLabel != value)
                {
                    _SignalLabel = value;

                    IsDirty = true;
                }
            }
        }

        // 読み取りのみのプロパティ

        [Browsable(false)]
        public override bool IsNameReadOnly
        {
            get
            {
                // Each of these getters tests one bit of PropROFlags, which every load sets from
                // Source. For example, with the iosiginfo mask 0x7, IsNameReadOnly,
                // IsLabelReadOnly and IsUnitReadOnly are true and IsDataTypeReadOnly is false.
                return PropROFlags[ROMASK_NAME];
            }
        }

        [Browsable(false)]
        public override bool IsLabelReadOnly
        {
            get
            {
                return PropROFlags[ROMASK_LABEL];
            }
        }

        [Browsable(false)]
        public override bool IsUnitReadOnly
        {
            get
            {
                return PropROFlags[ROMASK_UNIT];
            }
        }

        [Browsable(false)]
        public override bool IsEnabledReadOnly
        {
            get
            {
                return PropROFlags[ROMASK_ENABLED];
            }
        }

        /// <summary>
        /// Not an override. Neither static mask in this class sets ROMASK_ENABLED2D, so it is false
        /// for any flags that GetPropROFlags produces.
        /// </summary>
        [Browsable(false)]
        public bool IsEnabled2DReadOnly
        {
            get
            {
                return PropROFlags[ROMASK_ENABLED2D];
            }
        }

        [Browsable(false)]
        public override bool IsDataTypeReadOnly
        {
            get
            {
                return PropROFlags[ROMASK_DATATYPE];
            }
        }

        [Browsable(false)]
        public override bool IsNumDigitsAfterDecimalReadOnly
        {
            get
            {
                return PropROFlags[ROMASK_NUMDIGITSAFTERDECIMAL];
            }
        }

        [Browsable(false)]
        public override bool IsLimitReadOnly
        {
            get
            {
                return PropROFlags[ROMASK_LIMIT];
            }
        }

        [Browsable(false)]
        public override bool IsArrayInfoReadOnly
        {
            get
            {
                return PropROFlags[ROMASK_ARRAYINFO];
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Only reachable from inside the class; it passes a null owner to the base.
        /// </summary>
        private SignalDefinition()
          : base(null) //　本メソッドの呼出禁止
        {
        }

        /// <summary>
        /// The owner goes to both the base and _SignalDefManager, so Owner returns it until Dispose
        /// clears it.
        /// </summary>
        public SignalDefinition(SignalDefManager owner)
          : base(owner)
        {
            this._SignalDefManager = owner;

            UpperLimit = 0;
            LowerLimit = 0;

            // Cleared last so that the limit assignments above do not leave a new, untouched
            // definition flagged as changed.
            IsDirty = false;
        }

        #endregion

        #region メソッド - データ読み込み/書き出し

        // 対象ツールの内部DB取得
        public bool Load(ModelDataSet.SignalRow signalRow,
                         ModelDataSet.BlockDataTable blockDataTable, ModelDataSet.SubSystemDataTable subSystemDataTable,
                         ModelDataSet.BusObjectDataTable busObjectDataTable,
                         Dictionary<string, string> nameList,
                         int index, int modelIndex)
        {
            // UnsupportedDataTypeException propagates to the caller. Any other exception is
            // reported through Error.DetectBadElementError with the row's identifier and ends in
            // false.
            try
            {
                // A row rejected by ValidateSignalRow returns false without any error report.
                if (!ModelDataSetUtil.ValidateSignalRow(signalRow))
                    return false;

                // Definitions read from the model are not links, so link type and link id are
                // reset.
                LinkType = LinkType.None; // インポート対象の場合はNoneであるべき
                LinkIDInSource = string.Empty;
                // The brackets are trimmed before comparing, so a BusObjIdx of "[-1]" gives false;
                // any other trimmed text marks the signal as a bus signal.
                bool busflag = (signalRow.BusObjIdx.Trim(new char[] { '[', ']' }) != K_BUSOBJIDX_NOUSE);

                // The Double start value is only a placeholder; GetModelDataType overwrites it,
                // and if it fails the row is rejected by throwing.
                ModelDataType md = ModelDataType.Double;// 配列に対応していないため、要素内のデータ型を使用する
                
                if (!ModelDataSetUtil.GetModelDataType(signalRow, out md))
                    throw new UnsupportedDataTypeException(signalRow);

                FixedPointDefinition fpDefinition = null;
                string fpIDInSource = string.Empty;
                // A fixed-point index of 0 or more overrides the data type with FixedPoint and
                // records that definition's id. If the index resolves to no definition, the method
                // returns false without reporting.
                if (signalRow.FixedPointIdx > -1)
                {
                    fpDefinition = FpDM.GetFixedPointDefinition(modelIndex, signalRow.FixedPointIdx);
                    if (fpDefinition != null)
                    {
                        fpIDInSource = fpDefinition.IDInSource;
                        md = ModelDataType.FixedPoint;
                    }
                    else
                    {
                        return false; // 失敗
                    }
                }

                this.ModelDataType = md;
                FixedPointIDInSource = fpIDInSource;

                // With no system definition for the model index, the load fails with false.
                SystemDefinition sysDefinition = SysDM.GetSystemDefinition(modelIndex);
                if (sysDefinition == null)
                    return false;

                // When the system supports all model data types, DataType is derived from
                // ModelDataType; otherwise only Double signals are accepted and anything else
                // throws.
                if (sysDefinition.SupportAllModelDataType)
                {
                    this.DataType = CommonUtil.GetDataType(this.ModelDataType);
                }
                else
                {
                    if (this.ModelDataType != ModelDataType.Double)
                        throw new UnsupportedDataTypeException(signalRow);
                }

                // The matrix is flattened to one row. For example, a row with ColSize 2 and
                // RowSize 3 gives ColumnSize 6 and IsArray true, and ArrayIndex 1 marks the first
                // element.
                ModelIndex = modelIndex;
                ArrayIndex = 1;
                RowSize = 1;
                ColumnSize = signalRow.ColSize * signalRow.RowSize;
                IsArray = (ColumnSize > 1);


                // Gives "[0]" for arrays and an empty string for scalars; it is appended to the
                // names built below.
                string arraySuffix = (IsArray) ? K_DIMENSIONARRAY_SUFFIX : string.Empty;

                switch (signalRow.StorageClass)
                {
                    #region グローバル定義プロパティ
                    // For exported globals the names come from the identifier alone. For example,
                    // an array with identifier "x" gets NameOnModel and NameInHeader "x[0]", and
                    // IDInSource is the exported global subsystem id + "_x[0]". No block fields or
                    // label are kept.
                    case K_STORAGECLASS_EXPORTEDGLOBAL:                       
                        string IdInSource = signalRow.Identifier + arraySuffix;
                        string subsystemidinsource = CommonUtil.GetExportedGlobalSubsystemID(modelIndex);

                        IDInSource = subsystemidinsource + K_NAME_DELIMITER + IdInSource;
                        NameOnModel = IdInSource;

                        SubsystemIDInSource = subsystemidinsource;
                        PortIndex = 0;
                        NameInHeader = IdInSource;
                        BlockName = string.Empty;
                        BlockType = string.Empty;
                        BlockIDInSource = string.Empty;
                        SignalLabel = string.Empty;
                        break;
                    #endregion
                    #region Simulinkパブリック信号プロパティ
                    // Sets none of the name, id or block fields; those keep whatever values the
                    // instance already had.
                    case K_STORAGECLASS_SIMULINKGLOBAL:
                        break;
                    #endregion
                    #region ブロック内信号プロパティ
                    // Block signals. Names are built from the block, the port, the bus path and
                    // the label.
                    default:
                        ModelDataSet.BlockRow blockRow = ModelDataSetUtil.GetBlockRow(signalRow, blockDataTable);
                        if (blockRow != null)
                        {
                            BlockName = blockRow.Name;
                            BlockType = blockRow.Type;
                        }
                        else
                        {
                            BlockName = string.Empty;
                            BlockType = string.Empty;
                        }

                        // Only non-bus signals take the row's label; a bus signal keeps its
                        // current _SignalLabel, which is empty for a new instance.
                        if (!busflag)
                            SignalLabel = signalRow.SigLabel;

                        // The block's subsystem index is resolved to a subsystem id, then scoped
                        // to the model for SubsystemIDInSource; the unscoped id is also used for
                        // BlockIDInSource.
                        subsystemidinsource = ModelDataSetUtil.GetSubSystemID(subSystemDataTable, blockRow.SubSysIdx);
                        SubsystemIDInSource = CommonUtil.GetSubsystemIDInSource(modelIndex, subsystemidinsource);
                        // PortIndex is set first because GetPortID reads _PortIndex on the next
                        // line.
                        PortIndex = signalRow.PortIdx;
                        string currentPortName = CommonUtil.GetPortID(_PortIndex);

                        BlockIDInSource = CommonUtil.GetBlockIDInSource(modelIndex, subsystemidinsource, signalRow.SysIdx, signalRow.BlkIdx);
                        // For a block with fewer than two signals the port name is dropped, so the
                        // names below carry no port part.
                        if ((blockRow != null) && (blockRow.SignalCount < 2))
                            currentPortName = string.Empty;
                        string objAccesser = currentPortName;

                        string nameOnBus = string.Empty;
                        string idOnBus = string.Empty;
                        // The bus object indices are walked from last to first, each paired with
                        // an identifier segment taken from the end. For example, identifier
                        // "a.b.c" with objects P and Q gives nameOnBus "_P_b_Q_c" and idOnBus "a".
                        // When the identifier has no more segments than there are indices, both
                        // stay empty.
                        if (busflag)
                        {
                            int[] objNums = CommonUtil.GetBusObjectIndex(signalRow.BusObjIdx);
                            string[] idArry = signalRow.Identifier.Split(new char[] { '.' });
                            if (idArry.Length > objNums.Length)
                            {
                                int i0 = idArry.Length - 1;
                                foreach (int v in objNums.Reverse<int>())
                                {
                                    ModelDataSet.BusObjectRow objr = busObjectDataTable.FindByIndex(v);
                                    nameOnBus = K_BUSOBJ_DELIMITER + objr.ObjectName + K_BUSOBJ_DELIMITER + idArry[i0] + nameOnBus;
                                    i0--;
                                }
                                idOnBus = idArry[i0];
                            }
                            objAccesser += nameOnBus;
                        }

                        // NameOnModel is the block name, then "_" and the port/bus text if any,
                        // then "_" and the label if any, then the array suffix. For example, block
                        // "Gain", port text "p1" and label "spd" give "Gain_p1_spd[0]" for an
                        // array.
                        string IdInModel = BlockName;

                        if (!string.IsNullOrEmpty(objAccesser))
                            IdInModel += K_NAME_DELIMITER + objAccesser;

                        if (!string.IsNullOrEmpty(_SignalLabel))
                            IdInModel += K_NAME_DELIMITER + _SignalLabel;

                        NameOnModel = IdInModel + arraySuffix;

                        // IDInSource uses the block id instead of the block name and never
                        // includes the label.
                        string IdInHeader = BlockIDInSource;
                        if (!string.IsNullOrEmpty(objAccesser))
                            IdInHeader += K_NAME_DELIMITER + objAccesser;
                        IDInSource = IdInHeader + arraySuffix;

                        // Bus signals form the header name directly from the bus path, for example
                        // "a_P_b_Q_c[0]". Other signals derive it from the header naming rules in
                        // CreateNameInHeader.
                        if (busflag)
                        {
                            NameInHeader = idOnBus + nameOnBus + arraySuffix;
                        }
                        else
                        {
                            NameInHeader = CreateNameInHeader(signalRow,
                                                              blockDataTable,
                                                              sysDefinition,
                                                              nameList);
                        }
                        break;
                        #endregion
                }
                // Label, Index and Source are set on every successful path, including the
                // K_STORAGECLASS_SIMULINKGLOBAL case.
                Label = CommonUtil.ReplaceComma(NameOnModel);
                Index = index;
                Source = signalRow.Source;
                // Must follow the Source assignment, because the read-only mask is derived from
                // it.
                PropROFlags = GetPropROFlags(Source);

                return true;
            }
            catch (UnsupportedDataTypeException)
            {
                throw;
            }
            catch
            {
                // The row identifier is reported with an empty message, and the method then falls
                // through to return false.
                Error.DetectBadElementError(string.Empty, K_DEFINITIONTYPE_SIGNAL, signalRow.Identifier);
            }

            return false;
        }

        public bool Load(NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.SignalInfoRow signalInfoRow,
                         NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow logicalIOInfoRow,
                         string linkIDInSource,
                         SignalDefinition linkedSignalDefinition,
                         int modelIndex, string nodeName)
        {
            // A missing row or an empty identifier returns false without any error report.
            if (signalInfoRow == null)
                return false;

            if (string.IsNullOrEmpty(signalInfoRow.Identifier))
                return false;

            try
            {
                // I/O signals are always links; the link id names the referenced element.
                LinkType = LinkType.IOSigRef;
                LinkIDInSource = linkIDInSource;

                // Element offset into a linked array. It defaults to 0 and is taken only from a
                // row whose ElementIndex is 0 or more.
                int linkedObjectIndex = 0;
                if ((logicalIOInfoRow != null) && (logicalIOInfoRow.ElementIndex > -1))
                    linkedObjectIndex = logicalIOInfoRow.ElementIndex;

                // The index comes from the linked definition. A scalar shares its Index; for an
                // array, Index 40 with ArraySize 4 and element 2 gives 42, while element 4 gives
                // -1. Without a linked definition the type falls back to Double and Index to -1.
                if (linkedSignalDefinition != null)
                {
                    ModelDataType = linkedSignalDefinition.ModelDataType;
                    FixedPointIDInSource = linkedSignalDefinition.FixedPointIDInSource;

                    int linkedArraySize = linkedSignalDefinition.ArraySize;
                    if (linkedArraySize == 1)
                    {
                        Index = linkedSignalDefinition.Index;
                    }
                    else
                    {
                        if (linkedObjectIndex >= linkedArraySize)
                            Index = -1; // Not Found
                        else
                            Index = linkedSignalDefinition.Index + linkedObjectIndex;
                    }
                }
                else
                {
                    ModelDataType = ModelDataType.Double; // Not Found
                    FixedPointIDInSource = string.Empty;
                    Index = -1; // Not Found
                }

                // A node name is appended after "@": identifier "sig" with node "N1" gives
                // "sig@N1", and IDInSource becomes the I/O subsystem id + "." + "sig@N1".
                string IdInSource = signalInfoRow.Identifier;
                if (!string.IsNullOrEmpty(nodeName))
                    IdInSource += "@" + nodeName;

                string subsystemidinsource = CommonUtil.GetIOSubsystemID(modelIndex);

                ModelIndex = modelIndex;
                IDInSource = subsystemidinsource + K_ID_DELIMITER + IdInSource;
                NameOnModel = IdInSource;
                Label = CommonUtil.ReplaceComma(IdInSource);
                SubsystemIDInSource = subsystemidinsource;
                PortIndex = 0;
                NameInHeader = IdInSource;
                BlockName = string.Empty;
                BlockType = string.Empty;
                BlockIDInSource = string.Empty;
                SignalLabel = string.Empty;

                // I/O signals are always loaded as single-element scalars.
                IsArray = false;
                RowSize = 1;
                ColumnSize = 1;
                ArrayIndex = 1;

                Unit = signalInfoRow.Unit;

                // A fixed Source, so name, label and unit become read-only for Apply.
                Source = K_SOURCE_IOSIGINFO;
                PropROFlags = GetPropROFlags(Source);

                return true;
            }
            catch (UnsupportedDataTypeException)
            {
                throw;
            }
            catch (Exception err)
            {
                // Unlike the model-row Load, the exception message is passed along with the
                // identifier.
                Error.DetectBadElementError(err.Message, K_DEFINITIONTYPE_SIGNAL, signalInfoRow.Identifier);
            }

            return false;
        }


        // ArrayInfo構築・配置
        public void LoadArrayInfo(SignalDefinition signalDefinition, int arrayIndex, int index)
        {
            // Copies every property of the template definition, usually the first element of an
            // array, and then rebuilds the element-specific ids and names for arrayIndex, with
            // index as the new Index.
            try
            {
                // signalDefinitionを配列の配置番号に合わせたプロパティを持つインスタンスに変換する
                ModelIndex = signalDefinition.ModelIndex;
                Index = index;
                // IdInSource
                // NameOnModel
                SubsystemIDInSource = signalDefinition.SubsystemIDInSource;
                BlockIDInSource = signalDefinition.BlockIDInSource;
                // NameInHeader
                PortIndex = signalDefinition.PortIndex;
                BlockName = signalDefinition.BlockName;
                BlockType = signalDefinition.BlockType;
                FixedPointIDInSource = signalDefinition.FixedPointIDInSource;
                SignalLabel = signalDefinition.SignalLabel;
                Enabled = signalDefinition.Enabled;
                Enabled2D = signalDefinition.Enabled2D;
                Unit = signalDefinition.Unit;
                DataType = signalDefinition.DataType;
                ModelDataType = signalDefinition.ModelDataType;
                SelectString = signalDefinition.SelectString;
                NumDigitsAfterDecimal = signalDefinition.NumDigitsAfterDecimal;
                UpperLimit = signalDefinition.UpperLimit;
                LowerLimit = signalDefinition.LowerLimit;
                LinkType = signalDefinition.LinkType;
                LinkIDInSource = signalDefinition.LinkIDInSource;
                Source = signalDefinition.Source;
                PropROFlags = signalDefinition.PropROFlags;

                // Computed from the template's own dimensions and ArrayIndex before this
                // instance's ArrayIndex changes. It is needed to strip the template's suffix from
                // Name and Label below.
                string originalArraySuffix = CommonUtil.GetArraySuffix(signalDefinition.RowSize, signalDefinition.ColumnSize, signalDefinition.ArrayIndex);

                IsArray = signalDefinition.IsArray;
                RowSize = signalDefinition.RowSize;
                ColumnSize = signalDefinition.ColumnSize;
                ArrayIndex = arrayIndex;


                string arraySuffix = CommonUtil.GetArraySuffix(RowSize, ColumnSize, ArrayIndex);
                // IDInSource and NameInHeader are cut at "[" by ExtractString and trimmed, and
                // NameOnModel goes through GetArrayTitle; each then receives the suffix for the
                // new ArrayIndex.
                IDInSource = CommonUtil.ExtractString(signalDefinition.IDInSource, "[", 1).Trim() + arraySuffix;
                NameOnModel = CommonUtil.GetArrayTitle(signalDefinition.NameOnModel) + arraySuffix;

                NameInHeader = CommonUtil.ExtractString(signalDefinition.NameInHeader, "[", 1).Trim() + arraySuffix;

                // The template's suffix is removed only when the name ends with it; otherwise the
                // new suffix is appended to the full text. An empty name leaves TempName
                // unchanged.
                string strName = signalDefinition.Name;
                if (!string.IsNullOrEmpty(strName))
                {
                    if (strName.EndsWith(originalArraySuffix))
                        strName = strName.Remove(strName.Length - originalArraySuffix.Length);

                    TempName = strName + arraySuffix;
                }

                // The same suffix swap applies to Label; an empty template label leaves this Label
                // as it was.
                string strLabel = signalDefinition.Label;
                if (!string.IsNullOrEmpty(strLabel))
                {
                    if (strLabel.EndsWith(originalArraySuffix))
                        strLabel = strLabel.Remove(strLabel.Length - originalArraySuffix.Length);

                    Label = strLabel + arraySuffix;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the SignalInfo line and the optional lines after it. Returns false for array
        /// elements other than the first, so callers can tell the head of an array from its other
        /// elements.
        /// </summary>
        public override bool Load(BEBFile file)
        {
            // Fields 1 to 18 are always read. The fields from index 19 onward are read only when
            // the line is long enough, with defaults otherwise, so shorter records still load.
            string[] str = ReadLine(file, K_FILEID_SIGNALINFO, 18);
            IDInSource = str[1];
            SubsystemIDInSource = str[2];
            BlockIDInSource = str[3];
            NameInHeader = str[4];
            Index = Convert.ToInt32(str[5]);
            ColumnSize = Convert.ToInt32(str[6]);
            RowSize = Convert.ToInt32(str[7]);
            // An empty port field leaves PortIndex unchanged, which is -1 for a new instance.
            if (!string.IsNullOrEmpty(str[8]))
                PortIndex = Convert.ToInt32(str[8]);
            // Held back until the end, where it is combined with the SaveInMdlFile flag.
            bool XCPEnabled = (Convert.ToInt32(str[9]) == 1);
            Enabled2D = (Convert.ToInt32(str[10]) == 1);
            Name = str[11];
            Label = str[12];
            Unit = str[13];
            DataType = (DataType)(Enum.ToObject(typeof(DataType), Convert.ToInt32(str[14])));
            SelectString = str[15];
            NumDigitsAfterDecimal = (SignalDigit)(Enum.ToObject(typeof(SignalDigit), Convert.ToInt32(str[16])));
            UpperLimit = Convert.ToDouble(str[17]);
            LowerLimit = Convert.ToDouble(str[18]);
            // Without array fields the record loads as a scalar with ArrayIndex -1; the return
            // value then treats it as a scalar.
            if (str.Length > 20)
            {
                IsArray = (Convert.ToInt32(str[19]) == 1);
                ArrayIndex = Convert.ToInt32(str[20]);
            }
            else
            {
                IsArray = false;
                ArrayIndex = -1;
            }
            // Each later field has its own length check: ModelDataType defaults to Double,
            // FixedPointIDInSource to empty, and the link pair to None with an empty id.
            if (str.Length > 21)
            {
                this.ModelDataType = (ModelDataType)(Enum.ToObject(typeof(ModelDataType), Convert.ToInt32(str[21])));
            }
            else
            {
                this.ModelDataType = ModelDataType.Double;
            }
            if (str.Length > 22)
            {
                FixedPointIDInSource = str[22];
            }
            else
            {
                FixedPointIDInSource = string.Empty;
            }
            if (str.Length > 24)
            {
                this.LinkType = (LinkType)(Enum.ToObject(typeof(LinkType), Convert.ToInt32(str[23])));
                LinkIDInSource = str[24];
            }
            else
            {
                this.LinkType = LinkType.None;
                LinkIDInSource = string.Empty;
            }
            // Without a Source field, only IOSigRef links get "iosiginfo"; any other record keeps
            // its previous Source.
            if (str.Length > 25)
            {
                Source = str[25];
            }
            else
            {
                if (this.LinkType == LinkType.IOSigRef)
                    Source = K_SOURCE_IOSIGINFO;
            }

            PropROFlags = GetPropROFlags(Source);

            // The model index is not stored in the record; it is recovered from IDInSource.
            ModelIndex = CommonUtil.GetModelIndex(IDInSource);

            // NameOnModel starts as NameInHeader. When the block id resolves to a block, it
            // becomes the block name plus the text of IDInSource after the block id: with block id
            // "B1", IDInSource "B1_out[0]" and block name "Gain", it becomes "Gain_out[0]".
            NameOnModel = NameInHeader;
            BlockName = string.Empty;
            BlockType = string.Empty;
            if (!string.IsNullOrEmpty(BlockIDInSource))
            {
                BlockDefinition blockDefinition = BlkDM.ItemOf(BlockIDInSource);
                if (blockDefinition != null)
                {
                    string postfix = IDInSource.Remove(0, BlockIDInSource.Length);
                    NameOnModel = blockDefinition.BlockName + postfix;
                    BlockName = blockDefinition.BlockName;
                    BlockType = blockDefinition.BlockType;
                }
            }

            // TempName starts equal to the loaded name, so an Apply that finds no match can
            // restore from it.
            TempName = Name;

            // Defaults to true, so a record followed directly by "End" keeps Enabled equal to the
            // SignalInfo flag.
            bool flag1 = true;
            string str1 = string.Empty;
            // The next line must be "End" or a SaveInMdlFile line; a missing line or any other
            // identifier throws InvalidFileException.
            if (!file.ReadLine(ref str1))
                throw new InvalidFileException(
                    string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath),
                    file.FilePath);
            if (str1 != "End")
            {
                str = CommonUtil.SplitCommaLine(str1);
                if (str[0] != K_FILEID_SAVEINMDLFILE)
                    throw new InvalidFileException(
                        string.Format(Properties.Resources.Exception_UnknownIdentifier, str[0]),
                        file.FilePath);
                flag1 = Convert.ToBoolean(str[1]);
                if (!file.ReadLine(ref str1))
                    throw new InvalidFileException(
                        string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath),
                        file.FilePath);
                // After SaveInMdlFile, either "End" follows (consumed here) or a SigLabel line,
                // whose closing line is consumed by ReadEndLine.
                if (str1 != "End")
                {
                    str = CommonUtil.SplitCommaLine(str1);
                    if (str[0] != K_FILEID_SIGNALLABEL)
                        throw new InvalidFileException(
                            string.Format(Properties.Resources.Exception_UnknownIdentifier, str[0]),
                            file.FilePath);

                    SignalLabel = str[1];

                    // For arrays the label goes before the suffix: ExtractArrayName splits
                    // NameOnModel, so "Gain_out[2]" with label "spd" would give "Gain_out_spd[2]".
                    // Scalars simply append "_spd".
                    if (!string.IsNullOrEmpty(_SignalLabel))
                    {
                        if (ArraySize > 1)
                        {
                            string nameFormat = string.Empty;
                            string arraySuffix = string.Empty;
                            CommonUtil.ExtractArrayName(NameOnModel, out nameFormat, out arraySuffix);
                            NameOnModel = nameFormat + K_NAME_DELIMITER + _SignalLabel + arraySuffix;
                        }
                        else
                            NameOnModel += K_NAME_DELIMITER + _SignalLabel;
                    }

                    ReadEndLine(file);
                }
            }
            // Enabled is true only when both the SignalInfo flag is 1 and SaveInMdlFile is true.
            Enabled = flag1 & XCPEnabled;

            // True for scalars and for element 1 of an array.
            return (!IsArray || (ArrayIndex == 1));
        }

        public override void Save(BEBFile file)
        {
            // A null file writes nothing.
            if (file == null)
                return;

            try
            {
                // The field order must match the indexes read in Load(BEBFile): 1 to 3 are the
                // ids, 9 and 10 the enabled flags, 19 and 20 the array info, and 25 the Source.
                // All 25 fields are written, so every length check there passes.
                StringBuilder str = new StringBuilder(K_FILEID_SIGNALINFO);
                AppendValue(str, IDInSource);
                AppendValue(str, SubsystemIDInSource);
                AppendValue(str, BlockIDInSource);
                AppendValue(str, NameInHeader);
                AppendValue(str, Index as object);
                AppendValue(str, ColumnSize as object);
                AppendValue(str, RowSize as object);
                // Written as-is, so an unset port is saved as -1.
                AppendValue(str, _PortIndex as object);
                if (Enabled)
                    AppendValue(str, 1 as object);
                else
                    AppendValue(str, 0 as object);
                if (_Enabled2D)
                    AppendValue(str, 1 as object);
                else
                    AppendValue(str, 0 as object);
                AppendValue(str, Name);
                AppendValue(str, Label);
                AppendValue(str, Unit);
                AppendValue(str, Convert.ToInt32(this.DataType) as object);
                AppendValue(str, SelectString);
                AppendValue(str, Convert.ToInt32(NumDigitsAfterDecimal) as object);
                AppendValue(str, UpperLimit as object);
                AppendValue(str, LowerLimit as object);
                if (IsArray)
                    AppendValue(str, 1 as object);
                else
                    AppendValue(str, 0 as object);
                AppendValue(str, ArrayIndex as object);
                AppendValue(str, Convert.ToInt32(this.ModelDataType) as object);
                AppendValue(str, FixedPointIDInSource);
                AppendValue(str, Convert.ToInt32(this.LinkType) as object);
                AppendValue(str, LinkIDInSource);
                AppendValue(str, Source);
                file.WriteLine(str.ToString());

                // The SaveInMdlFile and SigLabel lines are written only for IsMdr files; for other
                // files the record is the single SignalInfo line.
                if (!file.IsMdr)
                    return;

                str.Clear();
                AppendValue(str, K_FILEID_SAVEINMDLFILE);
                AppendValue(str, Enabled as object);
                file.WriteLine(str.ToString());
                str.Clear();

                AppendValue(str, K_FILEID_SIGNALLABEL);
                // The label is written inside double quotes.
                AppendValue(str, "\"" + _SignalLabel + "\"");
                file.WriteLine(str.ToString());
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region メソッド - 情報取得・コピー・適用

        public override void CopyFrom(Definition definition)
        {
            // A null argument, a definition of another type, or this same instance is ignored
            // entirely, including the base copy.
            if (definition == null)
                return;

            // 自身を指定された場合
            SignalDefinition sd = definition as SignalDefinition;
            // Copying from itself or from a definition that is not a SignalDefinition is skipped.
            if (sd == null || sd == this)
                return; // コピーしない

            // The base copy runs first, then the three fields declared here; each goes through its
            // setter and marks IsDirty only on a change.
            base.CopyFrom(definition);

            PortIndex = sd.PortIndex;
            SignalLabel = sd.SignalLabel;
            Enabled2D = sd.Enabled2D;
        }

        /// <summary>
        /// Looks up this definition's key, built by GetKey for the dictionary's sourceType. On a
        /// non-null match it copies IsArray and ArrayIndex into the ref arguments and returns true.
        /// Otherwise the ref values stay untouched and the result is false.
        /// </summary>
        public bool GetArrayInfo(Dictionary<string,SignalDefinition> dictionary, // 比較対象辞書
                                 SourceType sourceType, // 比較対象辞書のSourceType
                                 ref bool isArray,
                                 ref int arrayIndex)
        {
            if (dictionary != null)
            {
                // ヘッダファイルのMATLAB互換配列対応拡張仕様にてキーを取得
                string key = GetKey(sourceType);
                if (dictionary.ContainsKey(key))
                {
                    SignalDefinition signalDefinition = dictionary[key];
                    if (signalDefinition != null)
                    {
                        isArray = signalDefinition.IsArray;
                        arrayIndex = signalDefinition.ArrayIndex;
                        return true;
                    }
                }
            }

            return false;
        }

        public void Apply(Dictionary<string, SignalDefinition> dictionary, SourceType sourceType, bool adoptSpecifiedValue)
        {
            // 信号名・信号ラベルの反映
            TempName = Name; // 現在の名前をTempNameに格納 
            // The current name is saved to TempName and Name is cleared before the lookup, so a
            // definition with no match ends with an empty Name and its previous name in TempName.
            SetNameEmpty();

            // ヘッダファイルのMATLAB互換配列対応拡張仕様にてキーを取得
            string key = GetKey(sourceType);

            // No matching key means nothing further is applied.
            if (!dictionary.ContainsKey(key))
                return;

            SignalDefinition signalDefinition = dictionary[key];

            Apply(signalDefinition, adoptSpecifiedValue);
        }

        /// <summary>
        /// Copies from the given definition only the groups whose read-only bit is clear, then
        /// marks both definitions IsAlreadyCopied. With the iosiginfo mask, for example, name,
        /// label and unit are kept and the remaining groups are copied.
        /// </summary>
        public void Apply(SignalDefinition signalDefinition, bool adoptSpecifiedValue)
        {
            if (signalDefinition == null)
                return;

            // The matched name goes to TempName, not to Name.
            if (!IsNameReadOnly)
                TempName = signalDefinition.Name;

            if (!IsLabelReadOnly)
                Label = signalDefinition.Label;

            // When adoptSpecifiedValue is true, this definition keeps its own Enabled and
            // Enabled2D even when they are not locked.
            if (!adoptSpecifiedValue)
            {
                if (!IsEnabledReadOnly)
                    Enabled = signalDefinition.Enabled;

                if (!IsEnabled2DReadOnly)
                    Enabled2D = signalDefinition.Enabled2D;
            }

            if (!IsUnitReadOnly)
                Unit = signalDefinition.Unit;

            if (!IsDataTypeReadOnly)
            {
                DataType = signalDefinition.DataType;
                SelectString = signalDefinition.SelectString;
            }

            if (!IsNumDigitsAfterDecimalReadOnly)
                NumDigitsAfterDecimal = signalDefinition.NumDigitsAfterDecimal;

            if (!IsLimitReadOnly)
            {
                UpperLimit = signalDefinition.UpperLimit;
                LowerLimit = signalDefinition.LowerLimit;
            }

            // Only the IsArray flag is copied; RowSize, ColumnSize and ArrayIndex stay as they
            // are.
            if (!IsArrayInfoReadOnly)
                IsArray = signalDefinition.IsArray;

            // The source is flagged as well, so the caller can tell which dictionary entries have
            // been consumed.
            IsAlreadyCopied = true;
            signalDefinition.IsAlreadyCopied = true;
        }
        #endregion
        #region メソッド - ヘッダ信号名生成関連
        /// <summary>
        /// ヘッダファイルに記載の信号名をIDに含む信号の登録に使用
        /// </summary>
        protected string CreateNameInHeader(ModelDataSet.SignalRow signalRow,
                                            ModelDataSet.BlockDataTable blockDataTable,
                                            SystemDefinition systemDefinition,
                                            Dictionary<string, string> nameList)
        {
            // Derives the header name for a non-bus block signal. It picks how to build the id
            // from the RTW file version and the subsystem type, adds it through AddIDInSource,
            // strips the subsystem prefix and then calls GetArrayNameIndex0.
            int modelIndex = systemDefinition.ModelIndex;

            Version rtwFileVersion = systemDefinition.RTWFileVersion;
            int subsystemType = SubDM.GetSubsystemType(modelIndex);
            Version border50 = CommonUtil.GetRTWFileVersion(K_RTWFILEVER_5_0);
            HeaderDefinitionText headerDefinitionText = new HeaderDefinitionText(signalRow, blockDataTable, rtwFileVersion);
            string idInSource = string.Empty;

            // Version 5.0 or lower with type 0, or below 5.0 with a positive type, takes the
            // header variable name directly. Any version of 5.0 or above uses the composed id.
            // Below 5.0 with a negative type, the else branch returns empty.
            if (((rtwFileVersion < border50) && (subsystemType > 0)) // 対象versionが5.0より前でサブシステムである場合
                || ((rtwFileVersion <= border50) && (subsystemType == 0))) // 対象versionが5.0と等しくかつルートシステムである場合
            {
                idInSource = GetIDInSource(modelIndex, headerDefinitionText);
            }
            else if ((rtwFileVersion >= border50) || (subsystemType == 0)) // 対象versionが5.0より後またはルートシステムである場合
            {
                // An empty composed id, for example when the header text has no "<...>" subsystem,
                // yields an empty header name.
                idInSource = GetIDInSource(modelIndex, headerDefinitionText, rtwFileVersion);

                if (string.IsNullOrEmpty(idInSource))
                    return string.Empty;
            }
            else
            {
                return string.Empty;
            }

            // The id is passed through AddIDInSource together with nameList before the prefix is
            // stripped.
            idInSource = AddIDInSource(idInSource, nameList);

            string subSystemID = string.Empty;
            string currentName = string.Empty;
            // Type 0: below 6.0 the whole id is kept. From 6.0 the root subsystem id plus one
            // delimiter character is cut off and the rest is scoped to the model again. An id
            // shorter than that prefix makes Substring throw, which the model-row Load reports as
            // a bad element.
            if (subsystemType == 0)
            {
                subSystemID = CommonUtil.GetSubsystemIDInSource(modelIndex, K_SUBSYSTEMID_ROOT);

                if (rtwFileVersion < CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                {
                    currentName = idInSource;
                }
                else
                {
                    //※"root"対応
                    int startIndex = subSystemID.Length + K_ID_DELIMITER.Length;
                    int length = idInSource.Length - subSystemID.Length - K_ID_DELIMITER.Length;
                    string tmpName = idInSource.Substring(startIndex, length);
                    currentName = CommonUtil.GetSubsystemIDInSource(modelIndex, tmpName);
                }
            }
            else
            {
                // Other types take the first "_" segment as the subsystem id. If the id contains
                // no "_" at all, the method returns empty.
                subSystemID = CommonUtil.ExtractString(idInSource, K_NAME_DELIMITER, 1);
                if (subSystemID == idInSource)
                    return string.Empty;

                // Skips the subsystem id plus one delimiter character; for example, "ctl_gain_o1"
                // leaves "gain_o1".
                int startIndex = subSystemID.Length + K_ID_DELIMITER.Length;
                int length = idInSource.Length - subSystemID.Length - K_ID_DELIMITER.Length;

                currentName = idInSource.Substring(startIndex, length);
            }

            // The result goes through GetArrayNameIndex0 before it is returned.
            return GetArrayNameIndex0(currentName);
        }

        /// <summary>
        /// Id built from the header variable name as written, scoped to the model.
        /// </summary>
        protected string GetIDInSource(int modelIndex, HeaderDefinitionText headerDefinitionText)
        {
            return CommonUtil.GetSubsystemIDInSource(modelIndex, headerDefinitionText.VariableName);
        }

        /// <summary>
        /// Composes "&lt;subsystem&gt;_&lt;signal&gt;" followed by the additional text. Text
        /// starting with "[" is appended directly, any other text after "_". A missing subsystem
        /// name or any exception returns empty.
        /// </summary>
        protected string GetIDInSource(int modelIndex, HeaderDefinitionText headerDefinitionText, Version rTWFileVersion)
        {
            try
            {
                string subsystemName = GetSubsystemName(headerDefinitionText);
                if (string.IsNullOrEmpty(subsystemName))
                    return string.Empty;
                string signalName = GetSignalName(headerDefinitionText);
                string additionalText = GetAdditionalText(headerDefinitionText, ref signalName, rTWFileVersion, subsystemName);

                // Only for version 5.1, a signal name that repeats the subsystem is shortened:
                // subsystem "ctl" with signal "ctl_gain" leaves "gain".
                if (rTWFileVersion == CommonUtil.GetRTWFileVersion(K_RTWFILEVER_5_1))
                {
                    string removeText = subsystemName + K_NAME_DELIMITER;
                    if (signalName.StartsWith(removeText))
                        signalName = signalName.Substring(removeText.Length);
                }

                string idInSource = subsystemName + K_NAME_DELIMITER + signalName;
                if (additionalText.StartsWith("["))
                {
                    idInSource += additionalText;
                }
                else if (!string.IsNullOrEmpty(additionalText))
                {
                    idInSource += K_NAME_DELIMITER + additionalText;
                }

                return CommonUtil.GetSubsystemIDInSource(modelIndex, idInSource);
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Accepts only a subsystem id wrapped in angle brackets and returns the inner text in
        /// lower case, so "&lt;Ctl&gt;" gives "ctl". Any other form, a null argument or an
        /// exception gives empty.
        /// </summary>
        protected string GetSubsystemName(HeaderDefinitionText headerDefinitionText)
        {
            try
            {
                // 引数チェック
                if (headerDefinitionText == null)
                {
                    return string.Empty;
                }

                // 処理実行
                string SubsystemID = headerDefinitionText.SubsystemID;
                // Only the first and last characters are removed; the rest is lower-cased.
                if (SubsystemID.StartsWith("<") && SubsystemID.EndsWith(">"))
                {                  
                    return SubsystemID.Substring(1, SubsystemID.Length - 2).ToLower();
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Trims the block name from the header text and converts it with
        /// CommonUtil.GetMATLABStyleName; a null argument or an exception gives empty.
        /// </summary>
        protected string GetSignalName(HeaderDefinitionText headerDefinitionText)
        {
            try
            {
                // 引数チェック
                if (headerDefinitionText == null)
                {
                    return string.Empty;
                }

                // 処理実行
                return CommonUtil.GetMATLABStyleName(headerDefinitionText.BlockName.Trim());
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the part of the header variable name that follows the signal name, and may
        /// rewrite signalName through the ref argument. The start of that part is tracked in idx0.
        /// Any exception, such as a text shorter than an index read below, returns empty.
        /// </summary>
        protected string GetAdditionalText(HeaderDefinitionText headerDefinitionText, ref string signalName, Version rTWFileVersion, string subsystemName)
        {
            try
            {
                // 引数チェック
                if (headerDefinitionText == null)
                {
                    return string.Empty;
                }

                // 処理実行
                string text = headerDefinitionText.VariableName; // VariableNameからキャメルケースも取得できる


                // Only the part of the variable name that ExtractString gives for a space
                // separator is examined.
                text = CommonUtil.ExtractString(text, " ", 1); // ' ' で区切る

                // From version 6.5 a leading "<subsystem>_" is dropped from the text.
                if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_5))
                {
                    if (text.StartsWith(subsystemName + K_NAME_DELIMITER))
                    {
                        text = text.Substring(subsystemName.Length + 1);
                    }
                }

                int idx0 = -1;

                // With no signal name, the header's VariableTitle becomes the signal name, and the
                // text after that many characters becomes the additional text.
                if (string.IsNullOrEmpty(signalName))
                {
                    signalName = headerDefinitionText.VariableTitle;
                    idx0 = 0;
                }
                else
                {
                    // 配列信号の場合は、値へ配列情報を付加しているため、これを除く
                    // '['を含む場合は配列信号のため、配列情報を除去する
                    string arrayTitle = CommonUtil.GetArrayTitle(text);

                    // 配列情報を保持する
                    string arraySuffix = CommonUtil.GetArraySuffix(text);

                    // From 6.0, a signal name containing "_" has its parts located in order in the
                    // text, and "_" is inserted where the text joins them. For example, signal
                    // "a_b" with text "ab_x" gives "a_b_x". If the first part is not at the very
                    // start, the loop stops at once and the text keeps its array title.
                    if ((rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0)) && signalName.Contains(K_NAME_DELIMITER))
                    {
                        string formatedText = string.Empty;
                        string tmpString = string.Empty;
                        string currentText = arrayTitle;
                        bool top = true;

                        // currentText shrinks to the text after each matched part. A part that is
                        // not found is skipped, and the loop ends once nothing remains.
                        foreach (var st in signalName.Split(new char[] { '_' }))
                        {
                            int idx = currentText.IndexOf(st);
                            // The first part must match at position 0; later parts may match
                            // anywhere after the previous one.
                            if (top && (idx != 0)) // 先頭はKeyと同じでなければならない
                                break;
                            else
                                top = false; // 2回め以降はkeyの後ろに合致していればOKとする

                            if (idx > -1)
                            {
                                tmpString = currentText.Substring(0, (st.Length + idx));
                                currentText = currentText.Substring(st.Length + idx);

                                if (string.IsNullOrEmpty(formatedText) || tmpString.StartsWith(K_NAME_DELIMITER))
                                {
                                    formatedText += tmpString;
                                }
                                else
                                {
                                    formatedText += K_NAME_DELIMITER + tmpString;
                                }
                            }

                            if (string.IsNullOrEmpty(currentText))
                                break;
                        }

                        // The remainder is appended, with "_" added when it does not already start
                        // with one.
                        if (string.IsNullOrEmpty(formatedText) || currentText.StartsWith(K_NAME_DELIMITER))
                        {
                            formatedText += currentText;
                        }
                        else if (!string.IsNullOrEmpty(currentText))
                        {
                            formatedText += K_NAME_DELIMITER + currentText;
                        }

                        text = formatedText + arraySuffix;
                    }

                    // Searched in the text without its array part; -1 means the signal name does
                    // not appear and the recovery steps below run.
                    idx0 = CommonUtil.GetArrayTitle(text).IndexOf(signalName);
                    if (idx0 < 0)
                    {
                        if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                        {
                            // From 6.0, a signal name that starts with an ASCII digit ('0' to '9')
                            // has its leading digits restored in front of the text. No digits are
                            // taken when the text already starts with the same character.
                            int asciicode = signalName[0];
                            if ((0x30 <= asciicode) && (asciicode <= 0x39))
                            {
                                string numText = string.Empty;
                                if (asciicode != text[0])
                                {
                                    numText = CommonUtil.GetNumericTextLeft(signalName);
                                }

                                // The text is shaped before the digits go in: a leading "_" is
                                // kept; a "_" in second place drops the first character; a text
                                // starting with "u" takes only the first two digits of a longer
                                // run in place of the "u".
                                if (text.StartsWith(K_NAME_DELIMITER))
                                {
                                    text = numText + text;
                                }
                                else if (text[1] == '_')
                                {
                                    text = numText + text.Substring(1);
                                }
                                else if (numText.Length > 2)
                                {
                                    if (text.StartsWith("u"))
                                    {
                                        text = numText.Substring(0, 2) + text.Substring(1);
                                    }
                                    else
                                    {
                                        text = numText + text;
                                    }
                                }
                                else
                                {
                                    text = numText + text;
                                }
                            }

                        }

                        // Compares text and signal name character by character. A mismatch at
                        // position 0, or at any character other than "_", makes the whole text the
                        // signal name and returns empty. A mismatch at "_" cuts the signal name
                        // there: text "gain_o1" against "gainx" gives signal "gain" and idx0 0.
                        for (int i = 0; i < text.Length; i++)
                        {
                            char sigChar = (i < signalName.Length) ? signalName[i] : '\0';

                            if (text[i] != sigChar)
                            {
                                if (i == 0)
                                {
                                    signalName = text;
                                    return string.Empty;
                                }
                                else if (text[i] == Convert.ToChar(K_NAME_DELIMITER))
                                {
                                    signalName = text.Substring(0, i);
                                    idx0 = 0;
                                    break;
                                }
                                else
                                {
                                    signalName = text;
                                    return string.Empty;
                                }
                            }
                        }
                    }
                }

                // idx0 moves past the signal name, so the additional text is everything after it;
                // for "gain_o1" and "gain" that is "_o1".
                idx0 = idx0 + signalName.Length;

                // Empty when the signal name reaches the end of the text.
                string additionalText = (text.Length > idx0) ? text.Substring(idx0) : string.Empty;

                if (!string.IsNullOrEmpty(additionalText))
                {
                    // Doubled delimiters are collapsed before validation.
                    additionalText = additionalText.Replace(K_NAME_DELIMITER + K_NAME_DELIMITER, K_NAME_DELIMITER);
                    additionalText = ValidateAdditionalText(additionalText, rTWFileVersion);
                }

                return additionalText;
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Drops everything up to and including the first "_" (with no "_", the whole text is
        /// kept), then keeps only output-port style parts and re-appends any array suffix. Any
        /// exception returns empty.
        /// </summary>
        protected string ValidateAdditionalText(string text, Version rTWFileVersion)
        {
            try
            {
                // Continuing the example, "_o1" becomes "o1".
                int idx0 = text.IndexOf(K_NAME_DELIMITER);
                string additinalText = text.Substring(idx0 + 1);
                string arraySuffix = string.Empty;

                // Below 6.0 only the last "_" segment survives, and only in the form "o" followed
                // by a numeric part such as "o1". Anything else becomes empty, though the array
                // suffix is still appended.
                if (rTWFileVersion < CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                {
                    idx0 = additinalText.LastIndexOf(K_NAME_DELIMITER);
                    if (idx0 > -1)
                    {
                        additinalText = additinalText.Substring(idx0 + 1);
                    }

                    //  配列情報
                    CommonUtil.ExtractArrayName(additinalText, out additinalText, out arraySuffix);

                    if (additinalText.StartsWith("o"))
                    {
                        if (!CommonUtil.IsNumeric(additinalText.Substring(1)))
                        {
                            additinalText = string.Empty;
                        }
                    }
                    else
                    {
                        additinalText = string.Empty;
                    }
                }
                else
                {
                    //  配列情報
                    CommonUtil.ExtractArrayName(additinalText, out additinalText, out arraySuffix);

                    // From 6.0 each "_" segment is checked on its own and rejected segments leave
                    // empty slots. For example, "o2_abc_X" becomes "o2__X", because "abc" starts
                    // with a lower-case letter.
                    string[] OutputPortText = additinalText.Split(new char[] { '_' });
                    if (OutputPortText.Length > 1)
                    {
                        additinalText = string.Empty;
                        // Each segment is checked and appended after "_"; the leading "_" is
                        // removed below.
                        for (int i = 0; i < OutputPortText.Length; i++)
                        {
                            additinalText += K_NAME_DELIMITER + ValidateOutputPortText(OutputPortText[i]);
                        }

                        if (additinalText.StartsWith(K_NAME_DELIMITER))
                        {
                            additinalText = additinalText.Substring(1);
                        }
                    }
                    else if (!string.IsNullOrEmpty(additinalText))
                    {
                        additinalText = ValidateOutputPortText(additinalText);
                    }
                }

                return additinalText + arraySuffix;
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Keeps "o" followed by a numeric part, returns empty for an "o" with no numeric part or
        /// for any other text starting with a lower-case ASCII letter, and keeps text starting with
        /// anything else, such as an upper-case letter, digit or "[".
        /// </summary>
        protected string ValidateOutputPortText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            try
            {
                int code = text[0];

                // 0x006f is 'o'; for "o3" the rest "3" is checked with IsNumeric, and text that
                // fails falls through to the empty result.
                if (code == 0x006f)
                {
                    if (CommonUtil.IsNumeric(text.Substring(1)))
                    {
                        return text;
                    }
                }
                else if ((0x0061 <= code) && (code <= 0x007a))
                {
                    return string.Empty;
                }
                else
                {
                    return text;
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Cuts the subsystem id plus one delimiter character from the front of the id and scopes
        /// the rest to the model. For example, subsystem "S" and id "S.sig" leave "sig".
        /// </summary>
        protected static string GetNameInHeader(int modelIndex, string iDInSource, string subsystemIDInSource)
        {
            int startIndex = subsystemIDInSource.Length + K_ID_DELIMITER.Length;
            int length = iDInSource.Length - subsystemIDInSource.Length - K_ID_DELIMITER.Length;
            string tmpName = iDInSource.Substring(startIndex, length);
            return CommonUtil.GetSubsystemIDInSource(modelIndex, tmpName);
        }
        #endregion

        #region メソッド - プロパティの出力専用データ構築
        /// <summary>
        /// Routes the base class's per-source lookup to the static masks of this class.
        /// </summary>
        protected override BitVector32 GetPropROFlags(string source)
        {
            return GetStaticPropROFlags(source);
        }

        /// <summary>
        /// Source is compared exactly, ordinal and case-sensitive. A null, empty or unknown source
        /// gets a zero mask, so nothing is locked. The returned BitVector32 is a struct, so callers
        /// receive a copy of the static masks.
        /// </summary>
        protected static BitVector32 GetStaticPropROFlags(string source)
        {
            if (source == K_SOURCE_RELAYINFO)
                return PropROFlags_RelayInfo;

            if (source == K_SOURCE_IOSIGINFO)
                return PropROFlags_IOSigInfo;

            return new BitVector32(0);
        }
        #endregion

        #region メソッド - ユーティリティ

        /// <summary>
        /// Builds the dictionary key "&lt;subsystem full path&gt;,&lt;name&gt;" used by
        /// GetArrayInfo and Apply. When the subsystem id is not found, it returns an empty key.
        /// </summary>
        protected string GetKey(SourceType sourceType)
        {
            string key = string.Empty;
            SubsystemDefinition sysDefinition = SubDM.ItemOf(SubsystemIDInSource);
            if (sysDefinition == null)
                return key;

            // Only a definition whose own SourceType is InfoFile, looked up in a HeaderFile
            // dictionary, uses the header path and NameInHeader.
            if (this.SourceType == SourceType.InfoFile)
                if (sourceType == SourceType.HeaderFile)
                {
                    key = sysDefinition.FullPathInHeader + "," + NameInHeader;
                    return key;
                }
            // Every other combination uses the model path and NameOnModel, such as "<model
            // path>,Gain_out[0]".
            key = sysDefinition.FullPathOnModel + "," + NameOnModel;
            return key;
        }
        #endregion

    }
}
