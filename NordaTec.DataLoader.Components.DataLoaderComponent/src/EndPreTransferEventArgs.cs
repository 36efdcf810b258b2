using System;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// 事前送信終了イベント引数
    /// </summary>
    public class EndPreTransferEventArgs : EventArgs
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
