using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// MATファイル情報Vo
    /// </summary>
    public class MatFileInfo
    {
        /// <summary>
        /// MAT変数情報リスト
        /// </summary>
        public List<MatVarInfo> VarList { set; get; }

        /// <summary>
        /// エラー番号
        /// </summary>
        public int ErrNum { set; get; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMsg { set; get; }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MatFileInfo()
        {
            // Starts with no variables and error number 0, which GetErrMsg treats as no error.
            VarList = new List<MatVarInfo>();
            ErrNum = 0;
            ErrMsg = "";
        }
    }
}
