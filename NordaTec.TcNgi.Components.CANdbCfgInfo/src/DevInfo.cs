/*
 * Holds one device's board ID, logical ID, name and its CAN channels keyed by a ushort. The copy
 * constructor builds a new channel dictionary and fills it with each channel's own Clone under the
 * same key, and Clone simply calls that constructor.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // 機器情報クラス
    public class DevInfo : ICloneable
    {
        private int boardId;
        private ushort logicalId;
        private string devName = "";
        /// <summary>
        /// GetMsgInfo and GetFrameInfo search this dictionary's values and match on each channel's
        /// Label, not on this key.
        /// </summary>
        private Dictionary<ushort, CANChInfo> chList = new Dictionary<ushort, CANChInfo>();

        public int BoardID
        {
            set { boardId = value; }
            get { return boardId; }
        }

        public ushort LogcalID
        {
            set { logicalId = value; }
            get { return logicalId; }
        }

        public string DeviceName
        {
            set { devName = value; }
            get { return devName; }
        }

        public Dictionary<ushort, CANChInfo> CANChList
        {
            set { chList = value; }
            get { return chList; }
        }

        public DevInfo()
        {
        }

        public DevInfo(DevInfo obj)
        {
            BoardID = obj.BoardID;
            LogcalID = obj.LogcalID;
            DeviceName = obj.DeviceName;
            Dictionary<ushort, CANChInfo> newChList = obj.CANChList;
            Dictionary<ushort, CANChInfo> chList = this.CANChList;
            foreach (ushort key in newChList.Keys)
            {
                chList.Add(key, (CANChInfo)newChList[key].Clone());
            }
        }

        public object Clone()
        {
            return new DevInfo(this);
        }
    }
}
