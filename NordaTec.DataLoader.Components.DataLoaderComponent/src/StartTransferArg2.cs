using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// 送信開始Vo
    /// </summary>
    public class StartTransferArg2
    {
        /// <summary>
        /// IPアドレス
        /// </summary>
        public string IPAddress { set; get; }

        /// <summary>
        /// ターゲットアプリ(RTモジュール)ファイルパス
        /// </summary>
        public string RTModuleFilePath { set; get; }

        /// <summary>
        /// セグメント情報リスト
        /// </summary>
        public List<SegmentInfo> SegmentList { set; get; }

        /// <summary>
        /// ループ回数
        /// </summary>
        public int LoopCount { set; get; }

        /// <summary>
        /// データ送信周期[ms]
        /// </summary>
        public int DataSendPeriod { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StartTransferArg2()
        {
            // RTModuleFilePath is not initialised here, so it stays null unless the caller sets
            // it.
            IPAddress = "";
            SegmentList = new List<SegmentInfo>();
            LoopCount = 0;
            // Same 20 ms default as StartTransferArg, within the 1 to 1000 ms period range.
            DataSendPeriod = 20;
        }
    }
}
