using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// 送信開始Vo
    /// </summary>
    public class StartTransferArg
    {
        /// <summary>
        /// 送信先インデックス
        /// </summary>
        public int TransferIndex { set; get; }

        /// <summary>
        /// IPアドレス
        /// </summary>
        public string IPAddress { set; get; }

        /// <summary>
        /// ターゲットアプリ(RTモジュール)ファイルパス
        /// </summary>
        public string RTModuleFilePath { set; get; }

        /// <summary>
        /// パターンファイルリスト
        /// </summary>
        public List<PatternFileInfo> PatternFileList { set; get; }

        /// <summary>
        /// ループ回数
        /// </summary>
        public int LoopCount { set; get; }

        /// <summary>
        /// チャネル情報リスト
        /// </summary>
        public List<ChInfo> ChInfoList { set; get; }

        /// <summary>
        /// 開始条件
        /// </summary>
        public StartConditionInfo StartCondition { set; get; }

        /// <summary>
        /// 停止条件
        /// </summary>
        public StopConditionInfo StopCondition { set; get; }

        /// <summary>
        /// バッファサイズ[byte]
        /// </summary>
        public int BufferSize { set; get; }

        /// <summary>
        /// データ送信周期[ms]
        /// </summary>
        public int DataSendPeriod { set; get; }

        /// <summary>
        /// デバッグ用のプログラム内部ステータス出力有無
        /// </summary>
        public bool OutputStatusForDebug { set; get; }

        /// <summary>
        /// デバッグ用のプログラム内部ステータスの出力フォルダのパス
        /// </summary>
        public string OutputDirForDebug { set; get; }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StartTransferArg()
        {
            // Index 0 is a valid target, so a caller that never sets it collides with any other
            // default-built argument.
            TransferIndex = 0;
            IPAddress = "";
            RTModuleFilePath = "";
            PatternFileList = new List<PatternFileInfo>();
            LoopCount = 0;
            ChInfoList = new List<ChInfo>();
            StartCondition = new StartConditionInfo();
            StopCondition = new StopConditionInfo();
            // 256 * 1024 * 1024 = 268,435,456 bytes, inside the 1 to 1024 MB range declared in
            // DLComponentConst.
            BufferSize = 256 * 1024 * 1024;
            // 20 ms default send period, inside the 1 to 1000 ms range.
            DataSendPeriod = 20;
            // Debug status output is off by default, and OutputDirForDebug stays empty unless a
            // caller sets it.
            OutputStatusForDebug = false;
            OutputDirForDebug = "";
        }
    }
}
