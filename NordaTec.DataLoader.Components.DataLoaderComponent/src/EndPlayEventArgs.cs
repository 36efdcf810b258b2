using System;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// 送信再生終了イベント引数
    /// </summary>
    public class EndPlayEventArgs : EventArgs
    {
        /// <summary>
        /// 送信先インデックス
        /// </summary>
        public int TransferIndex { get; set; }

        /// <summary>
        /// エラー番号
        /// </summary>
        public int ErrNum { get; set; }

    }
}
