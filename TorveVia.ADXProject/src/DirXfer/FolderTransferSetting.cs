/*
 * Holds one serializable grid row of folder transfer settings: when to transfer, the source and
 * destination folder paths, and a file filter. The destination and filter have preset defaults.
 */
using System;

using TorveVia.Interface;
using TorveVia.Interface.Enum.DirXfer;

using Properties = TorveVia.ADXProject.Properties;

namespace TorveVia.ADXProject.DirXfer
{
    [Serializable]
    public class FolderTransferSetting
    {
        public FolderTransferSetting()
        {

        }

        /// <summary>
        /// This constructor sets no filter, so Filefilter keeps its *.* default.
        /// </summary>
        public FolderTransferSetting(TorveVia.Interface.Enum.DirXfer.TransferTimingEnum timing, string sourceDirPath, string destDirPath)
        {
            this.TransferTiming = timing;
            this.SourceDirPath = sourceDirPath;
            this.DestDirPath = destDirPath;
        }

        public TransferTimingEnum TransferTiming { get; set; }
        public string SourceDirPath { get; set; }
        public string DestDirPath { get; set; } = "/home/and/";
        public string Filefilter { get; set; } = "*.*";
    }
}
