using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// MDFファイル情報Vo
    /// </summary>
    public class MdfFileInfo
    {
        /// <summary>
        /// MDFグループ情報リスト
        /// </summary>
        public List<MdfGroupInfo> GroupList { set; get; }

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
        public MdfFileInfo()
        {
            // Starts with no groups and error number 0, which GetErrMsg treats as no error.
            GroupList = new List<MdfGroupInfo>();
            ErrNum = 0;
            ErrMsg = "";
        }
    }
}
