namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// セグメント固有情報Vo
    /// </summary>
    public class SegmentInfo
    {
        /// <summary>
        /// 送信先インデックス(0～799)
        /// </summary>
        public int TransferIndex { set; get; }

        /// <summary>
        /// パターンファイル情報
        /// </summary>
        public PatternFileInfo PatternInfo { set; get; }

        /// <summary>
        /// チャネル情報
        /// </summary>
        public ChInfo ChInfo { set; get; }

        /// <summary>
        /// 停止条件
        /// </summary>
        public StopConditionInfo StopCondition { set; get; }

        /// <summary>
        /// バッファサイズ[byte]
        /// </summary>
        public int BufferSize { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SegmentInfo()
        {
            // Every new segment starts at index 0, so several defaulted segments fail the
            // duplicate-index check.
            TransferIndex = 0;
            PatternInfo = new PatternFileInfo();
            ChInfo = new ChInfo();
            StopCondition = new StopConditionInfo();
            // Integer division runs first: 1024 / 83 = 12, so the default is 12 * 1024 * 1024 =
            // 12,582,912 bytes (12 MB).
            BufferSize = DLComponentConst.MaxBufferSizeMB / 83 * 1024 * 1024;
        }
    }
}
