/*
 * Holds one signal definition and moves it between several forms: rows of an I/O signal info
 * table, comma-separated lines of a definition file, per-element copies of an array signal, and
 * entries in a dictionary keyed by subsystem path and signal name. Load(BEBFile) reads a
 * SignalInfo line plus optional SaveInMdlFile and SigLabel lines, and Save writes them back in the
 * same field order. The Source string picks a BitVector32 of read-only bits, which the
 * Is...ReadOnly properties expose and Apply obeys when it copies values from a matching
 * definition. The protected helpers rebuild a source ID from header text by splitting block and
 * variable names on underscores, with rules that change by file version.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// Signal定義情報クラス
    /// </summary>
    internal class SignalDefinition : CommonDefinition, IDisposable
    {
        #region 定数
		/// <summary>
		/// One bit per editable property group; a set bit in PropROFlags makes the matching
		/// Is...ReadOnly property return true and stops Apply from overwriting that group.
		/// </summary>
		private const int ROMASK_NAME = 0x0001;
		private const int ROMASK_LABEL = 0x0002;
		private const int ROMASK_UNIT = 0x0004;
		private const int ROMASK_ENABLED = 0x0008;
		private const int ROMASK_ENABLED2D = 0x0010;
		private const int ROMASK_DATATYPE = 0x0020;
		private const int ROMASK_NUMDIGITSAFTERDECIMAL = 0x0040;
		private const int ROMASK_LIMIT = 0x0080;
		private const int ROMASK_ARRAYINFO = 0x0100;
		/// <summary>
		/// All nine group bits together, 0x01FF, used as the starting point for the relay-info
		/// mask.
		/// </summary>
		private const int ROMASK_ALL = ROMASK_NAME | ROMASK_LABEL | ROMASK_UNIT | ROMASK_ENABLED | ROMASK_ENABLED2D | ROMASK_DATATYPE | ROMASK_NUMDIGITSAFTERDECIMAL | ROMASK_LIMIT | ROMASK_ARRAYINFO;
		/// <summary>
		/// Relay-info signals lock every group except Enabled and the upper/lower limits, so those
		/// are the only values Apply can still change on them.
		/// </summary>
		private static readonly BitVector32 PropROFlags_RelayInfo = new BitVector32(ROMASK_ALL & ~ROMASK_ENABLED & ~ROMASK_LIMIT);
		/// <summary>
		/// Signals loaded from I/O signal info lock only Name, Label and Unit; data type, digits,
		/// limits, enable flags and array info stay editable.
		/// </summary>
		private static readonly BitVector32 PropROFlags_IOSigInfo = new BitVector32(ROMASK_NAME | ROMASK_LABEL | ROMASK_UNIT);

        private const string K_DIMENSIONARRAY_SUFFIX = "[0]";
        private const string K_STORAGECLASS_EXPORTEDGLOBAL = "ExportedGlobal";
        private const string K_STORAGECLASS_SIMULINKGLOBAL = "SimulinkGlobal";
        private const string K_ID_DELIMITER = ".";
        private const string K_NAME_DELIMITER = "_";
        private const string K_BUSOBJ_DELIMITER = "_";

        /// <summary>
        /// Source values; GetStaticPropROFlags matches only the relay-info and I/O-signal-info
        /// strings, so systemcode and any other value get an empty read-only mask.
        /// </summary>
        private const string K_SOURCE_SYSTEMCODE = "systemcode";
        private const string K_SOURCE_IOSIGINFO = "iosiginfo";
		private const string K_SOURCE_RELAYINFO = "relayinfo";

        /// <summary>
        /// Tags found in field 0 of each definition-file line; Load rejects a line whose tag
        /// differs and Save writes the same tags.
        /// </summary>
        private const string K_FILEID_SIGNALINFO = "SignalInfo";
        private const string K_FILEID_SAVEINMDLFILE = "SaveInMdlFile";
        private const string K_FILEID_SIGNALLABEL = "SigLabel";

        /// <summary>
        /// Version strings turned into Version objects by CommonUtil.GetRTWFileVersion and compared
        /// against the file version in the header-name helpers to choose naming rules.
        /// </summary>
        private const string K_RTWFILEVER_5_0 = "5.0";
        private const string K_RTWFILEVER_5_1 = "5.1";
        private const string K_RTWFILEVER_6_0 = "6.0";
        private const string K_RTWFILEVER_6_5 = "6.5";

        private const string K_SUBSYSTEMID_ROOT = "root";
        private const string K_BUSOBJIDX_NOUSE = "-1";

        public const string K_DEFINITIONTYPE_SIGNAL = "Signal";
        public const string K_PROPERTYNAME_ENABLED2D = "Enabled2D";

        #endregion

        #region プライベート メンバー定義
        private SignalDefManager _SignalDefManager;
        /// <summary>
        /// -1 until a load, copy or setter gives it a value; the I/O-signal-info Load always sets
        /// 0.
        /// </summary>
        private int _PortIndex = -1;
        private string _SignalLabel = String.Empty;
        private bool _Enabled2D;
        #endregion

        #region プライベート コンストラクタ
        /// <summary>
        /// Parameterless form passes a null owner to the base and leaves _SignalDefManager null.
        /// </summary>
        private SignalDefinition()
            : base(null)
        {
        }
        #endregion

        #region 後始末
        private bool disposedValue = false;		/// 重複する呼び出しを検出するには

        /// <summary>
        /// The base is disposed first; only an explicit dispose clears the owner reference, and
        /// later calls do nothing new here because disposedValue is already set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // 必要に応じて、管理状態を破棄します (管理対象オブジェクト)。
                    // 管理オブジェクトの参照を解除
                    _SignalDefManager = null;
                }
            }
            disposedValue = true;
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>SignalDefManagerオブジェクトのみ生成可</remarks>
        public SignalDefinition(SignalDefManager owner)
            : base(owner)
        {
            _SignalDefManager = owner;
            // Limits start at zero, and IsDirty is cleared after all initial assignments so a new
            // object starts unmodified whatever the setters above do.
            UpperLimit = 0.0;
            LowerLimit = 0.0;
            IsDirty = false;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 所有者
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public SignalDefManager Owner
        {
            get { return _SignalDefManager; }
        }
        /// <summary>
        /// ポートインデックス
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int PortIndex
        {
            get { return _PortIndex; }
            set
            {
                // Assigning the same value leaves IsDirty alone; only a real change marks the
                // definition modified. The Enabled2D and SignalLabel setters follow the same rule.
                if (_PortIndex != value)
                {
                    _PortIndex = value;
                    this.IsDirty = true;
                }
            }
        }
        /// <summary>
        /// 有効/無効(アニメーション表示)
        /// </summary>
        public Boolean Enabled2D
        {
            get { return _Enabled2D; }
            set
            {
                if (_Enabled2D != value)
                {
                    _Enabled2D = value;
                    this.IsDirty = true;
                }
            }
        }
        /// <summary>
        /// 小数点以下桁数
        /// </summary>
        /// <remarks>SignalDigit列挙型に対応するプロパティ</remarks>
        public new SignalDigit NumDigitsAfterDecimal
        {
            // Hides the base int property with the SignalDigit enum; Enum.ToObject does not check
            // that the stored number is a defined member, so any int read from a file passes
            // through unchanged.
            get { return (SignalDigit)Enum.ToObject(typeof(SignalDigit), base.NumDigitsAfterDecimal); }
            set { base.NumDigitsAfterDecimal = (int)value; }
        }
        /// <summary>
        /// Signalラベル
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string SignalLabel
        {
            get { return _SignalLabel; }
            set
            {
                if (_SignalLabel != value)
                {
                    _SignalLabel = value;
                    this.IsDirty = true;
                }
            }
        }
        /// <summary>
        /// Name(読み取り専用)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Boolean IsNameReadOnly
        {
            // Each read-only property tests one bit of PropROFlags, which Load, LoadArrayInfo and
            // CopyFrom set from Source.
            get { return this.PropROFlags[ROMASK_NAME]; }
        }
        /// <summary>
        /// Label(読み取り専用)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Boolean IsLabelReadOnly
        {
            get { return this.PropROFlags[ROMASK_LABEL]; }
        }
        /// <summary>
        /// 単位(読み取り専用)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Boolean IsUnitReadOnly
        {
            get { return this.PropROFlags[ROMASK_UNIT]; }
        }
        /// <summary>
        /// 有効/無効(読み取り専用)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Boolean IsEnabledReadOnly
        {
            get { return this.PropROFlags[ROMASK_ENABLED]; }
        }
        /// <summary>
        /// 有効/無効(2D同期)(読み取り専用)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Boolean IsEnabled2DReadOnly
        {
            get { return this.PropROFlags[ROMASK_ENABLED2D]; }
        }
        /// <summary>
        /// データ型(読み取り専用)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Boolean IsDataTypeReadOnly
        {
            get { return this.PropROFlags[ROMASK_DATATYPE]; }
        }
        /// <summary>
        /// 小数点以下桁数(読み取り専用)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Boolean IsNumDigitsAfterDecimalReadOnly
        {
            get { return this.PropROFlags[ROMASK_NUMDIGITSAFTERDECIMAL]; }
        }
        /// <summary>
        /// 上限下限(読み取り専用)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Boolean IsLimitReadOnly
        {
            get { return this.PropROFlags[ROMASK_LIMIT]; }
        }
        /// <summary>
        /// 配列情報(読み取り専用)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Boolean IsArrayInfoReadOnly
        {
            get { return this.PropROFlags[ROMASK_ARRAYINFO]; }
        }
        #endregion

        /// <summary>
        /// Fills this definition from one I/O signal info row, taking data type and index from an
        /// already loaded linked signal when given. Returns false for a null row, an empty
        /// identifier or any exception; on an exception the properties assigned so far keep their
        /// new values.
        /// </summary>
        public Boolean Load(IOSigInfo.SignalInfoRow signalInfoRow, IOSigInfo.LogicalIOInfoRow logicalIOInfoRow, string linkIDInSource, SignalDefinition linkedSignalDefinition, int modelIndex, string nodeName)
        {
            if (signalInfoRow == null)
                return false;

            if (String.IsNullOrEmpty(signalInfoRow.Identifier))
                return false;

            try
            {
                this.LinkType = LinkType.IOSigRef;
                this.LinkIDInSource = linkIDInSource;

                // A missing logical row, or an ElementIndex of -1 or below, means element 0.
                int elementIndex = 0;
                if (logicalIOInfoRow != null && logicalIOInfoRow.ElementIndex > -1)
                    elementIndex = logicalIOInfoRow.ElementIndex;

                if (linkedSignalDefinition != null)
                {
                    this.ModelDataType = linkedSignalDefinition.ModelDataType;
                    this.FixedPointIDInSource = linkedSignalDefinition.FixedPointIDInSource;

                    // Example: linked Index 10 and ArraySize 4 give Index 12 for elementIndex 2,
                    // and -1 for elementIndex 5 because it lies past the array; a linked scalar
                    // always gives Index 10.
                    int arraySize = linkedSignalDefinition.ArraySize;
                    if (arraySize == 1)
                        this.Index = linkedSignalDefinition.Index;
                    else if (elementIndex >= arraySize)
                        this.Index = -1;
                    else
                        this.Index = linkedSignalDefinition.Index + elementIndex;
                }
                else
                {
                    // Without a linked signal the type defaults to Double and Index -1.
                    this.ModelDataType = ModelDataType.Double;
                    this.FixedPointIDInSource = string.Empty;
                    this.Index = -1;
                }

                // A node name is appended after "@", so identifier "spd" with node "n1" becomes
                // "spd@n1", and IDInSource becomes the I/O subsystem ID for modelIndex, ".", then
                // "spd@n1".
                string signalID = signalInfoRow.Identifier;
                if (!String.IsNullOrEmpty(nodeName))
                    signalID = signalID + "@" + nodeName;

                string subsystemIDInSource = CommonUtil.GetIOSubsystemID(modelIndex);
                this.ModelIndex = modelIndex;
                this.IDInSource = subsystemIDInSource + K_ID_DELIMITER + signalID;
                this.NameOnModel = signalID;
                this.Label = CommonUtil.ReplaceComma(signalID);
                this.SubsystemIDInSource = subsystemIDInSource;
                this.PortIndex = 0;
                this.NameInHeader = signalID;
                this.BlockName = String.Empty;
                this.BlockType = String.Empty;
                this.BlockIDInSource = String.Empty;
                this.SignalLabel = String.Empty;
                // I/O signal info rows are always loaded as scalars: one row, one column, element
                // 1.
                IsArray = false;
                RowSize = 1;
                ColumnSize = 1;
                ArrayIndex = 1;
                this.Unit = signalInfoRow.Unit;
                this.Source = K_SOURCE_IOSIGINFO;
                // Source must be set before this call, since the read-only mask is chosen from it;
                // for this source Name, Label and Unit become locked.
                this.PropROFlags = GetPropROFlags(Source);

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Makes this definition element arrayIndex of the array signal signalDefinition, copying
        /// every property and then rewriting the ID and names with the suffix for the new element.
        /// index is stored directly as Index, so the caller supplies the element's own index.
        /// </summary>
        public void LoadArrayInfo(SignalDefinition signalDefinition, int arrayIndex, int index)
        {
			try
			{
				this.ModelIndex = signalDefinition.ModelIndex;
				this.Index = index;
				this.SubsystemIDInSource = signalDefinition.SubsystemIDInSource;
				this.BlockIDInSource = signalDefinition.BlockIDInSource;
				this.PortIndex = signalDefinition.PortIndex;
				this.BlockName = signalDefinition.BlockName;
				this.BlockType = signalDefinition.BlockType;
				this.FixedPointIDInSource = signalDefinition.FixedPointIDInSource;
				this.SignalLabel = signalDefinition.SignalLabel;
				this.Enabled = signalDefinition.Enabled;
				this.Enabled2D = signalDefinition.Enabled2D;
				this.Unit = signalDefinition.Unit;
				this.DataType = signalDefinition.DataType;
				this.ModelDataType = signalDefinition.ModelDataType;
				this.SelectString = signalDefinition.SelectString;
				this.NumDigitsAfterDecimal = signalDefinition.NumDigitsAfterDecimal;
				this.UpperLimit = signalDefinition.UpperLimit;
				this.LowerLimit = signalDefinition.LowerLimit;
				this.LinkType = signalDefinition.LinkType;
				this.LinkIDInSource = signalDefinition.LinkIDInSource;
				this.Source = signalDefinition.Source;
				this.PropROFlags = signalDefinition.PropROFlags;
				// The suffix of the source element is computed before this object's array fields
				// change, so it can be cut off Name and Label below.
				string curSuffix = CommonUtil.GetArraySuffix(signalDefinition.RowSize, signalDefinition.ColumnSize, signalDefinition.ArrayIndex);
				this.IsArray = signalDefinition.IsArray;
				this.RowSize = signalDefinition.RowSize;
				this.ColumnSize = signalDefinition.ColumnSize;
				this.ArrayIndex = arrayIndex;
				string newSuffix = CommonUtil.GetArraySuffix(this.RowSize, this.ColumnSize, this.ArrayIndex);

				// IDInSource and NameInHeader keep the result of ExtractString at "[" on the
				// source values, then take the new element's suffix.
				this.IDInSource = CommonUtil.ExtractString(signalDefinition.IDInSource, "[", 1).Trim() + newSuffix;
				this.NameOnModel = CommonUtil.GetArrayTitle(signalDefinition.NameOnModel) + newSuffix;
				this.NameInHeader = CommonUtil.ExtractString(signalDefinition.NameInHeader, "[", 1).Trim() + newSuffix;

				// Name and Label drop the source element's suffix only when they end with it, then
				// gain the new suffix; Name goes into TempName, not Name, and an empty Name or
				// Label is left unset.
				string name = signalDefinition.Name;
				if (!String.IsNullOrEmpty(name))
				{
					if (name.EndsWith(curSuffix))
						name = name.Remove(name.Length - curSuffix.Length);
					this.TempName = name + newSuffix;
				}
				string label = signalDefinition.Label;
				if (!String.IsNullOrEmpty(label))
				{
					if (label.EndsWith(curSuffix))
						label = label.Remove(label.Length - curSuffix.Length);
					this.Label = label + newSuffix;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		#region メソッド

		/// <summary>
		/// CommaLIneからプロパティ値を代入
		/// </summary>
		/// <param name="file">Signal定義情報ファイル</param>
		/// <returns>プロパティの読み込み成功(true)/失敗(false)</returns>
		/// <remarks>配列Signalの場合,
		/// 配列1のときだけtrueを返す</remarks>
		public override Boolean Load(BEBFile file)
        {
			// Reads one signal from the definition file: the SignalInfo line holds fields 1 to 18
			// in fixed positions and up to seven optional fields after them, written by Save in
			// the same order. Throws InvalidFileException on a missing line or an unknown tag, and
			// returns true for a scalar or for element 1 of an array, false for any other element.
			string[] commaLine = ReadLine(file, K_FILEID_SIGNALINFO, 18, false);

			this.IDInSource = commaLine[1];
			this.SubsystemIDInSource = commaLine[2];
			this.BlockIDInSource = commaLine[3];
			this.NameInHeader = commaLine[4];
			this.Index = Convert.ToInt32(commaLine[5]);
			this.ColumnSize = Convert.ToInt32(commaLine[6]);
			this.RowSize = Convert.ToInt32(commaLine[7]);
			// An empty port field leaves PortIndex as it was.
			if (!String.IsNullOrEmpty(commaLine[8]))
				this.PortIndex = Convert.ToInt32(commaLine[8]);
			// Only the exact value 1 counts as set; the valid flag is held back and combined with
			// the SaveInMdlFile value at the end.
			Boolean valid = Convert.ToInt32(commaLine[9]) == 0x00000001;
			this.Enabled2D = Convert.ToInt32(commaLine[10]) == 0x00000001;
			this.Name = commaLine[11];
			this.Label = commaLine[12];
			this.Unit = commaLine[13];
			this.DataType = (DataType)Enum.ToObject(typeof(DataType), Convert.ToInt32(commaLine[14]));
			this.SelectString = commaLine[15];
			this.NumDigitsAfterDecimal = (SignalDigit)Enum.ToObject(typeof(SignalDigit), Convert.ToInt32(commaLine[16]));
			this.UpperLimit = Convert.ToDouble(commaLine[17]);
			this.LowerLimit = Convert.ToDouble(commaLine[18]);

			// Columns 19 and 20 are read only when both exist; shorter lines give a scalar with
			// ArrayIndex -1, ModelDataType Double, an empty fixed-point ID and LinkType None.
			if (commaLine.Length > 20)
			{
				this.IsArray = Convert.ToInt32(commaLine[19]) == 0x00000001;
				this.ArrayIndex = Convert.ToInt32(commaLine[20]);
			}
			else
			{
				this.IsArray = false;
				this.ArrayIndex = -1;
			}

			if (commaLine.Length > 21)
				this.ModelDataType = (ModelDataType)Enum.ToObject(typeof(ModelDataType), Convert.ToInt32(commaLine[21]));
			else
				this.ModelDataType = ModelDataType.Double;
			this.FixedPointIDInSource = commaLine.Length > 22 ? commaLine[22] : string.Empty;

			if (commaLine.Length > 24)
			{
				this.LinkType = (LinkType)Enum.ToObject(typeof(LinkType), Convert.ToInt32(commaLine[23]));
				this.LinkIDInSource = commaLine[24];
			}
			else
			{
				this.LinkType = LinkType.None;
				this.LinkIDInSource = String.Empty;
			}

			// Without a Source column, an IOSigRef link implies I/O signal info; otherwise Source
			// keeps its previous value before the read-only mask is chosen.
			if (commaLine.Length > 25)
				this.Source = commaLine[25];
			else if (this.LinkType == LinkType.IOSigRef)
				this.Source = K_SOURCE_IOSIGINFO;

			this.PropROFlags = GetPropROFlags(Source);

			// NameOnModel starts as the header name and is replaced below when the block is found.
			ModelIndex = CommonUtil.GetModelIndex(this.IDInSource);
			NameOnModel = NameInHeader;
            BlockName = String.Empty;
			BlockType = String.Empty;

			// The part of IDInSource after the block ID is kept as a postfix: block ID "m.b1" and
			// ID "m.b1[3]" give postfix "[3]", so NameOnModel becomes the block's name plus "[3]".
			if (!String.IsNullOrEmpty(this.BlockIDInSource))
			{
				BlockDefinition bd = BlkDM.ItemOf(BlockIDInSource);
				if (bd != null)
				{
					string postfix = this.IDInSource.Remove(0, this.BlockIDInSource.Length);
					this.NameOnModel = bd.BlockName + postfix;
					this.BlockName = bd.BlockName;
					this.BlockType = bd.BlockType;
				}
			}

			// TempName mirrors the loaded Name.
			this.TempName = Name;
			Boolean isDir = true;
            string str = String.Empty;

			// After the SignalInfo line comes either "End" or a SaveInMdlFile line; after that
			// either "End" or a SigLabel line, which ReadEndLine then closes. With no
			// SaveInMdlFile line isDir stays true.
			if (!file.ReadLine(ref str))
				throw new InvalidFileException(string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath), file.FilePath);

            if (str != "End")
            {
				commaLine = CommonUtil.SplitCommaLine(str);
				if (commaLine[0] != K_FILEID_SAVEINMDLFILE)
					throw new InvalidFileException(string.Format(Properties.Resources.Exception_UnknownIdentifier, commaLine[0]), file.FilePath);

				isDir = Convert.ToBoolean(commaLine[1]);
				if (!file.ReadLine(ref str))
					throw new InvalidFileException(string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath), file.FilePath);

				if (str != "End")
				{
					commaLine = CommonUtil.SplitCommaLine(str);
					if (commaLine[0] != K_FILEID_SIGNALLABEL)
						throw new InvalidFileException(string.Format(Properties.Resources.Exception_UnknownIdentifier, commaLine[0]), file.FilePath);

					this.SignalLabel = commaLine[1];
					// A non-empty label is joined to NameOnModel with CommonDefinition's name
					// delimiter; for arrays it goes between the name part and the array suffix
					// split out by ExtractArrayName.
					if (!String.IsNullOrEmpty(_SignalLabel))
					{
						if (this.ArraySize > 1)
						{
							string prefix = String.Empty;
							string suffix = String.Empty;
							CommonUtil.ExtractArrayName(this.NameOnModel, out prefix, out suffix);
							this.NameOnModel = prefix + CommonDefinition.K_NAME_DELIMITER + this._SignalLabel + suffix;
						}
						else
						{
							this.NameOnModel = this.NameOnModel + CommonDefinition.K_NAME_DELIMITER + this._SignalLabel;
						}
					}

					ReadEndLine(file);
				}
			}

			// Enabled needs both the valid flag and the SaveInMdlFile flag; the return lets the
			// caller keep only the first element of an array signal.
			this.Enabled = isDir & valid;

			//配列1のときだけtrueを返す
			return !this.IsArray || this.ArrayIndex == 1;
        }

        /// <summary>
        /// Signal定義情報ファイルに書き込み
        /// </summary>
        /// <param name="file">Signal定義情報ファイル</param>
        public override void Save(BEBFile file)
        {
            // Writes the SignalInfo line, then for IsMdr files a SaveInMdlFile line and a SigLabel
            // line; a null file writes nothing, and write errors propagate to the caller.
            if (file == null)
                return;

            try
            {
                // Fields follow the tag in the exact column order that Load reads, so adding or
                // moving one here requires the same change in Load.
                StringBuilder sb = new StringBuilder(K_FILEID_SIGNALINFO);

                this.AppendValue(sb, this.IDInSource);
                this.AppendValue(sb, this.SubsystemIDInSource);
                this.AppendValue(sb, this.BlockIDInSource);
                this.AppendValue(sb, this.NameInHeader);
                this.AppendValue(sb, this.Index);
                this.AppendValue(sb, this.ColumnSize);
                this.AppendValue(sb, this.RowSize);
                this.AppendValue(sb, this._PortIndex);

                if (this.Enabled)
                    this.AppendValue(sb, 0x00000001);
                else
                    this.AppendValue(sb, 0x00000000);
                if (this._Enabled2D)
                    this.AppendValue(sb, 0x00000001);
                else
                    this.AppendValue(sb, 0x00000000);

                this.AppendValue(sb, this.Name);
                this.AppendValue(sb, this.Label);
                this.AppendValue(sb, this.Unit);
                this.AppendValue(sb, Convert.ToInt32(this.DataType));
                this.AppendValue(sb, this.SelectString);
                this.AppendValue(sb, Convert.ToInt32(this.NumDigitsAfterDecimal));
                this.AppendValue(sb, this.UpperLimit);
                this.AppendValue(sb, this.LowerLimit);

                if (this.IsArray)
                    this.AppendValue(sb, 0x00000001);
                else
                    this.AppendValue(sb, 0x00000000);
                this.AppendValue(sb, this.ArrayIndex);

                this.AppendValue(sb, Convert.ToInt32(this.ModelDataType));
                this.AppendValue(sb, this.FixedPointIDInSource);
				this.AppendValue(sb, Convert.ToInt32(this.LinkType));
				this.AppendValue(sb, this.LinkIDInSource);
				this.AppendValue(sb, this.Source);
				file.WriteLine(sb.ToString());

				// Non-IsMdr files get only the SignalInfo line, so Load falls back to isDir = true
				// and no signal label.
				if (!file.IsMdr)
					return;

				sb.Clear();
				this.AppendValue(sb, K_FILEID_SAVEINMDLFILE);
				this.AppendValue(sb, this.Enabled);
                file.WriteLine(sb.ToString());

                sb.Clear();
                this.AppendValue(sb, K_FILEID_SIGNALLABEL);
                // The label is written inside double quotes.
                this.AppendValue(sb, "\"" + this._SignalLabel + "\"");
                file.WriteLine(sb.ToString());
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 定義情報をコピー
        /// </summary>
        /// <param name="definition">コピー元</param>
        public override void CopyFrom(Definition definition)
        {
            if (definition == null)
                return;

            SignalDefinition signalDefinition = definition as SignalDefinition;
            // A definition of another type passes through as null here and is not copied.
            if (signalDefinition == null || signalDefinition == this)
                return;

            // The base copies the common properties first; only the three signal-specific values
            // are added here.
            base.CopyFrom(definition);
            this.PortIndex = signalDefinition.PortIndex;
            this.SignalLabel = signalDefinition.SignalLabel;
            this.Enabled2D = signalDefinition.Enabled2D;
        }

        /// <summary>
        /// Looks up the definition matching this one by GetKey and reports its array flag and
        /// element number. Returns false, leaving isArray and arrayIndex unchanged, when the
        /// dictionary is null, the key is missing or the stored value is null.
        /// </summary>
        public bool GetArrayInfo(Dictionary<string, SignalDefinition> dictionary, SourceType sourceType, ref bool isArray, ref int arrayIndex)
        {
            if (dictionary != null)
            {
                string key = this.GetKey(sourceType);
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

        /// <summary>
        /// Saves Name into TempName and calls SetNameEmpty before the lookup, so this happens even
        /// when no entry matches; a null dictionary throws.
        /// </summary>
        public void Apply(Dictionary<string, SignalDefinition> dictionary, SourceType sourceType, bool adoptSpecifiedValue)
        {
            this.TempName = this.Name;
            this.SetNameEmpty();

            string key = this.GetKey(sourceType);
            if(!dictionary.ContainsKey(key))
                return;

            SignalDefinition signalDefinition = dictionary[key];

            this.Apply(signalDefinition, adoptSpecifiedValue);
        }

        /// <summary>
        /// Copies every property group not marked read-only from signalDefinition. With
        /// adoptSpecifiedValue true the Enabled and Enabled2D values of this object are kept. The
        /// copied name goes into TempName, not Name.
        /// </summary>
        public void Apply(SignalDefinition signalDefinition, bool adoptSpecifiedValue)
        {
            if (signalDefinition == null)
                return;

            if (!this.IsNameReadOnly)
                this.TempName = signalDefinition.Name;
            if (!this.IsLabelReadOnly)
                this.Label = signalDefinition.Label;
            if (!adoptSpecifiedValue)
            {
                if (!this.IsEnabledReadOnly)
                    this.Enabled = signalDefinition.Enabled;
                if (!this.IsEnabled2DReadOnly)
                    this.Enabled2D = signalDefinition.Enabled2D;
            }
            if (!this.IsUnitReadOnly)
                this.Unit = signalDefinition.Unit;
            if (!this.IsDataTypeReadOnly)
            {
                this.DataType = signalDefinition.DataType;
                this.SelectString = signalDefinition.SelectString;
            }
            if (!this.IsNumDigitsAfterDecimalReadOnly)
                this.NumDigitsAfterDecimal = signalDefinition.NumDigitsAfterDecimal;
            if (!this.IsLimitReadOnly)
            {
                this.UpperLimit = signalDefinition.UpperLimit;
                this.LowerLimit = signalDefinition.LowerLimit;
            }
            if (!this.IsArrayInfoReadOnly)
                this.IsArray = signalDefinition.IsArray;

            // Both sides are flagged as copied, so the caller can tell which definitions found a
            // partner.
            this.IsAlreadyCopied = true;
            signalDefinition.IsAlreadyCopied = true;
        }

        #endregion

        #region プロテクテッド メソッド
        /// <summary>
        /// コードIDを取得(Header定義用)
        /// </summary>
        /// <returns>コードID</returns>
        protected string GetIDInSource(int modelIndex, HeaderDefinitionText headerDefinitionText)
        {
            // Header form without a file version: the variable name is passed straight to
            // GetSubsystemIDInSource.
            return CommonUtil.GetSubsystemIDInSource(modelIndex, headerDefinitionText.VariableName);
        }

        /// <summary>
        /// コードIDを取得(Header定義用)
        /// </summary>
        /// <returns>コードID</returns>
        protected string GetIDInSource(int modelIndex, HeaderDefinitionText headerDefinitionText, Version rTWFileVersion)
        {
            // Builds the ID as subsystem name, underscore, signal name, then the additional text:
            // appended directly when it starts with "[", after another underscore otherwise. Any
            // exception, or a subsystem ID not in angle brackets, gives an empty string.
            try
            {
                string subsystemName = this.GetSubsystemName(headerDefinitionText);
                if (string.IsNullOrEmpty(subsystemName))
                    return string.Empty;

                string signalName = this.GetSignalName(headerDefinitionText);
                // GetAdditionalText may replace signalName through its ref parameter, so the ID
                // below uses the adjusted name.
                string arrayAdditionalText = this.GetAdditionalText(headerDefinitionText, ref signalName, rTWFileVersion, subsystemName);

                // Only for version 5.1 exactly, a signal name that already starts with the
                // subsystem name and underscore loses that prefix so it is not repeated.
                if (rTWFileVersion == CommonUtil.GetRTWFileVersion(K_RTWFILEVER_5_1))
                {
                    string prefix = subsystemName + K_NAME_DELIMITER;
                    if (signalName.StartsWith(prefix))
                    signalName = signalName.Substring(prefix.Length);
                }

                string idInSource = subsystemName + K_NAME_DELIMITER + signalName;
                if (arrayAdditionalText.StartsWith("["))
                    idInSource = idInSource + arrayAdditionalText;
                else if (!string.IsNullOrEmpty(arrayAdditionalText))
                    idInSource = idInSource + K_NAME_DELIMITER + arrayAdditionalText;

                return CommonUtil.GetSubsystemIDInSource(modelIndex, idInSource);
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the lower-cased text inside angle brackets, so "&lt;Ctrl&gt;" gives "ctrl";
        /// anything else, a null header or an exception gives an empty string.
        /// </summary>
        protected string GetSubsystemName(HeaderDefinitionText headerDefinitionText)
        {
            try
            {
                if (headerDefinitionText == null)
                    return string.Empty;

                string subsystemID = headerDefinitionText.SubsystemID;
                if (subsystemID.StartsWith("<") && subsystemID.EndsWith(">"))
                {
                    return subsystemID.Substring(1, subsystemID.Length - 2).ToLower();
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// The block name is trimmed and converted by CommonUtil.GetMATLABStyleName; a null header
        /// or an exception gives an empty string.
        /// </summary>
        protected string GetSignalName(HeaderDefinitionText headerDefinitionText)
        {
            try
            {
                if (headerDefinitionText == null)
                    return string.Empty;

                //RTWのコード生成ではBlockNameに記号は使われていないため不要かもしれないが、
                //念のためにRTWでの信号名に変換しておく
                return CommonUtil.GetMATLABStyleName(headerDefinitionText.BlockName.Trim());
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Works out what follows the signal name in the header variable name, such as an output
        /// port tag or array suffix, and may change signalName when the names only partly match.
        /// Any exception gives an empty string.
        /// </summary>
        protected string GetAdditionalText(HeaderDefinitionText headerDefinitionText, ref string signalName, Version rTWFileVersion, string subsystemName)
        {
            try
            {
                string variableName = headerDefinitionText.VariableName;
                variableName = CommonUtil.ExtractString(variableName, " ", 1);

                // From 6.5 a leading subsystem name and underscore is cut, so with subsystem "sub"
                // the variable "sub_gain_o1" becomes "gain_o1".
                if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_5))
                    if (variableName.StartsWith(subsystemName + "_"))
                        variableName = variableName.Substring(subsystemName.Length + 1);

                int skipLength = -1;
                // Without a block name the variable title becomes the signal name and the skip
                // starts at 0.
                if (string.IsNullOrEmpty(signalName))
                {
                    signalName = headerDefinitionText.VariableTitle;       //Simulinkでは "BlockName(Portx)" 形式になっているが配列信号名はくくり弧を使用しない
                    skipLength = 0;
                }
                else
                {
                    string variableTitle = CommonUtil.GetArrayTitle(variableName);
                    string arraySuffix = CommonUtil.GetArraySuffix(variableName);
                    #region 6.0以上 且つ Block名にアンダーバーを含む場合、分割して検索するロジックを適用
                    // Rebuilds the variable title by finding each underscore-separated part of the
                    // block name in turn and putting underscores back between parts that appear
                    // joined. Example: signal "my_sig" with title "mysig_o1" finds "my" at 0 and
                    // "sig" at 0 of the rest, giving "my_sig", then the leftover "_o1" is appended
                    // for "my_sig_o1". If the first part is not at position 0 the title is kept
                    // whole.
                    if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0) && signalName.Contains(K_NAME_DELIMITER) == true)
                    {
                        string buff = string.Empty;
                        string split = string.Empty;
                        string target = variableTitle;
                        bool isFirst = true;
                        foreach (string signalNamePart in signalName.Split('_'))
                        {
                            int index = target.IndexOf(signalNamePart);
                            if (isFirst == true && index != 0)
                            {
                                break;
                            }
                            else
                            {
                                isFirst = false;
                            }

                            if (index > -1)
                            {
                                split = target.Substring(0, signalNamePart.Length + index);
                                target = target.Substring(signalNamePart.Length + index);
                                if (String.IsNullOrEmpty(buff)
                                    || split.StartsWith(K_NAME_DELIMITER))
                                {
                                    buff += split;
                                }
                                else
                                {
                                    buff = buff + K_NAME_DELIMITER + split;
                                }
                            }

                            if (String.IsNullOrEmpty(target))
                            {
                                break;
                            }
                        }

                        // 未検索のまま最後の部分を連結
                        if (String.IsNullOrEmpty(buff)
                            || target.StartsWith(K_NAME_DELIMITER))
                        {
                            buff += target;
                        }
                        else if (!String.IsNullOrEmpty(target))
                        {
                            buff = buff + K_NAME_DELIMITER + target;
                        }
                        variableName = buff + arraySuffix;
                    }
                    #endregion

                    // skipLength is where the signal name starts inside the variable title; -1
                    // means it was not found and the fallback below tries to match them character
                    // by character.
                    skipLength = CommonUtil.GetArrayTitle(variableName).IndexOf(signalName);
                    if (skipLength < 0)
                    {
                        if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                        {
                            // From 6.0, a signal name starting with a digit character has a
                            // numeric head, from CommonUtil.GetNumericTextLeft, added to the
                            // variable name; where it goes depends on whether the variable starts
                            // with "_", has "_" second, or starts with "u".
                            int firstChar = (int)signalName[0];
                            if (0x0030 <= firstChar && firstChar <= 0x0039)
                            {
                                string head = string.Empty;
                                if (firstChar != variableName[0])
                                    head = CommonUtil.GetNumericTextLeft(signalName);

                                if (variableName.StartsWith("_"))
                                    variableName = head + variableName;
                                else if (variableName[1] == '_')
                                    variableName = head + variableName.Substring(1);
                                else if (head.Length > 2)
                                {
                                    if (variableName.StartsWith("u"))
                                        variableName = head.Substring(0, 2) + variableName.Substring(1);
                                    else
                                        variableName = head + variableName;
                                }
                                else
                                    variableName = head + variableName;
                            }
                        }
                        // Compares the names position by position, using '\0' past the end of
                        // signalName. A mismatch at position 0, or at a non-underscore, makes the
                        // whole variable name the signal name with no additional text. At an
                        // underscore the signal name is cut there: "gainx" against "gain_o1" gives
                        // signal "gain" and text "_o1".
                        for (int i = 0; i < variableName.Length; ++i)
                        {
                            char ch = i < signalName.Length ? signalName[i] : '\0';
                            if (variableName[i] != ch)
                            {
                                if (i == 0)
                                {
                                    signalName = variableName;
                                    return String.Empty;
                                }
                                else if (variableName[i] == '_')
                                {
                                    signalName = variableName.Substring(0, i);
                                    skipLength = 0;
                                    break;
                                }
                                else
                                {
                                    signalName = variableName;
                                    return String.Empty;
                                }
                            }
                        }
                    }
                }

                // Everything after the signal name is the additional text: skip 0 with "my_sig" in
                // "my_sig_o1" leaves "_o1". Doubled underscores are collapsed before validation.
                skipLength = skipLength + signalName.Length;
                string text = variableName.Length > skipLength ? variableName.Substring(skipLength) : string.Empty;
                if (!string.IsNullOrEmpty(text))
                {
                    //ブロック名に"_"を含む場合は、signalName(variableTitle)部分を"_"で分割して2つ目以降を付ける、を
                    //繰り返すので、重複しないようにする
                    text = text.Replace(K_NAME_DELIMITER + K_NAME_DELIMITER, K_NAME_DELIMITER);
                    text = this.ValidateAdditionalText(text, rTWFileVersion);
                }

                return text;

            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Drops the text up to and including its first underscore (all of it is kept when there is
        /// none), then keeps only valid port segments plus any array suffix. Any exception gives an
        /// empty string.
        /// </summary>
        protected string ValidateAdditionalText(string text, Version rTWFileVersion)
        {
            try
            {
                //text(suffix)を"_"で分割したものをsplitsに格納
                int index = text.IndexOf(K_NAME_DELIMITER);     //先頭のアンダーバーは飛ばす
                string splitText = text.Substring(index + 1);

                string arraySuffix = string.Empty;
                // Before 6.0 only the last underscore segment counts, and it survives only as "o"
                // followed by a numeric part, such as "o12"; anything else becomes empty, leaving
                // just the array suffix.
                if (rTWFileVersion < CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_0))
                {
                    //text(suffix)の"_"で分割して残った最後の文字列をマルチバスダブルとして判定
                    index = splitText.LastIndexOf(K_NAME_DELIMITER);
                    if (index > -1)
                        splitText = splitText.Substring(index + 1);

                    CommonUtil.ExtractArrayName(splitText, out splitText, out arraySuffix);
                    if (splitText.StartsWith("o"))                        //"o999"のみ有効
                    {
                        if (!CommonUtil.IsNumeric(splitText.Substring(1)))    //数値のみか
                            splitText = String.Empty;
                    }
                    else
                    {
                        splitText = String.Empty;
                    }
                }
                else
                {
                    CommonUtil.ExtractArrayName(splitText, out splitText, out arraySuffix);

                    // From 6.0, each segment passes through ValidateOutputPortText. The results
                    // are appended in order, each preceded by the name delimiter.
                    string[] splits = splitText.Split('_');
                    // From 6.0 each segment is checked by ValidateOutputPortText and rejoined with
                    // underscores; rejected segments become empty but keep their delimiter, so
                    // "Out1_x" gives "Out1_".
                    if (splits.Length > 1)
                    {
                        splitText = string.Empty;
                        for (int i = 0; i < splits.Length; i++)
                        {
                            splitText += K_NAME_DELIMITER + this.ValidateOutputPortText(splits[i]);
                        }

                        if (splitText.StartsWith(K_NAME_DELIMITER))
                            splitText = splitText.Substring(1);
                    }
                    else if (!String.IsNullOrEmpty(splitText))
                    {
                        splitText = this.ValidateOutputPortText(splitText);
                    }
                }
                return splitText + arraySuffix;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// "o" plus a numeric part such as "o3" is kept, "ox" or any other text starting with a
        /// lower-case letter is dropped, and text starting with anything else, such as "Out1", is
        /// returned unchanged.
        /// </summary>
        protected string ValidateOutputPortText(string text)
        {
            if (String.IsNullOrEmpty(text))
                return string.Empty;

            try
            {
                int ch = (int)text[0];
                if (ch == 0x006F)            //"o"から始まる場合
                {
                    if (CommonUtil.IsNumeric(text.Substring(1)))    //数値のみか
                        return text;
                    else
                        return string.Empty;
                }
                else if (0x0061 <= ch && ch <= 0x007A)     //小文字アルファベットから始まる場合は無効
                    return string.Empty;
                else
                    return text;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Takes the part of the ID after the subsystem ID and its "." separator: subsystem "m1"
        /// and ID "m1.sig" give start 3 and length 3, so "sig", which is then passed through
        /// GetSubsystemIDInSource.
        /// </summary>
        protected static string GetNameInHeader(int modelIndex, string iDInSource, string subsystemIDInSource)
        {
            int index = subsystemIDInSource.Length + 2;         //idInSourceにおけるNameInHeaderの開始位置
            index--;                                        //Subsystemが表示される場合は、"."の分だけ+1
            int len = iDInSource.Length - subsystemIDInSource.Length - 1;       //idInSourceにおけるNameInHeaderの長さ
            string nameInHeader = iDInSource.Substring(index, len);

            //BusObject変換
            return CommonUtil.GetSubsystemIDInSource(modelIndex, nameInHeader);
        }

        protected override BitVector32 GetPropROFlags(string source)
        {
            return GetStaticPropROFlags(source);
        }

        /// <summary>
        /// Returns the shared static masks for relay info and I/O signal info, and a fresh
        /// all-clear mask for any other source.
        /// </summary>
        protected static BitVector32 GetStaticPropROFlags(string source)
        {
			if (source == K_SOURCE_RELAYINFO)
				return PropROFlags_RelayInfo;
			else if (source == K_SOURCE_IOSIGINFO)
				return PropROFlags_IOSigInfo;
			else
				return new BitVector32(0);
        }

        /// <summary>
        /// Key is subsystem full path, a comma, and signal name; it is empty when
        /// SubsystemIDInSource names no known subsystem, and empty keys can still collide in the
        /// dictionary.
        /// </summary>
        protected string GetKey(SourceType sourceType)
        {
            string key = String.Empty;

            SubsystemDefinition subsystemDefinition = SubDM.ItemOf(this.SubsystemIDInSource);
            if (subsystemDefinition == null)
                return key;

            // Header-side names are used only when this definition came from an info file and the
            // match is against a header file; every other pairing uses the model-side path and
            // NameOnModel.
            if (this.SourceType == SourceType.InfoFile && sourceType == SourceType.HeaderFile)
                key = subsystemDefinition.FullPathInHeader + "," + this.NameInHeader;
            else
                key = subsystemDefinition.FullPathOnModel + "," + this.NameOnModel;

            return key;
        }

        #endregion
    }
}
