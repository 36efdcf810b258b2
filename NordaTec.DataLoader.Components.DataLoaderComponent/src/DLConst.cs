/*
 * Fixed values for the data loader component: supported protocol version, command and data ports,
 * command receive timeout, and size limits for users, channels, trigger channels, checksums and
 * display columns.
 */
namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    static class DLConst
    {
        public const int HostVer = 3;		        // サポートするプラットフォーム・プロトコルバージョン

        public const int CommandPort = 40001;		// コマンド通信ポート
        public const int DataPort = 40002;		// データ通信ポート

        /// <summary>
        /// Whole seconds, not milliseconds.
        /// </summary>
        public const int TimeOutSec = 5;			// コマンド受信時タイムアウト(秒)
        public const ushort u16MaxUserNumber = 100;
        public const ushort u16ChNumber = 1000;		// extensible: 100
        public const ushort u16AcqTriggerChNumber = 10;	// extensible: 10
        public const ushort u16ChecksumNumber = 4;       // チェックサムの数。モデルを含む自動コード生成機組込みに隣接している
        public const ushort u16MaxColNum = 1024;        // 表示用配列に読み込むコラム(信号)数(Addinの信号の最大数よりも大きく設定)
    }
}
