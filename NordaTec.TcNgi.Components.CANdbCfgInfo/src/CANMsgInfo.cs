/*
 * Holds one message read from a CAN database file, with its signals and a separate CANMsgEdited
 * record for edited values. The copy constructor first lets ParamOffset copy PrmOffset. It then
 * copies each setting, clones every signal into the new dictionary made by the field initializer,
 * and makes a new CANMsgEdited from the source's record. GetMsgInfo resolves a slash-separated
 * path of channel label, database file name and message name by walking devices, channels, files
 * and messages. CANSigInfo.GetSigInfo relies on it for the first three parts of a signal path.
 */
using System;
using System.Collections.Generic;
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // CANdbファイルのメッセージ情報クラス
    public class CANMsgInfo : ParamOffset
    {
        private int index;
        private int logicalArrayIdx = -1;   // インデックスを論理CANフレーム情報テーブルの格納順にする
                                            // -1 で無効扱い
        private string name = "";
        private MsgIDFormat format;
        private bool canfd;
        private uint canId;
        private byte length;
        private uint cycleTime;
        private int userDefCalcId;
        private int calcId;
        private bool userDefCalcEnable;
        private int txDelay;
        private CANDirection dir;
        /// <summary>
        /// CANSigKey does not override Equals or GetHashCode, so a newly built key finds an entry
        /// only through CANSigComparer, which compares label, start bit and multiplex settings.
        /// </summary>
        private Dictionary<CANSigKey, CANSigInfo> sigList = new Dictionary<CANSigKey, CANSigInfo>(new CANSigComparer());
        private bool txEnable = true;
        private string fileName = "";
        private string filePath = "";
        private string fullPath = "";
        private CANMsgEdited editedData = new CANMsgEdited();

        // ファイル読み込み時のインデックス
        public int Index
        {
            set { index = value; }
            get { return index; }
        }

        // 論理CANフレーム情報テーブルの格納順でのインデックス
        public int LogicalArrayIndex
        {
            set { logicalArrayIdx = value; }
            get { return logicalArrayIdx; }
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public MsgIDFormat Format
        {
            set { format = value; }
            get { return format; }
        }

        public bool CANFD
        {
            set { canfd = value; }
            get { return canfd; }
        }

        public uint CANID
        {
            set { canId = value; }
            get { return canId; }
        }

        public byte Length
        {
            set { length = value; }
            get { return length; }
        }

        public uint CycleTime
        {
            set { cycleTime = value; }
            get { return cycleTime; }
        }

        public int UserDefCalcID
        {
            set { userDefCalcId = value; }
            get { return userDefCalcId; }
        }

        public int CalcID
        {
            set { calcId = value; }
            get { return calcId; }
        }

        public bool UserDefCalcEnable
        {
            set { userDefCalcEnable = value; }
            get { return userDefCalcEnable; }
        }

        public int TxDelay
        {
            set { txDelay = value; }
            get { return txDelay; }
        }

        public CANDirection Direction
        {
            set { dir = value; }
            get { return dir; }
        }

        public Dictionary<CANSigKey, CANSigInfo> SigList
        {
            // A dictionary assigned here replaces the one built with CANSigComparer; without that
            // comparer its keys match only by reference.
            set { sigList = value; }
            get { return sigList; }
        }

        public bool TxEnable
        {
            set { txEnable = value; }
            get { return txEnable; }
        }

        public string FileName
        {
            set { fileName = value; }
            get { return fileName; }
        }

        public string FilePath
        {
            set { filePath = value; }
            get { return filePath; }
        }

        public string FullPath
        {
            set { fullPath = value; }
            get { return fullPath; }
        }

        public CANMsgEdited EditedData
        {
            set { editedData = value; }
            get { return editedData; }
        }

        public CANMsgInfo()
        {
        }

        /// <summary>
        /// base(obj) copies PrmOffset. The field initializers have already run, so SigList is empty
        /// and editedData is a blank record at this point.
        /// </summary>
        public CANMsgInfo(CANMsgInfo obj) : base(obj)
        {
            Index = obj.Index;
            LogicalArrayIndex = obj.LogicalArrayIndex;
            Name = obj.Name;
            CANID = obj.CANID;
            Format = obj.Format;
            Length = obj.Length;
            CycleTime = obj.CycleTime;
            UserDefCalcID = obj.UserDefCalcID;
            CalcID = obj.CalcID;
            UserDefCalcEnable = obj.UserDefCalcEnable;
            TxDelay = obj.TxDelay;
            CANFD = obj.CANFD;
            Direction = obj.Direction;
            Dictionary<CANSigKey, CANSigInfo> newSigList = obj.SigList;
            Dictionary<CANSigKey, CANSigInfo> sigList = this.SigList;
            // Signal values are cloned, while the CANSigKey objects are shared with the source
            // dictionary.
            foreach (CANSigKey key in newSigList.Keys)
            {
                sigList.Add(key, (CANSigInfo)newSigList[key].Clone());
            }
            TxEnable = obj.TxEnable;
            FileName = obj.FileName;
            FilePath = obj.FilePath;
            FullPath = obj.FullPath;

            // A new record is made, so edits on the copy do not reach the source message.
            editedData = new CANMsgEdited(obj.editedData);
        }

        /// <summary>
        /// Overrides ParamOffset.Clone so the copy keeps the CANMsgInfo type and its fields.
        /// </summary>
        public override object Clone()
        {
            return new CANMsgInfo(this);
        }

        public static CANMsgInfo GetMsgInfo(CANdbCfg candbcfg, string name)
        {
            // A null configuration yields null rather than an exception.
            if (candbcfg == null)
            {
                return null;
            }

            // The path has the form channel label/file name/message name[/...]. In "A/B.dbc/C/D"
            // the parts A, B.dbc and C are used, and D is left to the signal lookup.
            string[] msgParam = name.Split('/');
            // With fewer than three parts, such as "A/B", there is no message name to match.
            if (msgParam.Length < 3)
            {
                return null;
            }

            string chName = msgParam[0];
            string fileName = msgParam[1];
            string msgName = msgParam[2];

            foreach (DevInfo info in candbcfg.DevList)
            {
                Dictionary<ushort, CANChInfo> chList = info.CANChList;
                foreach (CANChInfo chInfo in chList.Values)
                {
                    // チャンネル名が違う場合は次へ
                    if (chInfo.Label != chName)
                    {
                        continue;
                    }

                    Dictionary<string, CANdbFileInfo> fileList = chInfo.CANdbList;
                    // The match is made on CANdbFileInfo.FileName, the bare name, not on FilePath.
                    foreach (CANdbFileInfo fileInfo in fileList.Values)
                    {
                        // DBCファイル名が違う場合は次へ
                        if (fileInfo.FileName != fileName)
                        {
                            continue;
                        }

                        Dictionary<CANMsgKey, CANMsgInfo> msgList = fileInfo.MsgList;
                        foreach (CANMsgInfo msgInfo in msgList.Values)
                        {
                            // メッセージ名が違う場合は次へ
                            if (msgInfo.Name != msgName)
                            {
                                continue;
                            }

                            // The first match in enumeration order is returned. The MsgList keys,
                            // which include the ID, are not used in the search.
                            return msgInfo;
                        }
                    }
                }
            }

            return null;
        }
    }
}
