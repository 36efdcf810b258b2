/*
 * Base definition for subsystem-level items, carrying source-side IDs, array shape, data types,
 * limits, link data and display properties for a property grid. Almost every setter raises IsDirty
 * only on a real change. The Name setter keeps names unique through the Namer taken from the owner
 * manager, and InitName assigns names in a first exact pass and a second uniquifying pass. The MD,
 * SysDM, SubDM, BlkDM and FpDM properties reach the other managers of the same model through the
 * owner. CopyFrom takes over every field of another CommonDefinition.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using NordaTec.Components.ModelDef.ComponentModel;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// サブシステムの共通定義クラス
    /// </summary>
    [TypeConverter(typeof(CommonDefinitionConverter))]
    internal class CommonDefinition : Definition, IDisposable
    {
        #region constants
        /// <summary>
        /// サブシステム情報で使う。
        /// サブシステム（実態はサブシステムブロック）のソース側IDにアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_IDINSOURCE = "IDInSource";

        /// <summary>
        /// サブシステム情報で使う。
        /// モデル側でのサブシステム名にアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_NAMEONMODEL = "NameOnModel";

        /// <summary>
        /// サブシステム情報で使う。
        /// サブシステム名にアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_NAME = "Name";

        /// <summary>
        /// サブシステム情報で使う。
        /// ラベルにアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_LABEL = "Label";

        /// <summary>
        /// サブシステム情報で使う。
        /// 単位にアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_UNIT = "Unit";

        /// <summary>
        /// サブシステム情報で使う。
        /// データタイプにアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_DATATYPE = "DataType";

        /// <summary>
        /// サブシステム情報で使う。
        /// モデル用データタイプにアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_MODELDATATYPE = "ModelDataType";

        /// <summary>
        /// サブシステム情報で使う。
        /// 文字列情報にアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_SELECTSTRING = "SelectString";

        /// <summary>
        /// サブシステム情報で使う。
        /// 小数点以下の桁数にアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_NUMDIGITS = "NumDigitsAfterDecimal";

        /// <summary>
        /// サブシステム情報で使う。
        /// 上限値にアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_UPPERLIMIT = "UpperLimit";

        /// <summary>
        /// サブシステム情報で使う。
        /// 下限値にアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_LOWERLIMIT = "LowerLimit";

        /// <summary>
        /// サブシステム情報で使う。
        /// 配列であるか否かにアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_ISARRAY = "IsArray";

        /// <summary>
        /// サブシステム情報で使う。
        /// 配列の行数にアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_ROWSIZE = "RowSize";

        /// <summary>
        /// サブシステム情報で使う。
        /// 配列の列数にアクセスするプロパティの名前である。
        /// </summary>
        public const string K_PROPERTYNAME_COLUMNSIZE = "ColumnSize";

        /// <summary>
        /// Replaces commas and spaces in the model name and joins subsystem name and model name in
        /// InitName.
        /// </summary>
        private const string K_NAME_DELIMITER = "_";

        /// <summary>
        /// Zero index appended per dimension by GetArrayNameIndex0.
        /// </summary>
        private const string K_DIMENSIONARRAY_SUFFIX = "[0]";
        #endregion constants

        #region fields
        /// <summary>
        /// A flag to detect redundant calls
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Owner manager; it also supplies the Namer used for unique names.
        /// </summary>
        private IDefinitionManager _IDefinitionManager;

        //パラメータを使用するかどうか。使用する場合はtrueとする。
        private bool _Enabled;

        //データタイプ
        private DataType _DataType;

        //配列かどうか
        private bool _IsArray;

        //モデル用データタイプ
        private ModelDataType _ModelDataType;

        //リンクタイプ
        private LinkType _LinkType;

        //パラメータが既にコピーされているか否か
        private bool _IsAlreadyCopied;

        /// <summary>
        /// サブシステムのソース側IDをインデックスのスタイルで出力する。
        /// </summary>
        private string _IDInSource = string.Empty;

        /// <summary>
        /// サブシステムのソース側IDを文字列のスタイルで出力する。
        /// </summary>
        private string _SubsystemIDInSource = string.Empty;

        /// <summary>
        /// ブロックのソース側IDを文字列のスタイルで出力する。
        /// </summary>
        private string _BlockIDInSource = string.Empty;

        /// <summary>
        /// .付きの名前
        /// </summary>
        private string _NameInHeader = string.Empty;

        //同一ブロック内でのセグメント番号
        private int _Index = -1;

        //列数
        private int _ColumnSize = 1;

        //行数
        private int _RowSize = 1;

        //ラベル
        private string _Label = string.Empty;

        //単位
        private string _Unit = string.Empty;

        //カンマ区切りの文字列情報
        private string _SelectString = string.Empty;

        //上限値
        private double _UpperLimit = double.MaxValue;

        //下限値
        private double _LowerLimit = double.MinValue;

        //小数点以下の桁数
        private int _NumDigitsAfterDecimal = 5;

        /// <summary>
        /// 何番目のセルか（1～）。 1D配列の場合は一意、2D配列の場合は「配列番号」を保持
        /// </summary>
        private int _ArrayIndex = -1;

        /// <summary>
        /// 固定小数点キー
        /// </summary>
        private string _FixedPointIDInSource = string.Empty;

        //リンク情報
        private string _LinkIDInSource = string.Empty;

        //パスとソースファイルを結合したソースの生データ
        private string _Source = string.Empty;

        /// <summary>
        /// モデル側でのサブシステム名。
        /// </summary>
        private string _NameOnModel = string.Empty;

        /// <summary>
        /// ブロック名
        /// </summary>
        private string _BlockName = string.Empty;

        /// <summary>
        /// ブロックタイプ
        /// </summary>
        private string _BlockType = string.Empty;

        //編集の出来る、できないを示すフラグの集合
        private BitVector32 _PropROFlags = new BitVector32(0);

        //名称初期化のため、テンポラリで使用する名前情報
        private string _TempName = string.Empty;
        #endregion fields
        #region constructors
        /// <summary>
        /// Создает экземпляр класса CommonDefinition.
        /// </summary>
        private CommonDefinition()
        {
        }

        /// <summary>
        /// Создает экземпляр класса CommonDefinition с указанным владельцем (менеджером).
        /// </summary>
        /// <param name="owner"></param>
        public CommonDefinition(IDefinitionManager owner)
        {
            // The owner must not be null, because its Namer is read on the next line.
            _IDefinitionManager = owner;
            Namer = _IDefinitionManager.Namer;
        }
        #endregion constructors

        #region destructors
        /// <summary>
        /// Освобождает занимаемые объектом ресурсы.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only managed disposal drops the owner, after which Owner and MD return null.
                    _IDefinitionManager = null;
                }

                disposedValue = true;
            }
        }
        #endregion destructors

        #region properties
        /// <summary>
        /// 所属するDefinitionManagerへの参照
        /// </summary>
        [Browsable(false)]
        public virtual IDefinitionManager Owner
        {
            get
            {
                return _IDefinitionManager;
            }
        }

        /// <summary>
        /// UniqueNamer用のキー
        /// </summary>
        [Browsable(false)]
        public override string Key
        {
            get
            {
                // The key is the source ID, not the display name, so it does not change when Name
                // is edited.
                return _IDInSource;
            }
        }

        /// <summary>
        /// サブシステムのソース側IDをインデックスのスタイルで出力する。
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_IDInSource"), ReadOnly(true)]
        public virtual string IDInSource
        {
            get
            {
                return _IDInSource;
            }
            set
            {
                // Assigning the current value leaves IsDirty untouched; the other setters below
                // follow the same rule unless noted.
                if (_IDInSource != value)
                {
                    _IDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// サブシステムのソース側モデルID
        /// </summary>
        [Browsable(false)]
        public virtual string SubsystemIDInSource
        {
            get
            {
                return _SubsystemIDInSource;
            }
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
        /// ブロックのソース側モデルID
        /// </summary>
        [Browsable(false)]
        public virtual string BlockIDInSource
        {
            get
            {
                return _BlockIDInSource;
            }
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
        /// .付きの名前 例："M0.SUB_PARENT.SUB_CHILD.GIGRA_PARAM"
        /// </summary>
        [Browsable(false)]
        public virtual string NameInHeader
        {
            get
            {
                return _NameInHeader;
            }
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
        /// 同一ブロック内でのセグメント番号
        /// </summary>
        [Browsable(false)]
        public virtual int Index
        {
            get
            {
                return _Index;
            }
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
        /// 「列」数を返す
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_ColumnSize"), ReadOnly(true)]
        public virtual int ColumnSize
        {
            get
            {
                return _ColumnSize;
            }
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
        /// 「行」数を返す
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_RowSize"), TypeConverter(typeof(RowSizeConverter))]
        public virtual int RowSize
        {
            get
            {
                return _RowSize;
            }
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
        /// パラメータを使用するかどうか。使用する場合はtrueとする。
        /// </summary>
        [Browsable(false)]
        public virtual bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// サブシステム名（基本的にパラメータ名だが、将来的にパラメータ以外にも使用する可能性あり）。
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_Name"), TypeConverter(typeof(NameConverter))]
        public new string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // An unchanged name skips both the uniqueness check and the Namer update.
                if (Name != value)
                {
                    if (Namer != null)
                    {
                        // The old entry is removed before the new name is stored and added again,
                        // so Namer holds the object under its new name only; a name that is not
                        // unique throws ArgumentException and keeps the old name.
                        if (Namer.ValidateUniqueName(value) == UniqueType.Unique)
                        {
                            Namer.Remove(this);
                            base.Name = value;
                            // TempName follows the name, so a later InitName starts from the name
                            // last chosen.
                            TempName = value;
                            Namer.Add(this);
                        }
                        else
                        {
                            throw new ArgumentException();
                        }
                    }
                    else
                    {
                        // Without a Namer the name is stored with no uniqueness check.
                        base.Name = value;
                        TempName = value;
                    }
                }
            }
        }

        /// <summary>
        /// サブシステム名のラベル（基本的にパラメータ名だが、将来的にパラメータ以外にも使用する可能性あり）。
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_Label"), TypeConverter(typeof(TextEditingPropertyConverter))]
        public virtual string Label
        {
            get
            {
                return _Label;
            }
            set
            {
                if (Label != value)
                {
                    _Label = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// サブシステムの物理単位（基本的にパラメータ名だが、将来的にパラメータ以外にも使用する可能性あり）。
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_Unit"), TypeConverter(typeof(TextEditingPropertyConverter))]
        public virtual string Unit
        {
            get
            {
                return _Unit;
            }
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
        /// パラメータ値のデータタイプ
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_DataType"), TypeConverter(typeof(DataTypeConverter))]
        public virtual DataType DataType
        {
            get
            {
                return _DataType;
            }
            set
            {
                // ValidateDataType may rewrite value against the current ModelDataType; if it
                // returns false the assignment is ignored, so ModelDataType must be set before
                // DataType.
                if (!CommonUtil.ValidateDataType(_ModelDataType, ref value))
                {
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
        /// パラメータ値として選択する文字列情報（将来使う可能性あり）。
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_SelectString"), TypeConverter(typeof(TextEditingPropertyConverter))]
        public virtual string SelectString
        {
            get
            {
                return _SelectString;
            }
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
        /// パラメータ値の上限値（将来使う可能性あり）。
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_UpperLimit"), TypeConverter(typeof(LimitConverter))]
        public virtual double UpperLimit
        {
            get
            {
                return _UpperLimit;
            }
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
        /// パラメータ値の下限値（将来使う可能性あり）。
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_LowerLimit"), TypeConverter(typeof(LimitConverter))]
        public virtual double LowerLimit
        {
            get
            {
                return _LowerLimit;
            }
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
        /// 小数点以下の桁数
        /// </summary>
        [Browsable(false)]
        public virtual int NumDigitsAfterDecimal
        {
            get
            {
                return _NumDigitsAfterDecimal;
            }
            set
            {
                // Accepted range is 0 to 20 inclusive; 21 or -1 throws before anything changes.
                if (0 > value || 20 < value)
                {
                    throw new ArgumentOutOfRangeException(K_PROPERTYNAME_NUMDIGITS);
                }
                if (_NumDigitsAfterDecimal != value)
                {
                    _NumDigitsAfterDecimal = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// パラメータ値が配列か否か。
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_IsArray")]
        public virtual bool IsArray
        {
            get
            {
                return _IsArray;
            }
            set
            {
                // Only the flag changes here; members are added or removed by the manager's
                // AdjustIsArrayPropertyChanged.
                if (_IsArray != value)
                {
                    _IsArray = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 配列タイプ
        /// </summary>
        [Browsable(false)]
        public virtual ArrayType ArrayType
        {
            get
            {
                // True maps to Array and false to Separate.
                return _IsArray ? ArrayType.Array : ArrayType.Separate;
            }
        }

        /// <summary>
        /// 1D配列の場合は何番目か（1～）、非配列なら-1
        /// 2D配列の場合は「配列番号」の意味になる。
        /// </summary>
        [Browsable(false)]
        public virtual int ArrayIndex
        {
            get
            {
                return _ArrayIndex;
            }
            set
            {
                if (_ArrayIndex != value)
                {
                    // An index can be set from -1 or cleared to -1, but not moved straight from
                    // one index to another: 2 to 3 throws InvalidOperationException, while 2 to -1
                    // and then to 3 works.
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
        /// モデル側でのデータタイプ
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_ModelDataType"), ReadOnly(true)]
        public virtual ModelDataType ModelDataType
        {
            get
            {
                return _ModelDataType;
            }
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
        /// 固定小数点キー
        /// </summary>
        [Browsable(false)]
        public virtual string FixedPointIDInSource
        {
            get
            {
                return _FixedPointIDInSource;
            }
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
        /// リンクタイプ
        /// </summary>
        [Browsable(false)]
        public virtual LinkType LinkType
        {
            get
            {
                return _LinkType;
            }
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
        /// リンク情報
        /// </summary>
        [Browsable(false)]
        public virtual string LinkIDInSource
        {
            get
            {
                return _LinkIDInSource;
            }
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
        /// パスとソースファイルを結合したソースの生データ
        /// </summary>
        [Browsable(false)]
        public virtual string Source
        {
            get
            {
                return _Source;
            }
            set
            {
                if (_Source != value)
                {
                    _Source = value;
                    IsDirty = true;
                    // Changing the source recomputes the read-only flags; the base GetPropROFlags
                    // clears all of them.
                    PropROFlags = GetPropROFlags(_Source);
                }
            }
        }

        /// <summary>
        /// モデルレベル
        /// </summary>
        [Browsable(false)]
        public virtual ModelDefinition MD
        {
            get
            {
                // Null when there is no owner, for example after disposal; the manager properties
                // below then return null too.
                if (Owner == null)
                {
                    return null;
                }
                return Owner.Owner;
            }
        }

        /// <summary>
        /// システムレベル
        /// </summary>
        [Browsable(false)]
        public virtual SystemDefManager SysDM
        {
            get
            {
                if (MD == null)
                {
                    return null;
                }
                return MD.SysDM;
            }
        }

        /// <summary>
        /// サブシステムレベル
        /// </summary>
        [Browsable(false)]
        public virtual SubsystemDefManager SubDM
        {
            get
            {
                if (MD == null)
                {
                    return null;
                }
                return MD.SubDM;
            }
        }

        /// <summary>
        /// ブロックレベル
        /// </summary>
        [Browsable(false)]
        public virtual BlockDefManager BlkDM
        {
            get
            {
                if (MD == null)
                {
                    return null;
                }
                return MD.BlkDM;
            }
        }


        /// <summary>
        /// 固定小数点レベル
        /// </summary>
        [Browsable(false)]
        public virtual FixedPointDefManager FpDM
        {
            get
            {
                if (MD == null)
                {
                    return null;
                }
                return MD.FpDM;
            }
        }

        /// <summary>
        /// モデル側でのサブシステム名。
        /// </summary>
        [LocalizedCategory("Property_Category_DefinitionPropery")]
        [LocalizedDisplayName("Property_DisplayName_NameOnModel"), ReadOnly(true)]
        public virtual string NameOnModel
        {
            get
            {
                return _NameOnModel;
            }
            set
            {
                // Unlike the setters above, this one and the next ones do not raise IsDirty.
                _NameOnModel = value;
            }
        }

        /// <summary>
        /// ブロック名
        /// </summary>
        [Browsable(false)]
        public virtual string BlockName
        {
            get
            {
                return _BlockName;
            }
            set
            {
                _BlockName = value;
            }
        }

        /// <summary>
        /// ブロックタイプ
        /// </summary>
        [Browsable(false)]
        public virtual string BlockType
        {
            get
            {
                return _BlockType;
            }
            set
            {
                _BlockType = value;
            }
        }

        /// <summary>
        /// パラメータが既にコピーされているか否か
        /// </summary>
        [Browsable(false)]
        public virtual bool IsAlreadyCopied
        {
            get
            {
                return _IsAlreadyCopied;
            }
            set
            {
                _IsAlreadyCopied = value;
            }
        }

        /// <summary>
        /// 要素数を返す
        /// </summary>
        [Browsable(false)]
        public virtual int ArraySize
        {
            // Element count, e.g. 3 rows by 4 columns gives 12.
            get { return _RowSize * _ColumnSize; }
        }

        /// <summary>
        /// 「行（列）ベクトル」になっている１次元配列かどうか
        /// </summary>
        [Browsable(false)]
        public virtual bool Is1DArray
        {
            get
            {
                // 1 by 5 gives true, 2 by 3 gives false, and 1 by 1 gives false because a single
                // element is not counted as an array.
                if (ArraySize <= 1)
                {
                    // 要素数１個以下は１次元配列としない
                    return false;
                }
                // 行または列、いずれかのサイズが１の場合は１次元配列
                return (_RowSize == 1 || _ColumnSize == 1);
            }
        }

        /// <summary>
        /// 名前プロパティの読み取り専用プロパティ
        /// </summary>
        [Browsable(false)]
        public virtual bool IsNameReadOnly
        {
            get
            {
                // None of these read-only properties lock anything in this class; each returns
                // false.
                return false;
            }
        }

        /// <summary>
        /// ラベルプロパティの読み取り専用プロパティ
        /// </summary>
        [Browsable(false)]
        public virtual bool IsLabelReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 有効プロパティの読み取り専用プロパティ
        /// </summary>
        [Browsable(false)]
        public virtual bool IsEnabledReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 単位プロパティの読み取り専用プロパティ
        /// </summary>
        [Browsable(false)]
        public virtual bool IsUnitReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// データタイププロパティの読み取り専用プロパティ
        /// </summary>
        [Browsable(false)]
        public virtual bool IsDataTypeReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 小数点以下の桁数プロパティの読み取り専用プロパティ
        /// </summary>
        [Browsable(false)]
        public virtual bool IsNumDigitsAfterDecimalReadOnly
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// 上下限値プロパティの読み取り専用プロパティ
        /// </summary>
        [Browsable(false)]
        public virtual bool IsLimitReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 配列情報プロパティの読み取り専用プロパティ
        /// </summary>
        [Browsable(false)]
        public virtual bool IsArrayInfoReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 編集の可否を示すフラグの集合
        /// </summary>
        protected virtual BitVector32 PropROFlags
        {
            get
            {
                return _PropROFlags;
            }
            set
            {
                _PropROFlags = value;
            }
        }

        /// <summary>
        /// Временное имя, используемое для инициализации имени.
        /// </summary>
        protected virtual string TempName
        {
            get
            {
                return _TempName;
            }
            set
            {
                _TempName = value;
            }
        }

        /// <summary>
        /// モデルの種類
        /// </summary>
        protected NordaTec.Components.ModelDef.SourceType SourceType
        {
            get
            {
                // Looks up the system definition of this ModelIndex; with no owner or no such
                // system the result is Unknown.
                if (_IDefinitionManager != null)
                {
                    SystemDefinition definition = _IDefinitionManager.Owner.SysDM.GetSystemDefinition(ModelIndex);
                    if (definition != null)
                    {
                        return definition.ModelSourceType;
                    }
                }

                return SourceType.Unknown;
            }
        }
        #endregion properties
        #region methods
        /// <summary>
        /// パラメータのコピーを行う。
        /// </summary>
        public override void CopyFrom(Definition definition)
        {
            if (definition == null)
            {
                return;
            }
            // A definition that isn't a CommonDefinition gives null here and is not copied.
            CommonDefinition parameter = definition as CommonDefinition;
            if (parameter == null || parameter == this)
            {
                return;
            }

            // The base copy runs first, then each field goes through its setter.
            base.CopyFrom(definition);
            IDInSource = parameter.IDInSource;
            SubsystemIDInSource = parameter.SubsystemIDInSource;
            BlockIDInSource = parameter.BlockIDInSource;
            NameInHeader = parameter.NameInHeader;
            Index = parameter.Index;
            ColumnSize = parameter.ColumnSize;
            RowSize = parameter.RowSize;
            Enabled = parameter.Enabled;
            Label = parameter.Label;
            Unit = parameter.Unit;
            // ModelDataType is copied before DataType because DataType is validated against it.
            ModelDataType = parameter.ModelDataType;
            DataType = parameter.DataType;
            SelectString = parameter.SelectString;
            UpperLimit = parameter.UpperLimit;
            LowerLimit = parameter.LowerLimit;
            NumDigitsAfterDecimal = parameter.NumDigitsAfterDecimal;
            IsArray = parameter.IsArray;
            // Throws InvalidOperationException when this object already holds an ArrayIndex and
            // the source has a different one other than -1.
            ArrayIndex = parameter.ArrayIndex;
            FixedPointIDInSource = parameter.FixedPointIDInSource;
            LinkType = parameter.LinkType;
            LinkIDInSource = parameter.LinkIDInSource;
            // The Source setter recomputes PropROFlags, but the last line of this method
            // overwrites them with the source's flags.
            Source = parameter.Source;
            NameOnModel = parameter.NameOnModel;
            BlockName = parameter.BlockName;
            BlockType = parameter.BlockType;
            IsAlreadyCopied = parameter.IsAlreadyCopied;
            TempName = parameter.TempName;
            PropROFlags = parameter.PropROFlags;
        }

        /// <summary>
        /// 名称の初期化を行う。初期化を行えたらtrueを返す。
        /// </summary>
        /// <param name="firstTry">一回目の試行ならtrue</param>
        /// <returns>初期化を行えたら<c>true</c>を返す。</returns>
        public override bool InitName(bool firstTry)
        {
            // Returns true only when this call assigned a name.
            bool initialized = false;
            if (firstTry)
            {
                string nameOnModel = string.Empty;
                if (!string.IsNullOrEmpty(_NameOnModel))
                {
                    // Each comma and space becomes "_" on its own, so "Gain, K" turns into
                    // "Gain__K".
                    nameOnModel = _NameOnModel.Replace(',', K_NAME_DELIMITER[0]);
                    nameOnModel = nameOnModel.Replace(' ', K_NAME_DELIMITER[0]);
                }
                // A TempName already set is kept; only an empty one is built from the subsystem
                // name SubDM gives, "_" and the model name, e.g. "SUB" and "Gain" give "SUB_Gain".
                if (string.IsNullOrEmpty(_TempName))
                {
                    TempName = SubDM.GetSubsystemName(_SubsystemIDInSource) + K_NAME_DELIMITER + nameOnModel;
                }
                // The first pass takes TempName only if Namer does not hold it yet; otherwise it
                // returns false and leaves the name to the second pass.
                if (!Namer.Contains(_TempName))
                {
                    // Writes base.Name directly, bypassing the Name setter's check, since Contains
                    // has just been checked.
                    base.Name = _TempName;
                    Namer.Add(this);
                    initialized = true;
                }
            }
            else
            {
                // The second pass acts only on definitions still unnamed and asks Namer for a
                // unique name derived from TempName.
                if (string.IsNullOrEmpty(Name))
                {
                    base.Name = Namer.GetUniqueName(_TempName);
                    Namer.Add(this);
                    initialized = true;
                }
            }
            return initialized;
        }

        /// <summary>
        /// ファイルに保存するか否かを判断する。
        /// </summary>
        /// <param name="file">保存しようとするファイル情報</param>
        /// <returns>保存するならtrue</returns>
        public override bool IsSavedOn(BEBFile file)
        {
            // 表示編集ツールは全部出力する。
            if (file.IsMdr)
            {
                return true;
            }
            // Otherwise only enabled definitions are saved, and of an array only the element with
            // ArrayIndex 1; an enabled element with ArrayIndex 2 returns false.
            return _Enabled && (!_IsArray || _ArrayIndex == 1);
        }

        /// <summary>
        /// Получает результат проверки флажков.
        /// </summary>
        protected virtual BitVector32 GetPropROFlags(string source)
        {
            // No flag set means no property is locked by the source.
            return new BitVector32(0);
        }

        /// <summary>
        /// ソース側IDの配列名部分を一意な名前にしてリストに入れ、配列インデックスを付けて返します。
        /// </summary>
        /// <param name="iDInSource"></param>
        /// <returns></returns>
        protected virtual string AddIDInSource(string iDInSource, System.Collections.Generic.Dictionary<string, string> nameList)
        {
            // Without array syntax the whole ID is the name and the returned suffix is empty.
            string name = iDInSource;
            string arrayTitle = string.Empty;
            string arrayIndex = string.Empty;
            if (CommonUtil.ExtractArrayName(iDInSource, out arrayTitle, out arrayIndex))
            {
                name = arrayTitle;
            }
            try
            {
                // A name already in the list is replaced by one UniqueNamer derives from the list
                // before it is added.
                if (nameList.ContainsKey(name))
                {
                    name = UniqueNamer.GetUniqueName(nameList, name);
                }
                nameList.Add(name, name);
            }
            catch (Exception)
            {
            }
            // An exception while adding is swallowed and the name is still returned; the array
            // suffix is put back, e.g. "Gain[2]" returns the unique title followed by "[2]".
            return name + arrayIndex;
        }

        /// <summary>
        /// 与えられた名前(名前には配列を意味する文字"[a][b]"が入っている)を、"[0],[0][0]"で終わる型にして返す
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected virtual string GetArrayNameIndex0(string name)
        {
            string arrayTitle = string.Empty;
            string arrayIndex = string.Empty;
            if (CommonUtil.ExtractArrayName(name, out arrayTitle, out arrayIndex))
            {
                if (!string.IsNullOrEmpty(arrayIndex))
                {
                    // A suffix containing "][" marks two dimensions: "P[2][3]" becomes "P[0][0]"
                    // while "P[4]" becomes "P[0]"; a name without array part is returned
                    // unchanged.
                    if (arrayIndex.Contains("]["))
                    {
                        arrayIndex = K_DIMENSIONARRAY_SUFFIX;
                    }
                    else
                    {
                        arrayIndex = string.Empty;
                    }
                    arrayIndex += K_DIMENSIONARRAY_SUFFIX;

                    return arrayTitle + arrayIndex;
                }
            }
            return name;
        }

        /// <summary>
        /// ソース側IDからサブシステムIDとそれに続く"."を除いた部分を返す。
        /// </summary>
        protected virtual string GetNameInHeader(string iDInSource, string subsystemIDInSource)
        {
            // The subsystem ID and its dot are skipped: "M0.S1.Gain" with "M0.S1" starts at 6 with
            // length 10 - 5 - 1 = 4 and returns "Gain". An ID shorter than the subsystem ID plus
            // its dot makes Substring throw.
            int nameInHeaderIdx = subsystemIDInSource.Length + 1;
            int nameInHeaderLen = iDInSource.Length - subsystemIDInSource.Length - 1;
            return iDInSource.Substring(nameInHeaderIdx, nameInHeaderLen);
        }

        /// <summary>
        /// 名前初期化失敗時、空にする。
        /// </summary>
        protected virtual void SetNameEmpty()
        {
            // A name that Namer reports as contained is kept; otherwise the name is cleared
            // without touching Namer.
            if (Namer != null && Namer.Contains(Name))
            {
                return;
            }
            base.Name = string.Empty;
        }
        #endregion methods

    }
}
