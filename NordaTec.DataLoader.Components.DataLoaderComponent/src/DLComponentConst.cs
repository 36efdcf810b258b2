namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// DLコンポーネント定数クラス
    /// </summary>
    public class DLComponentConst
    {
        /// <summary>
        /// 最大送信数
        /// </summary>
        public const int MaxTransferNum = 800;

        /// <summary>
        //最大チャネル数
        /// </summary>
        public const int MaxChNum = 1000;

        /// <summary>
        //最大カラム数
        /// </summary>
        public const int MaxColNum = 1024;

        /// <summary>
        //最大パターンファイル数
        /// </summary>
        public const int MaxPatternFileNum = 100;

        /// <summary>
        //最大トリガー数
        /// </summary>
        public const int MaxTriggerNum = 10;
                
        /// <summary>
        /// グループ名バッファサイズ
        /// </summary>
        public const int GroupNameBufferSize = 32;

        /// <summary>
        /// チャネル名バッファサイズ
        /// </summary>
        public const int ChNameBufferSize = 32;
                
        /// <summary>
        /// 最小バッファサイズ[MB]
        /// </summary>
        public const int MinBufferSizeMB = 1;

        /// <summary>
        /// 最大バッファサイズ[MB]
        /// </summary>
        public const int MaxBufferSizeMB = 1024;

        /// <summary>
        /// 最小データ送信周期[ms]
        /// </summary>
        public const int MinDataSendPeriodMS = 1;

        /// <summary>
        /// 最大データ送信周期[ms]
        /// </summary>
        public const int MaxDataSendPeriodMS = 1000;
    }
}
