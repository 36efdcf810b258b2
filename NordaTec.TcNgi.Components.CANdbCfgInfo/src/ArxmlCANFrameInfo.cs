/*
 * Holds one ARXML CAN frame's settings and its PDUs, and finds a frame by a slash-separated path.
 * The default constructor marks the logical, Tx, Rx and gateway indexes as unset with -1. The
 * protected copy constructor chains to the default one, so PduList starts empty before the cloned
 * PDUs are added. Key is rebuilt from Name, Id and GatewayId on every read. GetFrameInfo walks the
 * devices, channels, ports and frames in turn and returns the first frame whose channel label,
 * port name and frame name match the path.
 */
using System;
using System.Collections.Generic;
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // フレーム情報定義
    public class ArxmlCANFrameInfo : ICloneable
    {
        /// <summary>
        /// Single instance reused by the Key getter. It is refreshed in place and returned on each
        /// read, so a caller that holds it sees later changes unless it clones it.
        /// </summary>
        private ArxmlCANFrameKey key = new ArxmlCANFrameKey();

        public ArxmlCANFrameInfo()
        {
            LogicalArrayIndex = -1;
            TxIndex = -1;
            RxIndex = -1;
            Name = "";
            Id = 0;
            Format = MsgIDFormat.Standard;
            Length = 0;
            TxCANFD = false;
            RxCANFD = false;
            GatewayId = -1;
            Edited = 0;
            SortType = 0;
            PduList = new Dictionary<ArxmlCANPduKey, ArxmlCANPduInfo>();
        }

        // ディープコピー用のコンストラクタ
        protected ArxmlCANFrameInfo(ArxmlCANFrameInfo other) : this()        // 他のコンストラクタを呼び出す
        {
            // Key's setter only writes into the private key object, and the getter recomputes it
            // from Name, Id and GatewayId assigned below, so those three properties decide the
            // copy's key.
            Key = (ArxmlCANFrameKey)other.Key.Clone();
            LogicalArrayIndex = other.LogicalArrayIndex;
            TxIndex = other.TxIndex;
            RxIndex = other.RxIndex;
            Name = other.Name;
            Id = other.Id;
            Format = other.Format;
            Length = other.Length;
            TxCANFD = other.TxCANFD;
            RxCANFD = other.RxCANFD;
            GatewayId = other.GatewayId;
            Edited = other.Edited;
            SortType = other.SortType;

            // PduList is a new dictionary from this(), so the source's dictionary is not shared;
            // each PDU value is cloned, while the key objects are the same references as in the
            // source.
            foreach (var pdu in other.PduList.Keys)
            {
                this.PduList.Add(pdu, (ArxmlCANPduInfo)other.PduList[pdu].Clone());
            }
        }

        public int LogicalArrayIndex { set; get; } // インデックスを論理CANフレーム情報テーブルの格納順にする

        public int TxIndex { set; get; }         // Txで割り当てられたインデックス
        public int RxIndex { set; get; }         // Rxで割り当てられたインデックス
        public string Name { set; get; }
        public uint Id { set; get; }
        public MsgIDFormat Format { set; get; }
        public uint Length { set; get; }
        public bool TxCANFD { set; get; }
        public bool RxCANFD { set; get; }   //Rx側でのCAN-FDの扱い方
        public int GatewayId { set; get; } // GatewayのId
        public uint Edited { set; get; } // GUIでの成形データ格納先
        public int SortType { set; get; } // Signalの並び順
        public Dictionary<ArxmlCANPduKey, ArxmlCANPduInfo> PduList { set; get; }
        /// <summary>
        /// Assigning Key leaves Name, Id and GatewayId unchanged.
        /// </summary>
        public ArxmlCANFrameKey Key
        {
            set
            {
                key.Name = value.Name;
                key.ID = value.ID;
                key.GatewayId = value.GatewayId;
            }

            get
            {
                key.Name = this.Name;
                key.ID = this.Id;
                key.GatewayId = this.GatewayId;

                return key;
            }
        }

        // ディープコピー
        public object Clone()
        {
            return new ArxmlCANFrameInfo(this);
        }

        public static ArxmlCANFrameInfo GetFrameInfo(CANdbCfg candbcfg, string canName)
        {
            // The path has the form channel label/port name/frame name; for "A/B/C" the parts are
            // A, B and C, and any parts after the third are ignored.
            string[] frameParam = canName.Split('/');
            // ARXMLFrame is 2, so a path needs at least three parts; "A/B" gives Length 2 and
            // returns null because 2 <= 2.
            if (frameParam.Length <= (int)CANSigType.ARXMLFrame)
            {
                return null;
            }

            string chName = frameParam[0];
            string portName = frameParam[1];
            string frameName = frameParam[2];

            foreach (DevInfo info in candbcfg.DevList)
            {
                Dictionary<ushort, CANChInfo> chList = info.CANChList;
                foreach (CANChInfo chInfo in chList.Values)
                {
                    if (chInfo.Label != chName)
                    {
                        continue;
                    }

                    Dictionary<ArxmlCANKey, ArxmlCANInfo> arxmlList = chInfo.ArxmlList;
                    foreach (ArxmlCANInfo arxmlInfo in arxmlList.Values)
                    {
                        // ポート名が違う場合は次へ
                        if (arxmlInfo.PortName != portName)
                        {
                            continue;
                        }

                        Dictionary<ArxmlCANFrameKey, ArxmlCANFrameInfo> frameList = arxmlInfo.FrameList;
                        foreach (ArxmlCANFrameInfo frameInfo in frameList.Values)
                        {
                            // フレーム名が違う場合は次へ
                            if (frameInfo.Name != frameName)
                            {
                                continue;
                            }

                            // The first match in dictionary enumeration order is returned.
                            return frameInfo;
                        }
                    }
                }
            }

            return null;
        }
    }
}
