/*
 * Defines the project's data type tokens and maps each numeric and boolean one to the MATLAB C
 * type name used in generated declarations; GetMATLABDataType is the only conversion, and
 * HeaderDefinitionText.MATLABDataType relies on it. The remaining constants name table columns and
 * the Signal and Parameter kinds as plain strings.
 */
using System;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// モデルデータ情報ユーティリティクラス
    /// </summary>
    internal class ModelDataSetUtil
    {
        // MATLAB規定のモデルデータ型情報
        #region モデルデータ型情報(MATLAB)
        private const string MATLABDATATYPE_DOUBLE = "real_T";
        /// <summary>
        /// Each MATLAB name pairs with the project token of the same width and signedness, as the
        /// switch in GetMATLABDataType shows.
        /// </summary>
        private const string MATLABDATATYPE_SINGLE = "real32_T";
        private const string MATLABDATATYPE_INT8 = "int8_T";
        private const string MATLABDATATYPE_UINT8 = "uint8_T";
        private const string MATLABDATATYPE_INT16 = "int16_T";
        private const string MATLABDATATYPE_UINT16 = "uint16_T";
        private const string MATLABDATATYPE_INT32 = "int32_T";
        private const string MATLABDATATYPE_UINT32 = "uint32_T";
        /// <summary>
        /// boolean_T is the target for SS_BOOLEAN; no MATLAB name is listed here for the
        /// fixed-point token.
        /// </summary>
        private const string MATLABDATATYPE_BOOLEAN = "boolean_T";
        #endregion // モデルデータ型情報(MATLAB)

        // Project規定のモデルデータ型情報
        #region モデルデータ型情報(Project)
        /// <summary>
        /// double
        /// </summary>
        public const string DATATYPE_DOUBLE = "SS_DOUBLE";

        /// <summary>
        /// float
        /// </summary>
        public const string DATATYPE_SINGLE = "SS_SINGLE";

        /// <summary>
        /// int8_t
        /// </summary>
        public const string DATATYPE_INT8 = "SS_INT8";

        /// <summary>
        /// uint8_t
        /// </summary>
        public const string DATATYPE_UINT8 = "SS_UINT8";

        /// <summary>
        /// int16_t
        /// </summary>
        public const string DATATYPE_INT16 = "SS_INT16";

        /// <summary>
        /// uint16_t
        /// </summary>
        public const string DATATYPE_UINT16 = "SS_UINT16";

        /// <summary>
        /// int32_t
        /// </summary>
        public const string DATATYPE_INT32 = "SS_INT32";

        /// <summary>
        /// uint32_t
        /// </summary>
        public const string DATATYPE_UINT32 = "SS_UINT32";

        /// <summary>
        /// boolean_T
        /// </summary>
        public const string DATATYPE_BOOLEAN = "SS_BOOLEAN";

        /// <summary>
        /// 固定小数
        /// </summary>
        public const string DATATYPE_FIXED_POINT = "SS_FIXED_POINT";
        #endregion // モデルデータ型情報(Project)

        // カラム格納値定数
        #region カラム格納値定数
        /// <summary>
        /// インデックス
        /// </summary>
        private const string COLUMNNAME_INDEX = "Index";

        /// <summary>
        /// データ型
        /// </summary>
        private const string COLUMNNAME_DATATYPE = "DataType";

        /// <summary>
        /// 固定小数インデックス
        /// </summary>
        private const string COLUMNNAME_FIXEDPOINTIDX = "FixedPointIdx";

        /// <summary>
        /// ブロックインデックス
        /// </summary>
        private const string COLUMNNAME_BLKIDX = "BlkIdx";

        /// <summary>
        /// サブシステムインデックス
        /// </summary>
        private const string COLUMNNAME_SUBSYSIDX = "SubSysIdx";

        /// <summary>
        /// システムインデックス
        /// </summary>
        private const string COLUMNNAME_SYSIDX = "SysIdx";

        /// <summary>
        /// 識別子
        /// </summary>
        private const string COLUMNNAME_IDENTIFIER = "Identifier";

        /// <summary>
        /// 列サイズ
        /// </summary>
        private const string COLUMNNAME_COLSIZE = "ColSize";

        /// <summary>
        /// 行サイズ
        /// </summary>
        private const string COLUMNNAME_ROWSIZE = "RowSize";

        /// <summary>
        /// ソース内のID
        /// </summary>
        private const string COLUMNNAME_IDINSOURCE = "IDInSource";

        /// <summary>
        /// MDインデックス
        /// </summary>
        private const string COLUMNNAME_MDINDEX = "MDIndex";

        /// <summary>
        /// 複素数
        /// </summary>
        private const string COLUMNNAME_ISCOMPLEX = "IsComplex";

        /// <summary>
        /// 種別Type(Signal)
        /// </summary>
        private const string TYPE_SIGNAL = "Signal";

        /// <summary>
        /// 種別Type(Parameter)
        /// </summary>
        private const string TYPE_PARAMETER = "Parameter";
        #endregion // カラム格納値定数

        /// <summary>
        /// データ型を取得
        /// </summary>
        /// <param name="dataType">データ型</param>
        /// <returns>データ型(MATLAB)</returns>
        public static string GetMATLABDataType(string dataType)
        {
            // A string switch compares with ordinal, case-sensitive equality, so "ss_double"
            // matches nothing and a null dataType goes straight to default.
            switch (dataType)
            {
                // SS_DOUBLE gives real_T and SS_SINGLE gives real32_T; the integer tokens map onto
                // the matching intN_T or uintN_T name.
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
                // SS_FIXED_POINT has no case, so fixed-point data falls through here just like
                // unknown tokens.
                default:
                    break;
            }
            // An empty result means no MATLAB type applies; a declaration built from it lacks its
            // type name.
            return string.Empty;
        }
    }
}
