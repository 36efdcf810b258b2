/*
 * Holds one signal of a CAN message: its DbcSig definition, its current and constant values, its
 * control type and its calculation IDs. Assigning SigDef recomputes MultiplexerChar, the display
 * suffix of a multiplexed signal. SigKey is rebuilt from SigDef on every read. GetSigInfo resolves
 * a slash-separated path of channel, file, message and signal: CANMsgInfo.GetMsgInfo handles the
 * first three parts, and the signal part is then checked against each signal's label and suffix.
 */
using System;
using System.Collections.Generic;
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // CANdbファイルのメッセージに含まれる信号情報クラス
    public class CANSigInfo : ParamOffset
    {
        // フルパス内のノードタイプ定義
        const int NODE_CH = 0;
        const int NODE_FILE = 1;
        const int NODE_MSG = 2;
        const int NODE_SIG = 3;
        /// <summary>
        /// A signal path with fewer than four parts, such as "A/B/C", has no signal name, and
        /// GetSigInfo returns null for it.
        /// </summary>
        const int NODE_COUNT = 4;


        private int logicalSigIdx;   // 論理CAN信号テーブルの格納順を保持する(Txで使用)
        private int userDefCalcId;
        private int calcId;
        private bool userDefCalcEnable;
        private SigControlType sigControlType;

        private string fullPath = "";

        private DbcSig sigDef = new DbcSig();
        private double sigValue;
        private double constValue;
        private CANSigKey sigKey = new CANSigKey();
        /// <summary>
        /// Only UpdateMultiplexerChar sets this, when SigDef is assigned. Changing the DbcSig's
        /// fields in place does not update it.
        /// </summary>
        private string multiplexerChar = "";

        public int LogicalSigIndex
        {
            set { logicalSigIdx = value; }
            get { return logicalSigIdx; }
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

        public SigControlType SigControlType
        {
            set { sigControlType = value; }
            get { return sigControlType; }
        }

        public string FullPath
        {
            set { fullPath = value; }
            get { return fullPath; }
        }

        public DbcSig SigDef
        {
            set
            {
                sigDef = value;
                UpdateMultiplexerChar(this.sigDef);
            }
            get { return sigDef; }
        }

        public double SigValue
        {
            set { sigValue = value; }
            get { return sigValue; }
        }

        public double ConstantValue
        {
            set { constValue = value; }
            get { return constValue; }
        }

        public CANSigKey SigKey
        {
            // The setter only fills the private key. The getter overwrites it from SigDef and
            // returns the same instance each time, so SigDef's label, start bit and multiplex
            // settings always decide the key.
            set
            {
                sigKey.Label = value.Label;
                sigKey.StartBit = value.StartBit;
                sigKey.MultiplexerType = value.MultiplexerType;
                sigKey.MultiplexValue = value.MultiplexValue;
            }
            get
            {
                sigKey.Label = this.sigDef.Label;
                sigKey.StartBit = this.sigDef.StartBit;
                sigKey.MultiplexerType = this.sigDef.MultiplexerType;
                sigKey.MultiplexValue = this.sigDef.MultiplexValue;

                return sigKey;
            }
        }

        public string MultiplexerChar
        {
            get { return multiplexerChar; }
        }

        // GUIでの表示用の行番号
        public int SortedIndex
        {
            get;
            set;
        }


        public CANSigInfo()
        {
            this.SortedIndex = 0;
        }

        public CANSigInfo(CANSigInfo obj) : base(obj)
        {
            this.LogicalSigIndex = obj.LogicalSigIndex;
            this.UserDefCalcID = obj.UserDefCalcID;
            this.CalcID = obj.CalcID;
            this.UserDefCalcEnable = obj.UserDefCalcEnable;
            this.SigControlType = obj.SigControlType;
            this.FullPath = obj.FullPath;
            // Assigning through the SigDef setter also recomputes MultiplexerChar for the copy.
            this.SigDef = (DbcSig)obj.SigDef.Clone();
            this.SigValue = obj.SigValue;
            this.ConstantValue = obj.ConstantValue;
            this.SigKey = (CANSigKey)obj.SigKey.Clone();
            this.SortedIndex = obj.SortedIndex;
        }

        public override object Clone()
        {
            return new CANSigInfo(this);
        }

        /// <summary>
        /// Builds the suffix shown after a signal's label. Plain signals and unknown types get "",
        /// a multiplexer gets "  :M", and a multiplexed signal gets "  :m" plus its value, so
        /// MultiplexValue 3 gives "  :m3". Each non-empty suffix starts with two spaces.
        /// </summary>
        private void UpdateMultiplexerChar(DbcSig sig)
        {
            switch (sig.MultiplexerType)
            {
                case SigMultiplexerType.Plain:
                    multiplexerChar = "";
                    break;

                case SigMultiplexerType.Multiplexer:
                    multiplexerChar = "  :M";
                    break;

                case SigMultiplexerType.MultiplexVal:
                    uint value = this.SigDef.MultiplexValue;
                    multiplexerChar = "  :m" + value.ToString();
                    break;

                default:
                    multiplexerChar = "";
                    break;
            }
        }

        public static CANSigInfo GetSigInfo(CANdbCfg candbcfg, string canSigName)
        {
            // メッセージ情報を取得
            CANMsgInfo msgInfo = CANMsgInfo.GetMsgInfo(candbcfg, canSigName);
            // GetMsgInfo returns null for a null configuration or a path shorter than three parts;
            // the overload below then checks that a signal part exists.
            return GetSigInfo(msgInfo, canSigName);
        }

        public static CANSigInfo GetSigInfo(CANMsgInfo msgInfo, string canSigName)
        {
            if (msgInfo == null)
            {
                return null;
            }

            string[] sigParam = canSigName.Split('/');
            if (sigParam.Length < NODE_COUNT)
            {
                return null;
            }

            string sigName = sigParam[NODE_SIG];
            Dictionary<CANSigKey, CANSigInfo> infoList = msgInfo.SigList;
            // The first signal that passes CheckSigName in enumeration order is returned, so a
            // bare label shared by several multiplexed variants returns whichever comes first.
            foreach (CANSigInfo info in infoList.Values)
            {
                // 信号名のチェック
                if (!CheckSigName(sigName, info))
                {
                    continue;
                }

                return info;
            }

            return null;
        }

        private static bool CheckSigName(string name, CANSigInfo sigInfo)
        {
            // The signal part is the label, optionally followed by the suffix. "Sig  :m3" splits
            // on single spaces into "Sig", "" and ":m3", so the suffix is at index 2 and gets its
            // two spaces back before it is compared with MultiplexerChar.
            string[] workSigName = name.Split(' ');
            if (sigInfo.SigDef.Label != workSigName[0])
            {
                return false;
            }

            // A bare label matches whatever the multiplexer type.
            if (workSigName.Length == 1)
            {
                return true;
            }

            if (("  " + workSigName[2]) != sigInfo.MultiplexerChar)
            {
                return false;
            }

            return true;
        }
    }
}
