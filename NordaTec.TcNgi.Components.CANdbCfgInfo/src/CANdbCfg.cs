using System;
using System.Collections.Generic;

using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    /// <summary>
    /// CANdb 설정에 대한 저장 클래스
    /// </summary>
    public class CANdbCfg : ICloneable
    {
        //	Data ----------------------------------------------

        /// <summary>
        /// 경로
        /// </summary>
        private string candbDir = "";

        /// <summary>
        /// 장치에 대한 정보
        /// </summary>
        private List<DevInfo> devList = new List<DevInfo>();

        /// <summary>
        /// 통신 채널에 대한 정보
        /// </summary>
        private CANIOCfgInfoDataSet caniocfgInfo = new CANIOCfgInfoDataSet();

        private UserDefCalcCfg calccfg = new UserDefCalcCfg();

        /// <summary>
        /// 수정 상태 확인
        /// </summary>
        private bool modified = false;

        /// <summary>
        /// 파일 버전
        /// </summary>
        private uint fileVersion = 0;

        /// <summary>
        /// 파일 읽는 중 생성된 메시지
        /// </summary>
        private string fileReadMessage = "";

        //  Property ------------------------------------------

        /// <summary>
        /// 경로
        /// </summary>
        public string CANdbDir
        {
            get { return candbDir; }
            set { candbDir = value; }
        }

        /// <summary>
        /// 장치에 대한 정보
        /// </summary>
        public List<DevInfo> DevList
        {
            get { return devList; }
            set { devList = value; }
        }

        /// <summary>
        /// 통신 채널에 대한 정보
        /// </summary>
        public CANIOCfgInfoDataSet CANIOCfgInfo
        {
            get { return caniocfgInfo; }
            set { caniocfgInfo = value; }
        }

        public UserDefCalcCfg CalcCfg
        {
            get { return calccfg; }
            set { calccfg = value; }
        }

        public bool Modified
        {
            get { return modified; }
            set { modified = value; }
        }

        public uint FileVersion
        {
            get { return fileVersion; }
            set { fileVersion = value; }
        }

        public string FileReadMessage
        {
            get { return fileReadMessage; }
            set { fileReadMessage = value; }
        }

        //  Method ---------------------------------------------

        public object Clone()
        {
            // Devices, user calculation config and the DataSet are deep-copied from the source.
            CANdbCfg newCanCfg = new CANdbCfg();
            newCanCfg.CANdbDir = CANdbDir;
            // The copy gets its own DataSet instance with the same data and row states.
            newCanCfg.CANIOCfgInfo = (CANIOCfgInfoDataSet)CANIOCfgInfo.Copy();

            List<DevInfo> devList = DevList;
            List<DevInfo> newDevList = newCanCfg.DevList;
            foreach (DevInfo dev in devList)
            {
                newDevList.Add((DevInfo)dev.Clone());
            }

            newCanCfg.CalcCfg = (UserDefCalcCfg)CalcCfg.Clone();
            // FileVersion and FileReadMessage are not copied and start at their defaults in the
            // clone.
            newCanCfg.Modified = Modified;
 
            return newCanCfg;
        }

        ///	<summary>
        ///	클래스 생성자
        ///	</summary>
        public CANdbCfg()
        {
        }

        /// <summary>
        /// 파일에 저장되지 않은 값들을 반영
        /// 다른 폼에 변경된 값을 주기 위해서
        /// </summary>
        public void AcceptChanges()
        {
            // Commits pending DataSet row changes first, then clears the separate Modified flag
            // tracked for the object model.
            CANIOCfgInfo.AcceptChanges();

            if (Modified)
            {
                Modified = false;
            }
        }

        /// <summary>
        /// 파일에 저장되지 않은 값들 체크
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // Unsaved state is either DataSet row changes or Modified set by object-model edits;
            // both must be cleared to report no changes.
            return (CANIOCfgInfo.HasChanges() || Modified);
        }

        /// <summary>
        /// DLC 값을 CAN 프레임 길이(바이트)로 반환
        /// </summary>
        /// <param name="dlc"></param>
        /// <returns></returns>
        public static byte ConvertDLCToLength(byte dlc)
        {
            // Valid DLC values are 0 to 15; a larger value throws IndexOutOfRangeException.
            return DLC_TO_LENGTH[dlc];
        }

        /// <summary>
        /// CAN 프레임 길이(바이트)를 DLC 값으로 반환
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static byte ConvertLengthToDLC(byte length)
        {
            // Only exact table lengths convert; e.g. 12 gives 9, 64 gives 15, but 10 is not in the
            // table, IndexOf returns -1 and the cast yields 255.
            return (byte)Array.IndexOf(DLC_TO_LENGTH, length);
        }

        /// <summary>
        /// 
        ///     DataLengthCode to CanDataLength
        ///     
        ///     DLC     Length(byte)
        ///     ====    ============
        ///     0   --> 0
        ///     1   --> 1
        ///     2   --> 2
        ///     3   --> 3
        ///     4   --> 4
        ///     5   --> 5
        ///     6   --> 6
        ///     7   --> 7
        ///     8   --> 8
        ///     9   --> 12
        ///     10  --> 16
        ///     11  --> 20
        ///     12  --> 24
        ///     13  --> 32
        ///     14  --> 48
        ///     15  --> 64
        /// 
        /// </summary>
        private static readonly byte[] DLC_TO_LENGTH = new byte[] {
            0,
            1,
            2,
            3,
            4,
            5,
            6,
            7,
            8,
            12,
            16,
            20,
            24,
            32,
            48,
            64,
        };
    }


    /// <summary>
    /// 프로젝트 파일에 저장되지 않는 정보
    /// 정렬 속성을 컬럼 및 컨틀에 대해 저장한다.
    /// 
    /// [Key]_[Control Name]_[Column Name]
    /// ex CANdb_dataGridView1_CHANNEL
    /// CANdb Dlg에서 dataGridView1의 CHANNEL 정렬 타입
    /// 
    /// SortTypeList <- key value pair
    /// ArrayList 또는 enum으로 정렬 값을 관리하지 않는 이유
    /// 1. Column Name은 고정되어 있지 않다. 예를 들어 사용자가 GUI 설정을 보이거나 숨김에 따라 Column 수가 추가 또는 제거될 수 있기 때문
    /// 2. Contorl Name은 현재 알파벳 순으로 GUI를 구성하지 않아 순서 관리가 어렵다.따라서 key string으로 관리
    /// </summary>
    public class CANdbSubInfo : ICloneable
    {
        // 정렬 타입용 key value 리스트
        public Dictionary<string, int> SortTypeList { set; get; }

        /// <summary>
        /// Temporary selection names used only to build the slash-joined lookup keys below.
        /// </summary>
        public string TempChName { set; get; }
        public string TempFileName { set; get; }
        public string TempPortName { set; get; }
        public string TempMsgName { set; get; }
        public string TempPduName { set; get; }

        public CANdbSubInfo()
        {
            SortTypeList = new Dictionary<string, int>();
        }

        /// <summary>
        /// 정렬 타입을 설정한다.
        /// </summary>
        /// <param name="key">정렬 컨틀에 대한 키 스트링</param>
        /// <param name="value">정렬 타입 값</param>
        public void SetSortType(string key, int value)
        {
            // Inserts or overwrites, so repeated calls with the same key keep only the last value.
            if (SortTypeList.ContainsKey(key))
            {
                SortTypeList[key] = value;
            }
            else
            {
                SortTypeList.Add(key, value);
            }
        }

        /// <summary>
        /// key 값에 대한 정렬 타입이 없으면 0(Name Sort)을 리턴한다.
        /// </summary>
        /// <param name="key">정렬 컨틀에 대한 키 스트링</param>
        /// <returns>정렬 타입 값, key가 없으면 0</returns>
        public int GetSortType(string key)
        {
            // A key never set returns 0, which callers treat as name sort.
            if (SortTypeList.ContainsKey(key))
            {
                return SortTypeList[key];
            }

            return 0;
        }

        /// <summary>
        /// CANdb에서 메시지 키를 얻는다.
        /// </summary>
        /// <returns></returns>
        public string GetCANdbMsgKey()
        {
            // Any missing part returns an empty string rather than a partial key.
            if (String.IsNullOrEmpty(TempChName) || String.IsNullOrEmpty(TempFileName))
            {
                return "";
            }

            return TempChName + "/" + TempFileName;
        }

        /// <summary>
        /// CANdb에서 신호 키를 얻는다.
        /// </summary>
        /// <returns></returns>
        public string GetCANdbSigKey()
        {
            if (String.IsNullOrEmpty(TempChName) || String.IsNullOrEmpty(TempFileName) || String.IsNullOrEmpty(TempMsgName))
            {
                return "";
            }

            // Three parts, e.g. channel "CH1", file "a.dbc", message "M1" gives "CH1/a.dbc/M1".
            return TempChName + "/" + TempFileName + "/" + TempMsgName;
        }

        /// <summary>
        /// arxml에서 Frame 키를 얻는다.
        /// </summary>
        /// <returns></returns>
        public string GetArxmlFrameKey()
        {
            if (String.IsNullOrEmpty(TempChName) || String.IsNullOrEmpty(TempPortName))
            {
                return "";
            }

            return TempChName + "/" + TempPortName;
        }

        /// <summary>
        /// arxml에서 PDU 키를 얻는다.
        /// </summary>
        /// <returns></returns>
        public string GetArxmlPduKey()
        {
            if (String.IsNullOrEmpty(TempChName) || String.IsNullOrEmpty(TempPortName) || String.IsNullOrEmpty(TempMsgName))
            {
                return "";
            }

            // Three parts joined; e.g. "CH1", port "P1", message "F1" gives "CH1/P1/F1".
            return TempChName + "/" + TempPortName + "/" + TempMsgName;
        }

        /// <summary>
        /// arxml에서 신호 키를 얻는다.
        /// </summary>
        /// <returns></returns>
        public string GetArxmlSigKey()
        {
            if (String.IsNullOrEmpty(TempChName) || String.IsNullOrEmpty(TempPortName) || String.IsNullOrEmpty(TempMsgName) || String.IsNullOrEmpty(TempPduName))
            {
                return "";
            }

            // Four parts joined, matching the first four segments expected by
            // ArxmlCANPduInfo.GetPduInfo.
            return TempChName + "/" + TempPortName + "/" + TempMsgName + "/" + TempPduName;
        }

        /// <summary>
        /// 복제 객체를 만든다.
        /// </summary>
        /// <returns>복제 객체</returns>
        public object Clone()
        {
            // Only the sort table is copied; the Temp names are left null in the clone.
            CANdbSubInfo clone = new CANdbSubInfo();

            // Builds a new dictionary so sort settings changed on the clone do not affect the
            // source.
            if (SortTypeList != null)
            {
                clone.SortTypeList = new Dictionary<string, int>();

                foreach (string key in SortTypeList.Keys)
                {
                    clone.SortTypeList.Add(key, SortTypeList[key]);
                }
            }

            return clone;
        }
    }

    /// <summary>
    /// 채널에 대한 정보
    /// </summary>
    public class CANChInfo : ICloneable
    {
        //  Data ---------------------------------------------

        /// <summary>
        /// CAN 채널 인덱스
        /// </summary>
        private UInt16 chIdx = 0;

        /// <summary>
        /// 레이블
        /// </summary>
        private string label = "";

        /// <summary>
        /// CANdb 파일 설정 리스트
        /// key: 파일 이름
        /// </summary>
        private Dictionary<string, CANdbFileInfo> candbList = new Dictionary<string, CANdbFileInfo>();


        //  Property -----------------------------------------

        /// <summary>
        /// CAN 채널 인덱스
        /// </summary>
        public UInt16 Index
        {
            get { return chIdx; }
            set { chIdx = value; }
        }

        /// <summary>
        /// 레이블
        /// </summary>
        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        /// <summary>
        /// CANdb 파일 설정 리스트
        /// key: 파일 이름
        /// </summary>
        public Dictionary<string, CANdbFileInfo> CANdbList
        {
            get { return candbList; }
            set { candbList = value; }
        }

        /// <summary>
        /// arxml(AUTO OSAR 표준 xml 형식) 파일 관련
        /// </summary>
        public Dictionary<ArxmlCANKey, ArxmlCANInfo> ArxmlList { get; set; }

        //  Method ----------------------------------------------

        /// <summary>
        /// 생성자
        /// </summary>
        public CANChInfo()
        {
            ArxmlList = new Dictionary<ArxmlCANKey, ArxmlCANInfo>();
        }

        /// <summary>
        /// Copy constructor: CANdb file entries and arxml entries are cloned, while their keys are
        /// shared with the source.
        /// </summary>
        public CANChInfo(CANChInfo obj)
            : this()
        {
            Index = obj.Index;
            Label = obj.Label;

            Dictionary<string, CANdbFileInfo> srcCaNdbList = obj.CANdbList;
            Dictionary<string, CANdbFileInfo> dstCaNdbList = CANdbList;
            foreach (string key in srcCaNdbList.Keys)
            {
                // Adding into a freshly created dictionary, so a duplicate-key exception cannot
                // occur here.
                dstCaNdbList.Add(key, (CANdbFileInfo)srcCaNdbList[key].Clone());
            }

            foreach (ArxmlCANKey key in obj.ArxmlList.Keys)
            {
                ArxmlList.Add(key, (ArxmlCANInfo)obj.ArxmlList[key].Clone());
            }
        }

        public object Clone()
        {
            return new CANChInfo(this);
        }
    }
}
