using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// パターンファイル情報Vo
    /// </summary>
    public class PatternFileInfo
    {
        /// <summary>
        /// パターンファイルのフルパス
        /// </summary>
        public string FilePath { set; get; }

        /// <summary>
        /// チャネル/グループのインデックス
        /// </summary>
        public int DataIndex { set; get; }

        /// <summary>
        /// データ名
        /// </summary>
        public string ChannelName { set; get; }

        /// <summary>
        /// チャネルソース文字列
        /// </summary>
        public string ChannelSource { set; get; }

        /// <summary>
        /// チャネルパス文字列
        /// </summary>
        public string ChannelPath { set; get; }

        /// <summary>
        /// グループ名
        /// </summary>
        public string GroupName { set; get; }

        /// <summary>
        /// グループソース文字列
        /// </summary>
        public string GroupSource { set; get; }

        /// <summary>
        /// グループパス文字列
        /// </summary>
        public string GroupPath { set; get; }

        /// <summary>
        /// Ｘ軸のカラム数
        /// </summary>
        public int ColXNum { set; get; }

        /// <summary>
        /// Ｙ軸のカラム数リスト
        /// </summary>
        public List<int> ColYNum { set; get; }

        /// <summary>
        /// データ開始行番号[0 - 最終行]
        /// </summary>
        public int NumSkipLines { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PatternFileInfo()
        {
            FilePath = "";
            DataIndex = 0;
            ChannelName = "";
            ChannelSource = "";
            ChannelPath = "";
            GroupName = "";
            GroupSource = "";
            GroupPath = "";
            // At least one X column is assumed; the Y column list starts empty and must be filled
            // per channel.
            ColXNum = 1;
            ColYNum = new List<int>();
            // Zero means data starts at the first row of the file.
            NumSkipLines = 0;
        }
    }
}
