using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// MDFグループ情報Vo
    /// </summary>
    public class MdfGroupInfo
    {
        /// <summary>
        /// グループID
        /// </summary>
        public int GroupId { set; get; }

        /// <summary>
        /// グループ名
        /// </summary>
        public string GroupName { set; get; }

        /// <summary>
        /// チャネル数
        /// </summary>
        public int NumChs { set; get; }

        /// <summary>
        /// チャネル名リスト
        /// </summary>
        public List<string> ChNameList { set; get; }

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
        public MdfGroupInfo()
        {
            // ErrNum 0 counts as success for DLComponentError.GetErrMsg, which returns an empty
            // message for it.
            GroupId = 0;
            GroupName = "";
            NumChs = 0;
            ChNameList = new List<string>();
            ErrNum = 0;
            ErrMsg = "";
        }
    }
}
