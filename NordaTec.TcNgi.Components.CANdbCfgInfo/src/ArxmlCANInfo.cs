/*
 * Holds one ARXML port's settings and the frames read for it. The protected copy constructor
 * chains to the default one, so FrameList is a new dictionary filled with cloned frames. Key is
 * rebuilt from FileName and PortName on every read and returned as the same instance each time.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // Port情報定義
    public class ArxmlCANInfo : ICloneable
    {
        /// <summary>
        /// Reused key instance, refreshed in place by the getter rather than replaced.
        /// </summary>
        private ArxmlCANKey key = new ArxmlCANKey();

        public ArxmlCANInfo()
        {
            PortName = "";
            ControllerName = "";
            ChName = "";
            ClusterName = "";
            FilePath = "";
            FileName = "";
            FrameList = new Dictionary<ArxmlCANFrameKey, ArxmlCANFrameInfo>();
        }

        // ディープコピー用のコンストラクタ
        protected ArxmlCANInfo(ArxmlCANInfo other) : this()        // 他のコンストラクタを呼び出す
        {
            // The setter only writes into the private key, and the getter rereads FileName and
            // PortName copied below, so those two properties decide the key.
            Key = (ArxmlCANKey)other.Key.Clone();
            PortName = other.PortName;
            ControllerName = other.ControllerName;
            ChName = other.ChName;
            ClusterName = other.ClusterName;
            FilePath = other.FilePath;
            FileName = other.FileName;

            // Frame values are cloned, but the ArxmlCANFrameKey objects are the same references as
            // in the source dictionary.
            foreach(var frame in other.FrameList.Keys)
            {
                this.FrameList.Add(frame, (ArxmlCANFrameInfo)other.FrameList[frame].Clone());
            }
        }

        // 共通の情報
        public string PortName { set; get; }
        public string ControllerName { set; get; }
        public string ChName { set; get; }          // ASWから見たControler名
        public string ClusterName { set; get; }
        public string FilePath { set; get; }         // ARXMLファイルパス
        public string FileName { set; get; }         // ARXMLファイル名

        public Dictionary<ArxmlCANFrameKey, ArxmlCANFrameInfo> FrameList { set; get; }

        /// <summary>
        /// Assigning Key leaves FileName and PortName unchanged.
        /// </summary>
        public ArxmlCANKey Key
        {
            set
            {
                key.FileName = value.FileName;
                key.PortName = value.PortName;
            }

            get
            {
                key.FileName = this.FileName;
                key.PortName = this.PortName;

                return key;
            }
        }

        // ディープコピー
        public object Clone()
        {
            return new ArxmlCANInfo(this);
        }
    }
}
