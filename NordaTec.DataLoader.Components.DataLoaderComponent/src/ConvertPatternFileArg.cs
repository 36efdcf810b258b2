/*
 * Holds the input for a pattern-file conversion as two lists, source paths and data types.
 */
using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// パターンファイル変換Vo
    /// </summary>
    public class ConvertPatternFileArg
    {
        /// <summary>
        /// 変換対象パスのリスト
        /// </summary>
        public List<string> SrcPathList { set; get; }

        /// <summary>
        /// 変換対象データ型のリスト
        /// </summary>
        public List<DataTypes> DataTypeList { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConvertPatternFileArg()
        {
            // Both lists start empty, never null, so callers can Add without checks.
            SrcPathList = new List<string>();
            DataTypeList = new List<DataTypes>();
        }
    }
}
