/*
 * Holds one CAN database file's path, name, hash, RawData flag and the messages read from it.
 * MsgList uses the default comparer, so a message lookup relies on CANMsgKey's Equals and
 * GetHashCode over name and ID.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // 仕様書に乗っているパラメータを入れる事にしておく
    public class CANdbFileInfo : ICloneable
    {
        private string filePath = "";
        private string fileName = "";
        private string hash = "";
        private bool rawData;
        private Dictionary<CANMsgKey, CANMsgInfo> msgList = new Dictionary<CANMsgKey, CANMsgInfo>();

        public string FilePath
        {
            set { filePath = value; }
            get { return filePath; }
        }

        /// <summary>
        /// CANMsgInfo.GetMsgInfo matches the second part of a path against this name.
        /// </summary>
        public string FileName
        {
            set { fileName = value; }
            get { return fileName; }
        }

        public string Hash
        {
            set { hash = value; }
            get { return hash; }
        }

        public bool RawData
        {
            set { rawData = value; }
            get { return rawData; }
        }

        public Dictionary<CANMsgKey, CANMsgInfo> MsgList
        {
            set { msgList = value; }
            get { return msgList; }
        }

        /// <summary>
        /// Builds a new object with its own MsgList; each message is cloned, while the CANMsgKey
        /// objects are shared with the source.
        /// </summary>
        public object Clone()
        {
            CANdbFileInfo clone = new CANdbFileInfo();
            clone.FilePath = FilePath;
            clone.FileName = FileName;
            clone.Hash = Hash;
            clone.RawData = RawData;
            Dictionary<CANMsgKey, CANMsgInfo> src = this.MsgList;
            Dictionary<CANMsgKey, CANMsgInfo> dest = clone.MsgList;
            foreach (CANMsgKey key in src.Keys)
            {
                dest.Add(key, (CANMsgInfo)src[key].Clone());
            }

            return clone;
        }

        // ファイルパスではなくファイル名を返す
        public override string ToString()
        {
            return FileName;
        }
    }
}
