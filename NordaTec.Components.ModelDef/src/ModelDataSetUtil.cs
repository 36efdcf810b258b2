/*
 * Static helpers over a typed ModelDataSet. They find subsystem rows by Index and build
 * slash-separated name paths by walking ParentIdx upward recursively, and they locate a data row's
 * block from its BlkIdx and SysIdx. They check signal and parameter rows for data type, index,
 * complex and fixed-point limits, reporting rejections through Error.DetectBadElementError. They
 * map SS_* type strings to the ModelDataType enum or to MATLAB-style names, and parse text fields
 * such as dimensions, limits, checksums and value lists. The class holds no state beyond
 * constants; the DataRow overloads read columns by the name constants, so a row passed in must
 * have those columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using NordaTec.Components.ModelDef.Properties;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// ModelDataSetのデータへの便利法を提供するクラス
    /// </summary>
    internal class ModelDataSetUtil
    {
        #region "定数定義"

        /// <summary>
        /// MATLABデータ型:倍精度浮動小数点
        /// </summary>
        private const string MATLABDATATYPE_DOUBLE = "real_T";

        /// <summary>
        /// MATLABデータ型:単精度浮動小数点
        /// </summary>
        private const string MATLABDATATYPE_SINGLE = "real32_T";

        /// <summary>
        /// MATLABデータ型:8bit符号付き整数
        /// </summary>
        private const string MATLABDATATYPE_INT8 = "int8_T";

        /// <summary>
        /// データ型：８ビット符号無し整数の文字列表現
        /// </summary>
        private const string MATLABDATATYPE_UINT8 = "uint8_T";

        /// <summary>
        /// データ型：16ビット符号付き整数の文字列表現
        /// </summary>
        private const string MATLABDATATYPE_INT16 = "int16_T";

        /// <summary>
        /// データ型：16ビット符号無し整数の文字列表現
        /// </summary>
        private const string MATLABDATATYPE_UINT16 = "uint16_T";

        /// <summary>
        /// データ型：32ビット符号付き整数の文字列表現
        /// </summary>
        private const string MATLABDATATYPE_INT32 = "int32_T";

        /// <summary>
        /// データ型：32ビット符号無し整数の文字列表現
        /// </summary>
        private const string MATLABDATATYPE_UINT32 = "uint32_T";

        /// <summary>
        /// データ型：論理型の文字列表現
        /// </summary>
        private const string MATLABDATATYPE_BOOLEAN = "boolean_T";

        /// <summary>
        /// データ型：倍精度浮動小数点の文字列表現
        /// </summary>
        public const string DATATYPE_DOUBLE = "SS_DOUBLE";

        /// <summary>
        /// データ型：単精度浮動小数点の文字列表現
        /// </summary>
        public const string DATATYPE_SINGLE = "SS_SINGLE";

        /// <summary>
        /// データ型：8ビット符号付き整数の文字列表現
        /// </summary>
        public const string DATATYPE_INT8 = "SS_INT8";

        /// <summary>
        /// データ型：８ビット符号無し整数の文字列表現
        /// </summary>
        public const string DATATYPE_UINT8 = "SS_UINT8";

        /// <summary>
        /// データ型：16ビット符号付き整数の文字列表現
        /// </summary>
        public const string DATATYPE_INT16 = "SS_INT16";

        /// <summary>
        /// データ型：16ビット符号無し整数の文字列表現
        /// </summary>
        public const string DATATYPE_UINT16 = "SS_UINT16";

        /// <summary>
        /// データ型：32ビット符号付き整数の文字列表現
        /// </summary>
        public const string DATATYPE_INT32 = "SS_INT32";

        /// <summary>
        /// データ型：32ビット符号無し整数の文字列表現
        /// </summary>
        public const string DATATYPE_UINT32 = "SS_UINT32";

        /// <summary>
        /// データ型：論理型の文字列表現
        /// </summary>
        public const string DATATYPE_BOOLEAN = "SS_BOOLEAN";

        /// <summary>
        /// 固定小数点型
        /// </summary>
        public const string DATATYPE_FIXED_POINT = "SS_FIXED_POINT";

        /// <summary>
        /// カラム名(Index)
        /// </summary>
        private const string COLUMNNAME_INDEX = "Index";

        /// <summary>
        /// カラム名(DataType)
        /// </summary>
        private const string COLUMNNAME_DATATYPE = "DataType";

        /// <summary>
        /// カラム名(FixedPointIdx)
        /// </summary>
        private const string COLUMNNAME_FIXEDPOINTIDX = "FixedPointIdx";

        /// <summary>
        /// カラム名(BlkIdx)
        /// </summary>
        private const string COLUMNNAME_BLKIDX = "BlkIdx";

        /// <summary>
        /// カラム名(SubSysIdx)
        /// </summary>
        private const string COLUMNNAME_SUBSYSIDX = "SubSysIdx";

        /// <summary>
        /// カラム名(SysIdx)
        /// </summary>
        private const string COLUMNNAME_SYSIDX = "SysIdx";

        /// <summary>
        /// カラム名(Identifier)
        /// </summary>
        private const string COLUMNNAME_IDENTIFIER = "Identifier";

        /// <summary>
        /// カラム名(ColSize)
        /// </summary>
        private const string COLUMNNAME_COLSIZE = "ColSize";

        /// <summary>
        /// カラム名(RowSize)
        /// </summary>
        private const string COLUMNNAME_ROWSIZE = "RowSize";

        /// <summary>
        /// カラム名(IDInSource)
        /// </summary>
        private const string COLUMNNAME_IDINSOURCE = "IDInSource";

        /// <summary>
        /// カラム名(MDIndex)
        /// </summary>
        private const string COLUMNNAME_MDINDEX = "MDIndex";

        /// <summary>
        /// カラム名(IsComplex)
        /// </summary>
        private const string COLUMNNAME_ISCOMPLEX = "IsComplex";

        /// <summary>
        /// TYPE値「Signal」
        /// </summary>
        private const string TYPE_SIGNAL = "Signal";

        /// <summary>
        /// TYPE値「Parameter」
        /// </summary>
        private const string TYPE_PARAMETER = "Parameter";

        #endregion

        /// <summary>
        /// subSysIndexで指定されるSubSystemRowのIDを取得する
        /// </summary>
        /// <param name="subSystemDataTable">サブシステムデータテーブル</param>
        /// <param name="subSysIndex">SubSysIndex</param>
        /// <returns></returns>
        public static string GetSubSystemID(ModelDataSet.SubSystemDataTable subSystemDataTable, int subSysIndex)
        {
            // A null table returns the same empty string as a missing row, so callers cannot tell
            // the two apart.
            if (subSystemDataTable == null)
            {
                return string.Empty;
            }

            // デフォルトを空にする。
            string id = string.Empty;

            // Indexが一致するRowを抽出
            DataRow[] rows = subSystemDataTable.Select("Index=" + subSysIndex.ToString());

            // The filter is built from the integer, e.g. subSysIndex 5 gives "Index=5"; with
            // several matches only the first row is used, and with none the result is empty.
            if (rows.Length == 0)
            {
                return string.Empty;
            }

            // If the matched row is not a SubSystemRow the check fails, and id keeps its empty
            // default.
            if (rows[0] is ModelDataSet.SubSystemRow)
            {
                ModelDataSet.SubSystemRow row = rows[0] as ModelDataSet.SubSystemRow;
                id = row.ID;
            }

            return id;
        }

        /// <summary>
        /// FixedPointRowのデータを検証し、問題なければtrueを返す。
        /// 今サポートしている固定小数点の設定であればtrue、それ以外はfalse.
        /// 引数はnullを認めない。
        /// </summary>
        /// <param name="fixedPointRow"></param>
        /// <returns></returns>
        public static bool ValidateFixedPointRow(ModelDataSet.FixedPointRow fixedPointRow)
        {
            // Unlike the lookup helpers here, a null row is a caller error and throws instead of
            // yielding false.
            if (fixedPointRow == null)
            {
                throw new ArgumentNullException("fixedPointRow");
            }

            // 符号は０か１
            int isSigned = fixedPointRow.IsSigned;
            // IsSigned must be exactly 0 or 1; a value such as 2 fails here before the bit count
            // is examined.
            if (isSigned != 0 && isSigned != 1)
            {
                return false;
            }

            // サポートしているビット数か
            if (!FixedPointConverter.ValidateFixedPoint(fixedPointRow.RequiredBits))
            {
                // Whether RequiredBits is acceptable is decided entirely by
                // FixedPointConverter.ValidateFixedPoint.
                return false;
            }

            return true;
        }

        /// <summary>
        /// サブシステムの置換後の名称を取得する
        /// 引数がnullの場合は空文字を返す。
        /// ルートの場合はSLNameを返す。それ以外はNamReplacedをそのまま返す。
        /// </summary>
        /// <param name="subSystemRow">取得対象のSubSystemRow</param>
        /// <returns>NameReplaced</returns>
        public static string GetSubsystemNameReplaced(ModelDataSet.SubSystemRow subSystemRow)
        {
            // 引数チェック
            if (subSystemRow == null)
            {
                return string.Empty;
            }

            // This stays empty when Index is negative, because neither branch below matches; a row
            // with Index -1 therefore has an empty name.
            string subsystemName = string.Empty;

            // IndexがZero(Root)かそうでないか
            if (subSystemRow.Index == 0)
            {
                // SLNameを使うこと
                subsystemName = subSystemRow.SLName;
            }
            else if (subSystemRow.Index > 0)
            {
                // NameReplacedを使うこと
                subsystemName = subSystemRow.NameReplaced;
            }

            return subsystemName;
        }

        /// <summary>
        /// サブシステムのフルパスの置換後の名称を取得する
        /// 引数がnullの場合は空文字を返す。
        /// 再帰でParentIdxを親に置き換えて続行する。
        /// ParentIdxが-1の場合でも、SubSystemDataTableには-1の
        /// インデックス値のレコードが存在するため、
        /// Indexをキーに検索をすることで、引数となるパラメータ用いて
        /// 再帰から抜け出すことが可能である。
        /// </summary>
        /// <param name="subSystemRow">取得対象のSubSystemRow</param>
        /// <returns></returns>
        public static string GetSubsystemFullPathReplaced(ModelDataSet.SubSystemRow subSystemRow)
        {
            // 引数チェック
            if (subSystemRow == null)
            {
                // Null ends the path with an empty string rather than throwing.
                return string.Empty;
            }

            // 格納用ストリング初期化
            string subsystemName = string.Empty;

            // 親がいるかどうか
            ModelDataSet.SubSystemRow parentRow = ModelDataSetUtil.GetParent(subSystemRow);

            // Recursion stops only when GetParent finds no row, so the ParentIdx links must not
            // form a cycle. Example: root Index 0 with SLName "m" and a ParentIdx that matches no
            // row, child "A" under it and grandchild "B" under A give "m/A/B". A parent with a
            // negative Index adds an empty segment, which shows up as a leading or doubled slash.
            if (parentRow == null)
            {
                // いない場合
                subsystemName = GetSubsystemNameReplaced(subSystemRow);
            }
            else
            {
                // いる場合
                // 再帰して親名称を結合する。
                subsystemName = GetSubsystemFullPathReplaced(parentRow) + "/" + GetSubsystemNameReplaced(subSystemRow);
            }

            return subsystemName;
        }

        /// <summary>
        /// サブシステムの置換前の名称を取得する
        /// 引数がnullの場合は空文字を返す。
        /// ルートの場合はSLNameを返す。それ以外はNameをそのまま返す。
        /// </summary>
        /// <param name="subSystemRow">取得対象のSubSystemRow</param>
        /// <returns>Name</returns>
        public static string GetSubsystemName(ModelDataSet.SubSystemRow subSystemRow)
        {
            // 引数チェック
            if (subSystemRow == null)
            {
                // Same rules as GetSubsystemNameReplaced, but this reads Name instead of
                // NameReplaced for non-root rows.
                return string.Empty;
            }

            // A negative Index matches neither branch and leaves the name empty.
            string subsystemName = string.Empty;

            // IndexがZero(Root)かそうでないか
            if (subSystemRow.Index == 0)
            {
                // SLNameを使うこと
                subsystemName = subSystemRow.SLName;
            }
            else if (subSystemRow.Index > 0)
            {
                // Nameを使うこと
                subsystemName = subSystemRow.Name;
            }

            return subsystemName;
        }

        /// <summary>
        /// サブシステムのフルパスの置換前の名称を取得する
        /// 引数がnullの場合は空文字を返す。
        /// 再帰でParentIdxを親に置き換えて続行する。
        /// ParentIdxが-1の場合でも、SubSystemDataTableには-1の
        /// インデックス値のレコードが存在するため、
        /// Indexをキーに検索をすることで、引数となるパラメータ用いて
        /// 再帰から抜け出すことが可能である。
        /// </summary>
        /// <param name="subSystemRow">取得対象のSubSystemRow</param>
        /// <returns></returns>
        public static string GetSubsystemFullPath(ModelDataSet.SubSystemRow subSystemRow)
        {
            // 引数チェック
            if (subSystemRow == null)
            {
                // This mirrors GetSubsystemFullPathReplaced segment by segment, except that each
                // segment comes from GetSubsystemName.
                return string.Empty;
            }

            // 格納用ストリング初期化
            string subsystemName = string.Empty;

            // 親がいるかどうか
            ModelDataSet.SubSystemRow parentRow = ModelDataSetUtil.GetParent(subSystemRow);

            // The same stopping rule applies: the chain ends only when GetParent returns null, so
            // ParentIdx links must be acyclic.
            if (parentRow == null)
            {
                // いない場合
                subsystemName = GetSubsystemName(subSystemRow);
            }
            else
            {
                // いる場合
                // 再帰して親名称を結合する。
                subsystemName = GetSubsystemFullPath(parentRow) + "/" + GetSubsystemName(subSystemRow);
            }

            return subsystemName;
        }


        /// <summary>
        /// 親となるSubSystemRowを取得する。
        /// 引数がnull、または親がいない場合はnullを返す。
        /// </summary>
        /// <param name="subSystemRow">取得対象に対し所属しているドメインクラス</param>
        /// <returns></returns>
        public static ModelDataSet.SubSystemRow GetParent(ModelDataSet.SubSystemRow subSystemRow)
        {
            // Null input gives null, which the full-path methods treat as having no parent.
            if (subSystemRow == null)
            {
                return null;
            }

            // Null remains the result when no row in the same table has an Index equal to this
            // row's ParentIdx.
            ModelDataSet.SubSystemRow parentRow = null;

            // Select文の組み立て
            string selectQuery = "Index=" + subSystemRow.ParentIdx.ToString();

            // Select文の結果
            ModelDataSet.SubSystemRow[] rows = subSystemRow.Table.Select(selectQuery) as ModelDataSet.SubSystemRow[];

            // The as-cast gives null when the array Select returns is not a SubSystemRow array;
            // that case is handled like an empty result. With several matches the first one wins.
            if (rows != null && rows.Length != 0)
            {
                parentRow = rows[0];
            }

            return parentRow;
        }

        /// <summary>
        /// dataRowが担うモデルのブロックRowを得る。
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="blockDataTable"></param>
        /// <returns></returns>
        public static ModelDataSet.BlockRow GetBlockRow(DataRow dataRow, ModelDataSet.BlockDataTable blockDataTable)
        {
            // A null row or a null table gives null rather than an exception.
            if (dataRow == null)
            {
                return null;
            }

            if (blockDataTable == null)
            {
                return null;
            }

            // The lookup key is two columns, e.g. BlkIdx 4 and SysIdx 1 give "Index=4 AND
            // SysIdx=1". The DataRow indexer throws if dataRow lacks either column.
            ModelDataSet.BlockRow blockRow = null;

            // Select文の組み立て
            string selectQuery = string.Format("{0}={1}", COLUMNNAME_INDEX, dataRow[COLUMNNAME_BLKIDX]);
            selectQuery += string.Format(" AND {0}={1}", COLUMNNAME_SYSIDX, dataRow[COLUMNNAME_SYSIDX]);

            // Select文の結果
            ModelDataSet.BlockRow[] rows = blockDataTable.Select(selectQuery) as ModelDataSet.BlockRow[];

            // As in GetParent, a failed array cast and an empty result both leave the row null,
            // and only the first match is returned.
            if (rows != null && rows.Length != 0)
            {
                blockRow = rows[0];
            }

            return blockRow;
        }

        /// <summary>
        /// DataRowと対象のタイプ名、識別子を受け取り、そのDataRowが計測ツールでサポートしているデータ型かどうか、
        /// また、不正な値でないかを検証する。
        /// サポートしているのならtrueを返す。そうでないならfalseを返す。
        /// 検証の結果が良くないのであれば、メッセージを標準異常に出力する。
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="type"></param>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public static bool ValidateDataRow(DataRow dataRow, string type, string identifier)
        {
            // The checks run in a fixed order. An unsupported data type throws; a bad index, a
            // complex flag or an unsupported fixed-point setting reports through Error and returns
            // false at the first failure.
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            // This is only an initial value required by the out parameter; the type found is not
            // used afterwards, only whether it was recognized.
            ModelDataType modelDataType = ModelDataType.Double;

            // A DataType missing from GetModelDataType's switch, including SS_FIXED_POINT, makes
            // this method throw rather than return false.
            if (!GetModelDataType(dataRow, out modelDataType))
            {
                throw UnsupportedDataTypeException.CreateException(dataRow);
            }

            // SysIdxとBlkIdxがともに-1の場合は不正なインデックスとする。
            int sysIdx = Convert.ToInt32(dataRow[COLUMNNAME_SYSIDX]);
            int blkIdx = Convert.ToInt32(dataRow[COLUMNNAME_BLKIDX]);
            // Only the pair -1/-1 is rejected; SysIdx -1 with BlkIdx 2, for example, passes this
            // check.
            if (sysIdx == -1 && blkIdx == -1)
            {
                // The message goes to Error.DetectBadElementError together with the row kind
                // (Signal or Parameter) and its identifier.
                Error.DetectBadElementError(Resources.Error_Reason_BadIndex, type, identifier);
                return false;
            }

            // SS_COMPLEXが有効かどうかを確認する。
            if (Convert.ToInt32(dataRow[COLUMNNAME_ISCOMPLEX]) > 0)
            {
                // 複素数をサポートしていない。
                Error.DetectBadElementError(Resources.Error_Reason_ComplexNotSupported, type, identifier);
                // Any IsComplex value above 0 rejects the row; 0 or negative passes.
                return false;
            }


            // FixPointの値が不正な値でないかを確認する。
            int fixedPointIdx = Convert.ToInt32(dataRow[COLUMNNAME_FIXEDPOINTIDX]);
            // Because && short-circuits, a FixedPointIdx of -1 or less skips the fixed-point
            // check. Otherwise the row must belong to a table inside a ModelDataSet, since the
            // cast and the FixedPoint lookup depend on it.
            if (fixedPointIdx > -1 && !ModelDataSetUtil.ValidateFixedPointRow(((ModelDataSet)dataRow.Table.DataSet).FixedPoint[fixedPointIdx]))
            {
                // サポートしていない固定小数点の設定である。
                Error.DetectBadElementError(Resources.Error_Reason_UnsupportedFixedPoint, type, identifier);
                return false;
            }

            // Reaching here means the type is recognized, the indices are not both -1, the row is
            // not complex, and any referenced fixed-point setting is supported.
            return true;
        }

        /// <summary>
        /// 渡されたパラメータの必要最低限の検査を満たしているかを確認する。満たしているならtrueを返し、そうでないならfalseを返す。nullはえらー
        /// ValidateDataRowを呼び出す。
        /// </summary>
        /// <param name="parameterRow"></param>
        /// <returns></returns>
        public static bool ValidateParameterRow(ModelDataSet.ParameterRow parameterRow)
        {
            // Identifier is read before ValidateDataRow runs, so a null parameterRow fails with a
            // null reference exception here, not with the ArgumentNullException inside
            // ValidateDataRow.
            return ModelDataSetUtil.ValidateDataRow(parameterRow, ModelDataSetUtil.TYPE_PARAMETER, parameterRow.Identifier);
        }

        /// <summary>
        /// DataRowオブジェクトのDataType値からModelDataTypeに変換して返す。
        /// Double型には文字列として"SS_DOUBLE"が格納されている。<br />
        /// Int8 INT8型には文字列として"SS_INT8"が格納されている。<br />
        /// UInt8 UINT8型には文字列として"SS_UINT8"が格納されている。<br />
        /// Int16 INT16型には文字列として"SS_INT16"が格納されている。<br />
        /// UInt16 UINT16型には文字列として"SS_UINT16"が格納されている。<br />
        /// Int32 INT32型には文字列として"SS_INT32"が格納されている。<br />
        /// UInt32 UINT32型には文字列として"SS_UINT32"が格納されている。<br />
        /// Single 独自拡張の単精度浮動小数点型には文字列として"SS_SINGLE"が格納されている。<br />
        /// </summary>
        /// <returns></returns>
        public static bool GetModelDataType(DataRow dataRow, out ModelDataType modelDataType)
        {
            // Null gives false with Double as a placeholder, since an out parameter must always be
            // assigned.
            if (dataRow == null)
            {
                modelDataType = ModelDataType.Double;
                return false;
            }

            // Convert.ToString turns DBNull into an empty string, which lands in default. Matching
            // is exact and case-sensitive, so "ss_double" is not recognized.
            switch (Convert.ToString(dataRow[COLUMNNAME_DATATYPE]))
            {
                case DATATYPE_DOUBLE:
                    modelDataType = ModelDataType.Double;
                    break;
                case DATATYPE_SINGLE:
                    modelDataType = ModelDataType.Single;
                    break;
                case DATATYPE_INT8:
                    modelDataType = ModelDataType.Int8;
                    break;
                case DATATYPE_UINT8:
                    modelDataType = ModelDataType.UInt8;
                    break;
                case DATATYPE_INT16:
                    modelDataType = ModelDataType.Int16;
                    break;
                case DATATYPE_UINT16:
                    modelDataType = ModelDataType.UInt16;
                    break;
                case DATATYPE_INT32:
                    modelDataType = ModelDataType.Int32;
                    break;
                case DATATYPE_UINT32:
                    modelDataType = ModelDataType.UInt32;
                    break;
                case DATATYPE_BOOLEAN:
                    modelDataType = ModelDataType.Boolean;
                    break;
                // SS_FIXED_POINT and any other string end here; Double is only a filler value, and
                // callers must check the false return.
                default:
                    modelDataType = ModelDataType.Double;
                    return false;
            }
            return true;
        }

        /// <summary>
        /// DataRowオブジェクトのDataType値からMATLABが定める文字列に変換して返す。
        /// </summary>
        /// <returns></returns>
        public static string GetMATLABDataType(DataRow dataRow)
        {
            // A null row gives an empty string, the same value an unknown type gives.
            if (dataRow == null)
            {
                return string.Empty;
            }

            return GetMATLABDataType(Convert.ToString(dataRow[COLUMNNAME_DATATYPE]));
        }

        /// <summary>
        /// モデル計装情報のデータ型からMATLABが定める文字列に変換して返す。
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static string GetMATLABDataType(string dataType)
        {
            // SS_FIXED_POINT and unknown strings have no case and give an empty string, e.g.
            // "SS_INT16" gives "int16_T".
            switch (dataType)
            {
                case DATATYPE_DOUBLE:
                    return MATLABDATATYPE_DOUBLE;
                case DATATYPE_SINGLE:
                    return MATLABDATATYPE_SINGLE;
                case DATATYPE_INT8:
                    return MATLABDATATYPE_INT8;
                case DATATYPE_UINT8:
                    return MATLABDATATYPE_UINT8;
                case DATATYPE_INT16:
                    return MATLABDATATYPE_INT16;
                case DATATYPE_UINT16:
                    return MATLABDATATYPE_UINT16;
                case DATATYPE_INT32:
                    return MATLABDATATYPE_INT32;
                case DATATYPE_UINT32:
                    return MATLABDATATYPE_UINT32;
                case DATATYPE_BOOLEAN:
                    return MATLABDATATYPE_BOOLEAN;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// ParameterRowが担うパラメータの次元を示す整数配列を返す。
        /// 配列の長さはかならず２であり、０番目はサイズ１、１番目はサイズ２を担う。
        /// </summary>
        /// <param name="parameterRow"></param>
        /// <returns></returns>
        public static int[] GetArraySize(ModelDataSet.ParameterRow parameterRow)
        {
            // The defaults treat the parameter as one row of ColSize*RowSize elements; they are
            // kept whenever Dimensions does not parse into exactly two numbers.
            int size1 = 1;
            int size2 = parameterRow.ColSize * parameterRow.RowSize;

            // Reading Dimensions is inside the try, so any failure there or during parsing is
            // swallowed and falls back to the defaults.
            try
            {
                // Example: "[2, 3]" is trimmed to "2, 3" and split into "2" and " 3";
                // Convert.ToInt32 accepts the surrounding space, giving {2, 3}.
                string[] temp = parameterRow.Dimensions.TrimStart(new char[] { ' ', '[' }).TrimEnd(new char[] { ' ', ']' }).Split(new char[] { ',' });

                // A single value such as "[6]" splits into one item, so the default {1,
                // ColSize*RowSize} is returned.
                if (temp.Length == 2)
                {
                    // The values are assigned one at a time, so "[2, x]" sets size1 to 2, then
                    // throws on "x", and returns {2, ColSize*RowSize}.
                    size1 = Convert.ToInt32(temp[0]);
                    size2 = Convert.ToInt32(temp[1]);
                }
            }
            catch (Exception)
            {
            }

            return new int[] { size1, size2 };
        }

        /// <summary>
        /// signalRowが担う信号の配列のサイズを返す。
        /// </summary>
        /// <returns></returns>
        public static int GetArraySize(ModelDataSet.SignalRow signalRow)
        {
            // This is the flat element count, e.g. ColSize 3 and RowSize 4 give 12; a null row
            // throws.
            return signalRow.ColSize * signalRow.RowSize;
        }

        /// <summary>
        /// dataRowが担うデータの配列のサイズを返す。
        /// </summary>
        /// <returns></returns>
        public static int GetArraySize(DataRow dataRow)
        {
            // Both columns must exist and convert to integers, or the indexer or Convert throws;
            // no null check is made here.
            int rowSize = Convert.ToInt32(dataRow[COLUMNNAME_ROWSIZE]);
            int colSize = Convert.ToInt32(dataRow[COLUMNNAME_COLSIZE]);
            return colSize * rowSize;
        }

        /// <summary>
        /// signalRowが担う信号が計測ツールでサポートしているものであればtrueを返す。
        /// そでないならfalse.
        /// </summary>
        /// <param name="signalRow"></param>
        /// <returns></returns>
        public static bool ValidateSignalRow(ModelDataSet.SignalRow signalRow)
        {
            // Identifier is evaluated before the call, so a null signalRow throws a null reference
            // exception before ValidateDataRow's null check.
            return ModelDataSetUtil.ValidateDataRow(signalRow, ModelDataSetUtil.TYPE_SIGNAL, signalRow.Identifier);
        }

        /// <summary>
        /// ModelRowのVersion値と、対応するRTWのバージョンを解析し、Version型で返す。
        /// </summary>
        /// <returns></returns>
        public static Version GetRTWFileVersion(ModelDataSet.ModelRow modelRow)
        {
            // ExtractRTWFileVersion first pulls the version text from the model's Version field,
            // and GetRTWFileVersion turns that text into a Version.
            return CommonUtil.GetRTWFileVersion(CommonUtil.ExtractRTWFileVersion(modelRow.Version));
        }

        /// <summary>
        /// モニタ可能な外部信号の数を返す。
        /// </summary>
        public static int GetUpperLimitMonitorDataCount(ModelDataSet.ModelRow modelRow)
        {
            // The row access is inside the try, so a null modelRow, a missing value or a
            // non-numeric value such as "abc" all give -1, while "64" gives 64.
            try
            {
                if (!string.IsNullOrEmpty(modelRow.SigMax))
                {
                    return Convert.ToInt32(modelRow.SigMax);
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// モニタ可能な外部信号の数を返す。
        /// </summary>
        public static int GetUpperLimit2DMonitorDataCount(ModelDataSet.ModelRow modelRow)
        {
            // The rule is the same as GetUpperLimitMonitorDataCount, applied to _2DSigMax; -1
            // means no usable limit.
            try
            {
                if (!string.IsNullOrEmpty(modelRow._2DSigMax))
                {
                    return Convert.ToInt32(modelRow._2DSigMax);
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// モニタ可能なモデルパラメータの数を返す。
        /// </summary>
        public static int GetUpperLimitModelParameterCount(ModelDataSet.ModelRow modelRow)
        {
            // The rule is the same again for PrmMax, so any failure to read or convert the value
            // gives -1.
            try
            {
                if (!string.IsNullOrEmpty(modelRow.PrmMax))
                {
                    return Convert.ToInt32(modelRow.PrmMax);
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// 対象のDataRowが担うデータの識別子を返す。
        /// </summary>
        public static string GetIdentifier(DataRow dataRow)
        {
            // A null row gives an empty string; a row without an Identifier column throws from the
            // indexer.
            if (dataRow == null)
            {
                return string.Empty;
            }

            return Convert.ToString(dataRow[COLUMNNAME_IDENTIFIER]);
        }

        /// <summary>
        /// ModelRowのModelChecksumを取得する
        /// </summary>
        /// <returns></returns>
        public static string[] GetChecksum(ModelDataSet.ModelRow modelRow)
        {
            // Items are split on commas but not trimmed, so spaces around a value stay in the
            // returned string.
            string[] temporaryChecksum = modelRow.ModelChecksum.Split(new char[] { ',' });

            // 以下のようにして値が入った配列が返ってくる
            // | item | e.g.                  |
            // | ---- |          ---          |
            // | [0]  |    3630891568         |
            // | [1]  |     368179309         |
            // | [2]  |    2836438915         |
            // | [3]  |    1355427127         |
            // | [4]  |    1952183868         |

            // そのうち、[0]～[4]には、"U"が後ろに付いているため、
            // これを取る
            for (int i = 0; i < temporaryChecksum.Length; ++i)
            {
                // "U"がついてるかどうかを判定し、ついていたなら除去する
                // 結果は以下の通り
                // | item | e.g.                  |
                // | ---- |          ---          |
                // | [0]  |    3630891568         |
                // | [1]  |     368179309         |
                // | [2]  |    2836438915         |
                // | [3]  |    1355427127         |
                // | [4]  |    1952183868         |
                if (temporaryChecksum[i].EndsWith("U"))
                {
                    // TrimEnd removes every trailing U, e.g. "3630891568U" becomes "3630891568"
                    // and "12UU" becomes "12"; items without a U are left unchanged.
                    temporaryChecksum[i] = temporaryChecksum[i].TrimEnd(new char[] { 'U' });
                }
            }
            // The count of items follows the count of commas in ModelChecksum; nothing checks that
            // the count matches any expected length.
            return temporaryChecksum;
        }

        /// <summary>
        /// ParameterRowのValueを取得する
        /// </summary>
        /// <returns></returns>
        public static double[] GetValue(ModelDataSet.ParameterRow parameterRow)
        {
            // A null parameterRow or a null Value throws here, because no checks guard this
            // method.
            string[] temporaryArray = parameterRow.Value.Split(new char[] { ',' });
            // 以下のようにして値が入った配列が返ってくる
            // | item | e.g.                  |
            // | ---- |          ---          |
            // | [0]  |    { 0.0               |
            // | [1]  |     0.20000000000003  |
            // | [2]  |     0.12578125000003  |
            // | [3]  |     0.00003000000001  |
            // | [4]  |     0 }               |

            // 配列のうち、[0]には","を抜いた後に"{" が、[4]には","を抜いた後に"}"　がついているため、これを取る
            char[] charactersToRemove = new char[] { ' ', '{', '}', '[', ']' };
            // Each comma-separated item adds exactly one entry, so the result length always equals
            // the item count, with 0 used for items that cannot be read.
            List<double> list = new List<double>();

            for (int i = 0; i < temporaryArray.Length; ++i)
            {
                // "[", "]"と" "がつくので除去して、数値に変換
                // 結果は以下の通り
                // | item | e.g.                  |
                // | ---- |          ---          |
                // | [0]  |    0.0                 |
                // | [1]  |     0.20000000000003  |
                // | [2]  |     0.12578125000003  |
                // | [3]  |     0.00003000000001  |
                // | [4]  |     0                 |
                string currentString = temporaryArray[i].Trim(charactersToRemove);

                // Example: "{ 0.0, 3u, 1.5F, x }" gives "0.0", "3u", "1.5F" and "x" after
                // trimming; ToUpper makes the check case-insensitive, so "3u" becomes "3" and
                // "1.5F" becomes "1.5".
                if (currentString.ToUpper().EndsWith("U") || currentString.ToUpper().EndsWith("F"))
                {
                    // Only one character is dropped, so a value ending in "UL" keeps its last
                    // letter removed but not the U.
                    currentString = currentString.Substring(0, currentString.Length - 1);
                }

                // Whether text counts as a number is decided by CommonUtil.IsNumeric; items that
                // fail, such as "x" in the example, are stored as 0 rather than skipped.
                if (CommonUtil.IsNumeric(currentString))
                {
                    list.Add(Convert.ToDouble(currentString));
                }
                else
                {
                    list.Add(0);
                }
            }
            // For the example above the result is {0.0, 3, 1.5, 0}.
            return list.ToArray();
        }
    }
}
