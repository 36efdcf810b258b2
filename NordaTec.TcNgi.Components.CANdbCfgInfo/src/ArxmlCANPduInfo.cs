/*
 * Holds one PDU's ARXML settings (layout, transmission timing, calculation indexes, E2E and
 * secure-communication data, and its signals) and finds a PDU inside a CANdbCfg by a
 * slash-separated path. The Key property derives an ArxmlCANPduKey from Name and GatewayId on
 * every read. Clone makes a deep copy: the nested E2E and secure-comm objects and every signal
 * value are cloned, while the signal keys are reused. GetPduInfo walks devices, channels, ARXML
 * ports, frames and PDUs in that order and returns the first name match;
 * ArxmlCANSigInfo.GetSigInfo builds on it.
 */
using System;
using System.Collections.Generic;

using NordaTec.Components.ARXMLAccessor;
using NordaTec.TcNgi.Components.DbcFileAccessor;


namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    public class ArxmlCANPduInfo : ParamOffset
    { 
        /// <summary>
        /// 인덱스
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 논리적 인덱스(배열 데이터 고려)
        /// </summary>
        public int LogicalArrayIndex { get; set; }

        /// <summary>
        /// There is one cached key object per PDU; the Key getter overwrites its fields and returns
        /// this same instance each time, so a caller that needs a stable snapshot must clone it.
        /// </summary>
        private ArxmlCANPduKey key = new ArxmlCANPduKey();
        public ArxmlCANPduKey Key
        {
            get
            {
                key.Name = Name;
                key.GatewayId = GatewayId;

                return key;
            }
            // Copies into the cached key only; Name and GatewayId are not changed, and the next
            // read rewrites the key from them.
            set
            {
                key.Name = value.Name;
                key.GatewayId = value.GatewayId;
            }
        }

        /// <summary>
        /// Pdu 이름
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 송수신
        /// </summary>
        public CANDirection Direction { get; set; }

        /// <summary>
        /// Pdu 길이
        /// </summary>
        public uint Length { get; set; }

        /// <summary>
        /// 시작비트
        /// LSB
        /// </summary>
        public uint StartBitPos { get; set; }

        /// <summary>
        /// 업데이트 비트
        /// -1: 사용 안 함
        /// </summary>
        public int UpdateBitPos { get; set; }

        /// <summary>
        /// 바이트 순서
        /// </summary>
        public PduByteOrder ByteOrder { get; set; }

        /// <summary>
        /// CAN 전송 방식
        /// </summary>
        public eTransmissionMode TransmissionMode { get; set; }

        /// <summary>
        /// 주기 (or FirstTimingOffset)
        /// </summary>
        public uint CycleTimeMs { get; set; }

        /// <summary>
        /// 주기 offset
        /// </summary>
        public uint CycleOffsetMs { get; set; }

        /// <summary>
        /// 반복 횟수
        /// </summary>
        public uint NumRepetitions { get; set; }

        /// <summary>
        /// 반복 주기
        /// </summary>
        public uint RepetitionPeriodMs { get; set; }

        /// <summary>
        /// 추가 딜레이
        /// </summary>
        public uint MinDelayMs { get; set; }

        public bool IsCANFD { get; set; }

        /// <summary>
        /// 사용자 연산 1 사용 여부
        /// </summary>
        public bool UserDefCalcEnable { get; set; }
        public int  UserDefCalcId { get; set; }     // index

        /// <summary>
        /// 계산식 ID
        /// </summary>
        public int CalcId { get; set; }     // index

        public int TxDelay { get; set; }

        public bool TxEnable { get; set; }

        /// <summary>
        /// Forms Key together with Name, so two PDUs with the same name on different gateways get
        /// distinct keys; it is -1 after construction.
        /// </summary>
        public int GatewayId { get; set; }
        
        public E2EInfo E2EInfo { get; set; }
        public SecureCommInfo SecureCommInfo { get; set; }

        /// <summary>
        /// 수정 상태 여부
        /// </summary>
        public uint Edited { get; set; }

        /// <summary>
        /// 정렬 타입 표시
        /// 0: fileName
        /// 1: CAN Ch
        /// 2: CAN-ID
        /// 3: startbit(default)
        /// -1: reset
        /// </summary>
        public int SortType { get; set; }

        /// <summary>
        /// Keyed by ArxmlCANSigKey, so signals with the same name are separate entries when their
        /// start bit, update bit or gateway ID differ.
        /// </summary>
        public Dictionary<ArxmlCANSigKey, ArxmlCANSigInfo> SigList { get; set; }

        /// <summary>
        /// 추가된 파일 이름
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 추가된 파일의 경로
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 추가된 파일의 경로 + 이름
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// 생성자
        /// type에 대한 기본 값 -1은 설정되어 있지 않은 값을 의미
        /// </summary>
        public ArxmlCANPduInfo()
        {
            Index = -1;
            LogicalArrayIndex = -1;

            Name = "";
            Direction = CANDirection.Unknown;
            Length = 0;
            StartBitPos = 0;
            UpdateBitPos = 0;
            ByteOrder = PduByteOrder.Intel;
            TransmissionMode = eTransmissionMode.PERIODIC;
            CycleTimeMs = 0;
            CycleOffsetMs = 0;
            NumRepetitions = 0;
            RepetitionPeriodMs = 0;
            MinDelayMs = 0;
            IsCANFD = false;
            UserDefCalcEnable = false;
            UserDefCalcId = -1;

            CalcId = -1;
            TxDelay = 0;
            TxEnable = true;
            GatewayId = -1;

            E2EInfo = new E2EInfo();
            SecureCommInfo = new SecureCommInfo();

            Edited = 0;
            SortType = 0;

            SigList = new Dictionary<ArxmlCANSigKey, ArxmlCANSigInfo>();

            FileName = "";
            FilePath = "";
            FullPath = "";
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so properties start at their type
        /// defaults here; base(other) copies the ParamOffset part.
        /// </summary>
        protected ArxmlCANPduInfo(ArxmlCANPduInfo other) : base(other)
        {
            Index               = other.Index;
            LogicalArrayIndex   = other.LogicalArrayIndex;

            // The cloned key goes through the Key setter, which copies its fields into this
            // instance's cached key; later reads recompute it from Name and GatewayId anyway.
            Key                 = (ArxmlCANPduKey)other.Key.Clone();

            Name                = other.Name;
            Direction           = other.Direction;

            Length              = other.Length;
            StartBitPos         = other.StartBitPos;
            UpdateBitPos        = other.UpdateBitPos;
            ByteOrder           = other.ByteOrder;

            TransmissionMode    = other.TransmissionMode;
            CycleTimeMs         = other.CycleTimeMs;
            CycleOffsetMs       = other.CycleOffsetMs;
            NumRepetitions      = other.NumRepetitions;
            RepetitionPeriodMs  = other.RepetitionPeriodMs;
            MinDelayMs          = other.MinDelayMs;
            IsCANFD             = other.IsCANFD;

            UserDefCalcEnable   = other.UserDefCalcEnable;
            UserDefCalcId       = other.UserDefCalcId;

            CalcId      = other.CalcId;
            TxDelay     = other.TxDelay;
            TxEnable    = other.TxEnable;
            GatewayId   = other.GatewayId;

            // When the source holds null, E2EInfo stays null in the copy rather than getting the
            // fresh object that the parameterless constructor gives.
            if (other.E2EInfo != null)
            {
                E2EInfo = (E2EInfo)other.E2EInfo.Clone();
            }

            if (other.SecureCommInfo != null)
            {
                SecureCommInfo = (SecureCommInfo)other.SecureCommInfo.Clone();
            }

            Edited   = other.Edited;

            SortType = other.SortType;

            // SigList has no initializer and this constructor skips the parameterless one, so the
            // list is created here before it is filled.
            if (SigList == null)
            {
                SigList = new Dictionary<ArxmlCANSigKey, ArxmlCANSigInfo>();
            }

            // Each signal value is cloned but added under the source's own key object, so both
            // copies share their ArxmlCANSigKey instances; the source keys are already unique, so
            // Add cannot hit a duplicate.
            foreach (ArxmlCANSigKey key in other.SigList.Keys)
            {
                SigList.Add(key, (ArxmlCANSigInfo)other.SigList[key].Clone());
            }

            FileName = other.FileName;
            FilePath = other.FilePath;
            FullPath = other.FullPath;
        }

        public override object Clone()
        {
            return new ArxmlCANPduInfo(this);
        }

        /// <summary>
        /// pdu 이름으로 Pdu 정보 찾는다.
        /// </summary>
        /// <param name="candbcfg">CANdb</param>
        /// <param name="name">
        /// pdu 이름 경로
        /// 캔 채널 라벨/포트 이름/Frame 이름/Pdu 이름
        /// </param>
        /// <returns>결과</returns>
        public static ArxmlCANPduInfo GetPduInfo(CANdbCfg candbcfg, string name)
        {
            // 캔 채널 라벨/포트 이름/Frame 이름/Pdu 이름
            string[] path = name.Split('/');

            // Fewer than four segments gives null; extra segments are ignored, which lets a
            // five-part signal path such as "CH1/PortA/Frame1/Pdu1/Sig1" resolve to PDU "Pdu1".
            if (path.Length < 4)
            {
                return null;
            }

            foreach (DevInfo devInfo in candbcfg.DevList)
            {
                foreach (CANChInfo chInfo in devInfo.CANChList.Values)
                {
                    // Channels match on label alone, across all devices; the search goes on
                    // through later channels until a channel with that label also has a matching
                    // port, frame and PDU.
                    if (chInfo.Label != path[0])
                    {
                        continue;
                    }

                    foreach (ArxmlCANInfo arxmlInfo in chInfo.ArxmlList.Values)
                    {
                        // The ARXML dictionary is keyed by file and port, but only PortName is
                        // matched here, so the same port in two files resolves to whichever the
                        // dictionary enumerates first.
                        if (arxmlInfo.PortName != path[1])
                        {
                            continue;
                        }

                        foreach (ArxmlCANFrameInfo frameInfo in arxmlInfo.FrameList.Values)
                        {
                            if (frameInfo.Name != path[2])
                            {
                                continue;
                            }

                            foreach (ArxmlCANPduInfo pduInfo in frameInfo.PduList.Values)
                            {
                                if (pduInfo.Name != path[3])
                                {
                                    continue;
                                }

                                return pduInfo;
                            }
                        }
                    }
                }
            }

            // Returns null when some segment finds no match at its level.
            return null;
        }
    }
}
