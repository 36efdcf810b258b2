namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// MAT変数情報Vo
    /// </summary>
    public class MatVarInfo
    {
        /// <summary>
        /// 変数ID
        /// </summary>
        public int VarId { set; get; }

        /// <summary>
        /// 変数名
        /// </summary>
        public string VarName { set; get; }

        /// <summary>
        /// 行数
        /// </summary>
        public int NumRows { set; get; }

        /// <summary>
        /// 列数
        /// </summary>
        public int NumCols { set; get; }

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
        public MatVarInfo()
        {
            // ErrNum 0 here also reads as success in DLComponentError.GetErrMsg.
            VarId = 0;
            VarName = "";
            NumRows = 0;
            NumCols = 0;
            ErrNum = 0;
            ErrMsg = "";
        }
    }
}
