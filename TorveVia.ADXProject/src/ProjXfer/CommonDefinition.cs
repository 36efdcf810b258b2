/*
 * Carries the shared attributes of a variable-style definition (IDs, sizes, limits, data types,
 * link and source information), together with change tracking, naming and array helpers used by
 * its subclasses. Almost every setter marks the object dirty only when the value changes. Name
 * goes through the manager's UniqueNamer to keep names unique, DataType is passed through
 * CommonUtil.ValidateDataType against ModelDataType, and ArrayIndex can only move to or from -1.
 * The manager reached through Owner links each definition to its ModelDefinition, and from there
 * to the system, subsystem, block and fixed-point managers. InitName has a first pass that tries a
 * model-derived name and a second pass that falls back to a generated unique one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;

using TorveVia.ADXProject.Properties;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// CADXを含む定義情報(パラメータ、信号、内部)の共通情報です。
    /// </summary>
    internal class CommonDefinition : Definition, IDisposable
    {
        #region public const string

        /// <summary>
        /// Property-name strings for the members below; the NumDigitsAfterDecimal constant also
        /// serves as the parameter name of that setter's range exception.
        /// </summary>
        public const string K_PROPERTYNAME_IDINSOURCE = "IDInSource";
        public const string K_PROPERTYNAME_NAMEONMODEL = "NameOnModel";
        public const string K_PROPERTYNAME_NAME = "Name";
        public const string K_PROPERTYNAME_LABEL = "Label";
        public const string K_PROPERTYNAME_UNIT = "Unit";
        public const string K_PROPERTYNAME_DATATYPE = "DataType";
        public const string K_PROPERTYNAME_MODELDATATYPE = "ModelDataType";
        public const string K_PROPERTYNAME_SELECTSTRING = "SelectString";
        public const string K_PROPERTYNAME_NUMDIGITS = "NumDigitsAfterDecimal";
        public const string K_PROPERTYNAME_UPPERLIMIT = "UpperLimit";
        public const string K_PROPERTYNAME_LOWERLIMIT = "LowerLimit";
        public const string K_PROPERTYNAME_ISARRAY = "IsArray";
        public const string K_PROPERTYNAME_ROWSIZE = "RowSize";
        public const string K_PROPERTYNAME_COLUMNSIZE = "ColumnSize";

        #endregion

        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CommonDefinition() : base() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommonDefinition(IDefinitionManager owner) : base()
        {
            // owner must not be null, because the next line reads its Namer, which this definition
            // then uses for all name checks.
            _IDefinitionManager = owner;

            this.Namer = _IDefinitionManager.Namer;
        }
        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// Disposeメソッドの実装です。
        /// </summary>
        /// <param name="disposing">
        /// trueなら、明示的なDisposeメソッドの呼び出し、
        /// falseなら、GC.Finalizerからの呼び出し
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Dispose可能なマネージドリソースを開放する
                    _IDefinitionManager = null;
                }
                disposedValue = true;
            }
        }

        #endregion

        #region public property

        /// <summary>
        /// 定義情報の管理者を表す
        /// </summary>
        [Browsable(false)]
        public virtual IDefinitionManager Owner
        {
            get { return _IDefinitionManager; }
        }

        /// <summary>
        /// キーとなる情報を取得する
        /// </summary>
        [Browsable(false)]
        public override string Key
        {
            get { return _IDInSource; }
        }

        #region 標準定義情報

        /// <summary>
        /// データベース上での固有のID情報を取得する
        /// </summary>
        [ReadOnly(true)]
        public virtual string IDInSource
        {
            get { return _IDInSource; }
            set
            {
                if (_IDInSource != value)
                {
                    _IDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 所属するサブシステムのID情報を取得する
        /// </summary>
        [Browsable(false)]
        public virtual string SubsystemIDInSource
        {
            get { return _SubsystemIDInSource; }
            set
            {
                if (_SubsystemIDInSource != value)
                {
                    _SubsystemIDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 所属するブロックのID情報を取得する
        /// </summary>
        [Browsable(false)]
        public virtual string BlockIDInSource
        {
            get { return _BlockIDInSource; }
            set
            {
                if (_BlockIDInSource != value)
                {
                    _BlockIDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// MATLABのモデルの中の名称
        /// </summary>
        [Browsable(false)]
        public virtual string NameInHeader
        {
            get { return _NameInHeader; }
            set
            {
                if (_NameInHeader != value)
                {
                    _NameInHeader = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// インデックス番号を表す
        /// </summary>
        [Browsable(false)]
        public virtual int Index
        {
            get { return _Index; }
            set
            {
                if (_Index != value)
                {
                    _Index = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 配列のときの列の数を表す
        /// </summary>
        [ReadOnly(true)]
        public virtual int ColumnSize
        {
            get { return _ColumnSize; }
            set
            {
                if (_ColumnSize != value)
                {
                    _ColumnSize = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 配列のときの行の数を表す
        /// </summary>
        public virtual int RowSize
        {
            get { return _RowSize; }
            set
            {
                if (_RowSize != value)
                {
                    _RowSize = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 有効かどうかを表す
        /// </summary>
        [Browsable(false)]
        public virtual bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    IsDirty = true;
                }
            }
        }

        #endregion

        #region 編集可能な定義情報

        /// <summary>
        /// Base.Nameの隠ぺいです。
        /// </summary>
        public new string Name
        {
            get { return base.Name; }
            set
            {
                // The comparison uses base.Name, so assigning the current name again skips
                // validation entirely.
                if (this.Name != value)
                {
                    if (this.Namer != null)
                    {
                        // 空文字も認める
                        if (this.Namer.ValidateUniqueName(value) == UniqueType.Unique)
                        {
                            // Remove runs while Name still holds the old value, and Add runs after
                            // the new value is in place; TempName is kept equal to the accepted
                            // name.
                            this.Namer.Remove(this);

                            base.Name = value;
                            this.TempName = value;

                            this.Namer.Add(this);
                        }
                        else
                        {
                            // Any result other than Unique rejects the value and leaves the name,
                            // TempName and Namer unchanged.
                            throw new ArgumentException();
                        }
                    }
                    else
                    {
                        // Without a Namer there is nothing to check against, so the name is taken
                        // as given.
                        base.Name = value;
                        this.TempName = value;
                    }
                }
            }
        }

        /// <summary>
        /// ラベル
        /// </summary>
        public virtual string Label
        {
            get { return _Label; }
            set
            {
                if (this.Label != value)
                {
                    _Label = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 単位
        /// </summary>
        public virtual string Unit
        {
            get { return _Unit; }
            set
            {
                if (_Unit != value)
                {
                    _Unit = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// データ型
        /// </summary>
        public virtual DataType DataType
        {
            get { return _DataType; }
            set
            {
                // 指定された型がModelを超える場合は変換する
                if( ! CommonUtil.ValidateDataType( _ModelDataType, ref value ) ) {
                    // ValidateDataType can rewrite value through ref before the comparison, and a
                    // false result drops the assignment silently; ModelDataType therefore needs to
                    // be set before DataType.
                    return;
                }

                if (_DataType != value)
                {
                    _DataType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 選択文字列
        /// </summary>
        public virtual string SelectString
        {
            get { return _SelectString; }
            set
            {
                if (_SelectString != value)
                {
                    _SelectString = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 上限値
        /// </summary>
        public virtual double UpperLimit
        {
            get { return _UpperLimit; }
            set
            {
                if (_UpperLimit != value)
                {
                    _UpperLimit = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 下限値
        /// </summary>
        public virtual double LowerLimit
        {
            get { return _LowerLimit; }
            set
            {
                if (_LowerLimit != value)
                {
                    _LowerLimit = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 小数点以下桁数
        /// </summary>
        [Browsable(false)]
        public virtual int NumDigitsAfterDecimal
        {
            get { return _NumDigitsAfterDecimal; }
            set
            {
                // 0-20
                if (value < 0 || value > 20)
                {
                    // Both ends are inclusive: 0 and 20 are accepted, while -1 or 21 throws before
                    // any state changes.
                    throw new ArgumentOutOfRangeException(CommonDefinition.K_PROPERTYNAME_NUMDIGITS);
                }

                if (_NumDigitsAfterDecimal != value)
                {
                    _NumDigitsAfterDecimal = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 配列かどうかを表す
        /// </summary>
        public virtual bool IsArray
        {
            get { return _IsArray; }
            set
            {
                if (_IsArray != value)
                {
                    _IsArray = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 配列のタイプを表す
        /// </summary>
        /// <remarks>
        /// 0:Separate 1:Array
        /// </remarks>
        [Browsable(false)]
        public virtual ArrayType ArrayType
        {
            get
            {
                // Derived only from IsArray; there is no setter.
                return (IsArray == false) ? ArrayType.Separate : ArrayType.Array;
            }
        }

        /// <summary>
        /// 配列のときのインデックス番号を表す
        /// </summary>
        [Browsable(false)]
        public virtual int ArrayIndex
        {
            get { return _ArrayIndex; }
            set
            {
                if (_ArrayIndex != value)
                {
                    // Only a change to or from -1 is allowed: 2 to -1 and -1 to 3 succeed, but 2
                    // to 3 throws InvalidOperationException. Assigning the same value is never an
                    // error.
                    if (_ArrayIndex != -1 && value != -1)
                    {
                        throw new InvalidOperationException();
                    }
                    _ArrayIndex = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// データ型(モデル)
        /// </summary>
        [ReadOnly(true)]
        public virtual ModelDataType ModelDataType
        {
            get { return _ModelDataType; }
            set
            {
                if (_ModelDataType != value)
                {
                    _ModelDataType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// シミュレーション精度に対応する固定小数情報のID情報を取得する
        /// </summary>
        [Browsable(false)]
        public virtual string FixedPointIDInSource
        {
            get { return _FixedPointIDInSource; }
            set
            {
                if (_FixedPointIDInSource != value)
                {
                    _FixedPointIDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// リンク指定種別
        /// </summary>
        [Browsable(false)]
        public virtual LinkType LinkType
        {
            get { return _LinkType; }
            set
            {
                if (_LinkType != value)
                {
                    _LinkType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// リンク先のID情報
        /// </summary>
        [Browsable(false)]
        public virtual string LinkIDInSource
        {
            get { return _LinkIDInSource; }
            set
            {
                if (_LinkIDInSource != value)
                {
                    _LinkIDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 入力情報
        /// </summary>
        /// <remarks>
        /// DATAINFO/blockinfo.txtを指す
        /// </remarks>
        [Browsable(false)]
        public virtual string Source
        {
            get { return _Source; }
            set
            {
                if (_Source != value)
                {
                    _Source = value;
                    IsDirty = true;
                    // The read-only flags are recomputed through the overridable GetPropROFlags,
                    // and only when Source actually changes.
                    PropROFlags = GetPropROFlags(_Source);
                }
            }
        }

        #endregion

        #region 属性

        /// <summary>
        /// モデル情報を参照する
        /// </summary>
        [Browsable(false)]
        public virtual ModelDefinition MD
        {
            // Dispose(true) clears the owner, so after disposal MD and every manager property
            // below return null.
            get { return ( Owner == null ) ? ( null ) : ( Owner.Owner ); }
        }

        /// <summary>
        /// システム情報を参照する
        /// </summary>
        [Browsable(false)]
        public virtual SystemDefManager SysDM
        {
            get { return ( MD == null ) ? ( null ) : ( MD.SysDM ); }
        }

        /// <summary>
        /// サブシステム情報を参照する
        /// </summary>
        [Browsable(false)]
        public virtual SubsystemDefManager SubDM
        {
            get { return ( MD == null ) ? ( null ) : ( MD.SubDM ); }
        }

        /// <summary>
        /// ブロック情報を参照する
        /// </summary>
        [Browsable(false)]
        public virtual BlockDefManager BlkDM
        {
            get { return ( MD == null ) ? ( null ) : ( MD.BlkDM ); }
        }

        /// <summary>
        /// 固定小数情報を参照する
        /// </summary>
        [Browsable(false)]
        public virtual FixedPointDefManager FpDM
        {
            get { return ( MD == null ) ? ( null ) : ( MD.FpDM ); }
        }

        /// <summary>
        /// モデル名を取得する
        /// </summary>
        public virtual string NameOnModel
        {
            get { return _NameOnModel; }
            set { _NameOnModel = value; }
        }

        /// <summary>
        /// ブロック名を取得する
        /// </summary>
        [Browsable(false)]
        public virtual string BlockName
        {
            get { return _BlockName; }
            set { _BlockName = value; }
        }

        /// <summary>
        /// ブロック種別を取得する
        /// </summary>
        [Browsable(false)]
        public virtual string BlockType
        {
            get { return _BlockType; }
            set { _BlockType = value; }
        }

        /// <summary>
        /// ファイル変換後コピーに使用したかどうか
        /// </summary>
        /// <remarks>
        /// ファイル間転送では未使用
        /// </remarks>
        [Browsable(false)]
        public virtual bool IsAlreadyCopied
        {
            get { return _IsAlreadyCopied; }
            set { _IsAlreadyCopied = value; }
        }

        /// <summary>
        /// 配列の合計要素数
        /// </summary>
        [Browsable(false)]
        public virtual int ArraySize
        {
            // Both sizes default to 1, so a plain variable has ArraySize 1; a 3x4 matrix gives 12.
            get { return _RowSize * _ColumnSize; }
        }

        [Browsable(false)]
        public virtual bool Is1DArray
        {
            get
            {
                // True only for more than one element with a single row or column: 1x5 and 5x1 are
                // 1D, while 2x3 and 1x1 are not.
                if (this.ArraySize > 1)
                {
                    if (_RowSize == 1 || _ColumnSize == 1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 名前を編集不可にするかどうか
        /// </summary>
        [Browsable(false)]
        public virtual bool IsNameReadOnly
        {
            // These read-only hints all return false in this class; they are virtual, so
            // subclasses can override them.
            get { return false; }
        }

        /// <summary>
        /// ラベルを編集不可にするかどうか
        /// </summary>
        [Browsable(false)]
        public virtual bool IsLabelReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// 有効かどうかを編集不可にするかどうか
        /// </summary>
        [Browsable(false)]
        public virtual bool IsEnabledReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// 単位を編集不可にするかどうか
        /// </summary>
        [Browsable(false)]
        public virtual bool IsUnitReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// データ型を編集不可にするかどうか
        /// </summary>
        [Browsable(false)]
        public virtual bool IsDataTypeReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// 小数点桁数を編集不可にするかどうか
        /// </summary>
        [Browsable(false)]
        public virtual bool IsNumDigitsAfterDecimalReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// 上下限値(選択文字列)を編集不可にするかどうか
        /// </summary>
        [Browsable(false)]
        public virtual bool IsLimitReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// 配列情報を編集不可にするかどうか
        /// </summary>
        [Browsable(false)]
        public virtual bool IsArrayInfoReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// プロパティアクセス時の制限情報を取得する
        /// </summary>
        protected virtual BitVector32 PropROFlags
        {
            get { return _PropROFlags; }
            set { _PropROFlags = value; }
        }

        /// <summary>
        /// 一時的な名称を取得する
        /// </summary>
        protected virtual string TempName
        {
            get { return _TempName; }
            set { _TempName = value; }
        }

        /// <summary>
        /// 変数の種別を取得する
        /// </summary>
        protected SourceType SourceType
        {
            get
            {
                // Falls back to SourceType.Unknown when there is no manager, or when SysDM has no
                // system definition for ModelIndex.
                if (_IDefinitionManager != null)
                {
                    SystemDefinition sd = _IDefinitionManager.Owner.SysDM.GetSystemDefinition(this.ModelIndex);
                    if (sd != null)
                    {
                        return sd.ModelSourceType;
                    }
                }
                return SourceType.Unknown;
            }
        }

        #endregion

        #endregion

        #region public override function

        /// <summary>
        /// 指定した定義情報をコピーする
        /// </summary>
        /// <param name="definition">対象の定義情報</param>
        public override void CopyFrom(Definition definition)
        {
            if (definition == null) { return; }

            // A definition of another type leaves cdef null and is not copied, not even its name.
            CommonDefinition cdef = definition as CommonDefinition;
            if (cdef == null || cdef == this) { return; }

            // base.CopyFrom copies the name through Definition.Name, because this class hides Name
            // with new rather than overriding it; the copied name is therefore neither validated
            // by Namer nor registered with it.
            base.CopyFrom(definition);

            this.IDInSource = cdef.IDInSource;
            this.SubsystemIDInSource = cdef.SubsystemIDInSource;
            this.BlockIDInSource = cdef.BlockIDInSource;
            this.NameInHeader = cdef.NameInHeader;
            this.Index = cdef.Index;
            this.ColumnSize = cdef.ColumnSize;
            this.RowSize = cdef.RowSize;
            this.Enabled = cdef.Enabled;
            this.Label = cdef.Label;
            this.Unit = cdef.Unit;
            // ModelDataType is copied before DataType, so the DataType setter validates against
            // the copied model type.
            this.ModelDataType = cdef.ModelDataType;
            this.DataType = cdef.DataType;
            this.SelectString = cdef.SelectString;
            this.UpperLimit = cdef.UpperLimit;
            this.LowerLimit = cdef.LowerLimit;
            this.NumDigitsAfterDecimal = cdef.NumDigitsAfterDecimal;
            this.IsArray = cdef.IsArray;
            // If this object already has an ArrayIndex other than -1 and cdef carries a different
            // index that is also not -1, the setter throws here and the remaining fields are not
            // copied.
            this.ArrayIndex = cdef.ArrayIndex;
            this.FixedPointIDInSource = cdef.FixedPointIDInSource;
            this.LinkType = cdef.LinkType;
            this.LinkIDInSource = cdef.LinkIDInSource;
            // Setting Source recomputes PropROFlags, but the last line overwrites them with cdef's
            // flags, so the copy ends with the flags of the source object.
            this.Source = cdef.Source;
            this.NameOnModel = cdef.NameOnModel;
            this.BlockName = cdef.BlockName;
            this.BlockType = cdef.BlockType;
            this.IsAlreadyCopied = cdef.IsAlreadyCopied;
            this.TempName = cdef.TempName;
            this.PropROFlags = cdef.PropROFlags;
        }

        /// <summary>
        ///  名前を初期化する。
        /// </summary>
        /// <param name="firstTry">最初/2回目の試行</param>
        /// <returns>新規に名前を割り当てたかどうか</returns>
        public override bool InitName(bool firstTry)
        {
            bool newName = false;

            // First pass: build a candidate from the subsystem name and the model name, and take
            // it only if Namer has not registered it yet.
            if (firstTry)
            {
                string modelName = string.Empty;
                if (!string.IsNullOrEmpty(this._NameOnModel))
                {
                    // For subsystem name Sub1 and NameOnModel "a b,c", the candidate below becomes
                    // Sub1_a_b_c.
                    modelName = this._NameOnModel.Replace(',', '_');
                    // 半角スペースも記号扱い
                    modelName = modelName.Replace(' ', '_');
                }

                // _NameOnModelからの取得が最初の試行
                // 最初の試行では、_NameOnModelを基に、_TempNameを作る
                if(string.IsNullOrEmpty(this._TempName))
                {
                    // Runs only when TempName is empty; a TempName already set by the Name setter
                    // or CopyFrom is reused instead. SubDM must be non-null here.
                    this.TempName = SubDM.GetSubsystemName(this._SubsystemIDInSource) + "_" + modelName;
                }

                // すでに使用済のものであれば、新規割り当てへと遷移する
                if (!this.Namer.Contains(this._TempName))
                {
                    // When Namer already holds the candidate, nothing is assigned and false is
                    // returned, leaving the name to the second pass.
                    base.Name = this._TempName;
                    this.Namer.Add(this);
                    newName = true;
                }
            }
            else if (string.IsNullOrEmpty(base.Name))
            {
                // The second pass fills only names that are still empty, asking Namer for a unique
                // variant of TempName; an entry named in the first pass returns false here.
                base.Name = Namer.GetUniqueName(this._TempName);
                this.Namer.Add(this);
                newName = true;
            }

            return newName;
        }

        /// <summary>
        /// ファイルに書き出す対象なのかを示す
        /// </summary>
        /// <param name="file">対象のファイル</param>
        public override bool IsSavedOn(BEBFile file)
        {
            // file must not be null. Outside mdr output, a disabled entry is never written, and of
            // an array only the element with ArrayIndex 1 is written; a non-array entry is written
            // whatever its ArrayIndex.
            if (file.IsMdr)
            {
                // mdr.xmlに変換するタイミングでは常にマッピング可能にする
                return true;
            }
            else
            {
                // データベースに変換するタイミングでは配列1要素目かつ有効であることをチェックする
                return this._Enabled && (!this._IsArray || this._ArrayIndex == 1);
            }
        }

        #endregion

        #region protected virtual function

        /// <summary>
        /// プロパティアクセス時の制限情報を取得する
        /// </summary>
        /// <param name="source">入力情報</param>
        protected virtual BitVector32 GetPropROFlags(string source)
        {
            // All bits are clear, so no property is restricted by default.
            return new BitVector32(0);
        }

        /// <summary>
        /// 代替項目名を返す
        /// </summary>
        protected virtual string AddIDInSource(string iDInSource, Dictionary<string, string> nameList)
        {
            // The name is checked and registered without its array suffix, and the suffix is
            // reattached at the end: for "x[2]" with x already in nameList, the result is
            // UniqueNamer's alternative name followed by [2].
            string name = iDInSource;
            string subString = string.Empty;
            string arrayPart = string.Empty;
            //サブシステム名を含んだ表記を除去してから調査
            if (CommonUtil.ExtractArrayName(iDInSource, out subString, out arrayPart))
            {
                name = subString;
            }

            // Exceptions, including a null nameList or a clash on Add, are swallowed, and the
            // current name is still returned.
            try
            {
                //既に登録済みなら代替名称を取得
                if (nameList.ContainsKey(name))
                {
                    name = UniqueNamer.GetUniqueName(nameList, name);
                }

                //辞書に新規追加
                nameList.Add(name, name);
            }
            catch (Exception)
            {
                //例外は無視
            }

            //必要に応じて添え字を付けて返す
            return name + arrayPart;
        }

        /// <summary>
        /// 配列名の0番目を取得する
        /// </summary>
        /// <remarks>
        /// [] を [0] に、[2][] を [0][0]に変更する
        /// [0]以外のオブジェクト名と[0]のオブジェクト名を混在させない
        /// </remarks>
        protected virtual string GetArrayNameIndex0(string name)
        {
            string subString = string.Empty;
            string arrayPart = string.Empty;

            // "x[3]" becomes x[0] and "y[2][5]" becomes y[0][0]; any suffix containing "]["
            // becomes [0][0], and a name without an array suffix is returned unchanged.
            if (CommonUtil.ExtractArrayName(name, out subString, out arrayPart) && ! string.IsNullOrEmpty( arrayPart ))
            {
                if ( arrayPart.Contains("][") ) {
                    arrayPart = K_DIMENSIONARRAY_SUFFIX;
                }
                else {
                    arrayPart = string.Empty;
                }
                arrayPart += K_DIMENSIONARRAY_SUFFIX;
                return subString + arrayPart;
            }
            return name;
        }
        
        /// <summary>
        /// DATAINFO上での名称を取得する
        /// </summary>
        /// <remarks>
        /// サブシステムIDを含んでいるものから...
        /// [サブシステムID].名称 -> 名称
        /// </remarks>
        protected virtual string GetNameInHeader(string iDInSource, string subsystemIDInSource)
        {
            // Skips the subsystem ID and one separator: "S1.2.gain" with subsystem "S1.2" gives
            // start 5 and length 4, so "gain". An ID shorter than the subsystem ID plus one
            // character makes Substring throw.
            int startIndex = subsystemIDInSource.Length + 1;
            int length = iDInSource.Length - subsystemIDInSource.Length - 1;
            return iDInSource.Substring(startIndex, length);
        }

        protected virtual void SetNameEmpty()
        {
            // A name that Namer has registered is kept; otherwise the name is cleared through
            // base.Name, which sets the dirty flag unless it was already empty.
            if (this.Namer != null && this.Namer.Contains(this.Name))
            {
                return;
            }
            base.Name = string.Empty;
        }

        #endregion

        #region private property

        internal const string K_NAME_DELIMITER = "_";
        private const string K_DIMENSIONARRAY_SUFFIX = "[0]";

        private bool disposedValue = false; // 重複する呼び出しを検出するには

        private IDefinitionManager _IDefinitionManager;

        private string _IDInSource = string.Empty;
        private string _SubsystemIDInSource = string.Empty;
        private string _BlockIDInSource = string.Empty;
        private string _NameInHeader = string.Empty;
        /// <summary>
        /// These are -1 by default; the ArrayIndex setter treats -1 as unassigned and accepts any
        /// first value from it.
        /// </summary>
        private int _Index = -1;
        private int _ColumnSize = 1;
        private int _RowSize = 1;
        /// <summary>
        /// A new definition starts disabled, so IsSavedOn excludes it from database output until
        /// Enabled is set.
        /// </summary>
        private bool _Enabled = false;
        private string _Label = string.Empty;
        private string _Unit = string.Empty;
        private DataType _DataType;
        private string _SelectString = string.Empty;
        /// <summary>
        /// The limits start at the extremes of double, so a new definition has the widest possible
        /// range.
        /// </summary>
        private double _UpperLimit = double.MaxValue;
        private double _LowerLimit = double.MinValue;
        /// <summary>
        /// The default of 5 digits lies within the 0 to 20 range that the setter enforces.
        /// </summary>
        private int _NumDigitsAfterDecimal = 5;
        private bool _IsArray = false;
        private int _ArrayIndex = -1;
        private ModelDataType _ModelDataType;
        private string _FixedPointIDInSource = string.Empty;
        private LinkType _LinkType;
        private string _LinkIDInSource = string.Empty;

        private string _Source = string.Empty;
        private string _NameOnModel = string.Empty;
        private string _BlockName = string.Empty;
        private string _BlockType = string.Empty;
        private bool _IsAlreadyCopied;

        private BitVector32 _PropROFlags = new BitVector32(0);

        private string _TempName = string.Empty;
        #endregion
    }
}
