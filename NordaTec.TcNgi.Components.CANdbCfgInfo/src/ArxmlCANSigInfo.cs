using System;
using System.Collections.Generic;

using NordaTec.TcNgi.Components.DbcFileAccessor;

using NordaTec.Components.ARXMLAccessor;


namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    /// <summary>
    /// Signal inside a PDU with its bit position, value type, conversion tables and user
    /// calculation settings.
    /// </summary>
    public class ArxmlCANSigInfo : ParamOffset
    {
        private ArxmlCANSigKey key = new ArxmlCANSigKey();
        public ArxmlCANSigKey Key
        {
            // Refreshes the cached key from the four identifying properties on each read and
            // returns the same instance every time.
            get
            {
                key.Name = Name;
                key.StartBit = StartBit;
                key.UpdateBit = UpdateBit;
                key.GatewayId = GatewayId;

                return key;
            }
            // Copies values into the private key only; the signal's own Name, StartBit, UpdateBit
            // and GatewayId stay unchanged.
            set
            {
                key.Name = value.Name;
                key.StartBit = value.StartBit;
                key.UpdateBit = value.UpdateBit;
                key.GatewayId = value.GatewayId;
            }
        }

        /// <summary>
        /// 신호 이름
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 명령어 전체 경로
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// 논리적 신호 index(배열 데이터 고려)
        /// </summary>
        public int LogicalSigIndex { get; set; }

        /// <summary>
        /// 제어 타입 설정
        /// </summary>
        public SigControlType ControlType { get; set; }
        /// <summary>
        /// 데이터 type
        /// </summary>
        public SigValueType ValueType { get; set; }

        /// <summary>
        /// Uint8, Uint16, Uint32, Int8, Int16 ,Int32, Uint64, Int64 등의 type size. (float, double... 보다 signed int와 visa.dll 간의 연계에 사용)
        /// 단위 bit
        /// </summary>
        public uint BaseTypeSize { get; set; }

        /// <summary>
        /// 시작 비트
        /// </summary>
        public uint StartBit { get; set; }

        /// <summary>
        /// 업데이트 비트
        /// -1: 사용 안 함
        /// </summary>
        public int UpdateBit { get; set; }

        /// <summary>
        /// 신호 길이
        /// </summary>
        public uint Length { get; set; }

        /// <summary>
        /// 초기값
        /// </summary>
        public string InitValue { get; set; }

        /// <summary>
        /// 효과 없음
        /// </summary>
        public SigByteOrder ByteOrder { get; set; }

        /// <summary>
        /// 단위
        /// </summary>
        public string Unit { get; set; }

        public eTransferProperty TransferProp { get; set; }

        /// <summary>
        /// Gateway ID
        /// -1: 사용 안 함
        /// </summary>
        public int GatewayId { get; set; }

        /// <summary>
        /// 동적 길이 설정 (DLC 변경)
        /// </summary>
        public bool DynamicLength { get; set; }

        /// <summary>
        /// Physical to Internal conversion 사용 여부
        /// </summary>
        public bool CompuMethodEnable { get; set; }
        /// <summary>
        /// Physical to Internal conversion과 Internal to Physical conversion 함께 사용
        /// </summary>
        public eCompuMethodCategory P2ICategory { get; set; }

        /// <summary>
        /// 컴포지션 값 사용 리시트
        /// </summary>
        public List<CompuScaleInfo> P2ICompuMethodList { get; set; }

        /// <summary>
        /// Physical to Internal conversion과 Internal to Physical conversion 함께 사용
        /// </summary>
        public eCompuMethodCategory I2PCategory { get; set; }

        /// <summary>
        /// 컴포지션 값 사용 리시트
        /// </summary>
        public List<CompuScaleInfo> I2PCompuMethodList { get; set; }

        /// <summary>
        /// 사용자 연산 1 사용 여부
        /// </summary>
        public bool UserDefCalcEnable { get; set; }
        /// <summary>
        /// 사용자 연산 번호. 계산식 CalcId를 입렵 받음.
        /// </summary>
        public int UserDefCalcId { get; set; }

        public int CalcId { get; set; }     // index

        public uint Edited { get; set; }

        public double SigValue { get; set; }

        public double ConstantValue { get; set; }

        public int SortedIndex { get; set; }

        /// <summary>
        /// 생성자
        /// </summary>
        public ArxmlCANSigInfo()
        {
            Name = "";
            FullPath = "";
            LogicalSigIndex = -1;

            ControlType = SigControlType.Normal;
            ValueType = SigValueType.Uint8;
            BaseTypeSize = 0;
            StartBit = 0;
            UpdateBit = 0;
            Length = 0;
            // Initial value is held as text and starts as "0.0".
            InitValue = "0.0";
            ByteOrder = SigByteOrder.INTEL;
            Unit = "";
            TransferProp = eTransferProperty.TRIGGERED;
            // Minus one means no gateway is used.
            GatewayId = -1;

            DynamicLength = false;
            CompuMethodEnable = false;

            P2ICategory = eCompuMethodCategory.UNKNOWN;
            P2ICompuMethodList = new List<CompuScaleInfo>();

            I2PCategory = eCompuMethodCategory.UNKNOWN;
            I2PCompuMethodList = new List<CompuScaleInfo>();

            UserDefCalcEnable = false;
            UserDefCalcId = -1;

            CalcId = -1;
            Edited = 0;
            SigValue = 0.0;
            ConstantValue = 0.0;
            SortedIndex = 0;
        }

        /// <summary>
        /// Deep copy: both compu method lists are filled with cloned scale entries, so the copy can
        /// be edited independently.
        /// </summary>
        protected ArxmlCANSigInfo(ArxmlCANSigInfo other) : base(other)
        {
            // Values copied here into the private key are superseded by the properties assigned
            // below, which Key reads back.
            Key = (ArxmlCANSigKey)other.Key.Clone();

            Name = other.Name;
            FullPath = other.FullPath;
            LogicalSigIndex = other.LogicalSigIndex;

            ControlType         = other.ControlType;
            ValueType           = other.ValueType;
            BaseTypeSize        = other.BaseTypeSize;
            StartBit            = other.StartBit;
            UpdateBit           = other.UpdateBit;
            Length              = other.Length;
            InitValue           = other.InitValue;

            ByteOrder           = other.ByteOrder;
            Unit                = other.Unit;
            TransferProp        = other.TransferProp;
            GatewayId           = other.GatewayId;

            DynamicLength       = other.DynamicLength;
            CompuMethodEnable   = other.CompuMethodEnable;

            P2ICategory         = other.P2ICategory;

            // The parameterless constructor is not chained, so the lists are still null here and
            // must be created before adding.
            if (P2ICompuMethodList == null)
            {
                P2ICompuMethodList = new List<CompuScaleInfo>();
            }
            foreach (CompuScaleInfo item in other.P2ICompuMethodList)
            {
                P2ICompuMethodList.Add((CompuScaleInfo)item.Clone());
            }

            I2PCategory = other.I2PCategory;

            if (I2PCompuMethodList == null)
            {
                I2PCompuMethodList = new List<CompuScaleInfo>();
            }
            foreach (CompuScaleInfo item in other.I2PCompuMethodList)
            {
                I2PCompuMethodList.Add((CompuScaleInfo)item.Clone());
            }

            UserDefCalcEnable = other.UserDefCalcEnable;
            UserDefCalcId = other.UserDefCalcId;

            CalcId      = other.CalcId;
            Edited      = other.Edited;
            SigValue    = other.SigValue;
            ConstantValue     = other.ConstantValue;
            SortedIndex = other.SortedIndex;
        }

        public override object Clone()
        {
            return new ArxmlCANSigInfo(this);
        }

        /// <summary>
        /// 신호 정보 찾기
        /// </summary>
        /// <param name="candbcfg">CANdb</param>
        /// <param name="canSigName">
        /// 찾을 신호 경로
        /// 캔 채널 라벨/포트 이름/Frame 이름/Pdu 이름/신호 이름
        /// </param>
        /// <returns>신호 정보</returns>
        public static ArxmlCANSigInfo GetSigInfo(CANdbCfg candbcfg, string canSigName)
        {
            // 캔 채널 라벨/포트 이름/Frame 이름/Pdu 이름/신호 이름
            ArxmlCANPduInfo pduInfo = ArxmlCANPduInfo.GetPduInfo(candbcfg, canSigName);

            return GetSigInfo(pduInfo, canSigName);
        }

        /// <summary>
        /// 신호 정보 찾기
        /// </summary>
        /// <param name="pduInfo">pdu 정보</param>
        /// <param name="canSigName">
        /// 찾을 신호 경로
        /// 캔 채널 라벨/포트 이름/Frame 이름/Pdu 이름/신호 이름
        /// </param>
        /// <returns>신호 정보</returns>
        public static ArxmlCANSigInfo GetSigInfo(ArxmlCANPduInfo pduInfo, string canSigName)
        {
            // Null PDU, which is what a failed PDU lookup returns, gives null rather than an
            // exception.
            if (pduInfo == null)
            {
                return null;
            }

            // 캔 채널 라벨/포트 이름/Frame 이름/Pdu 이름/신호 이름
            string[] canSigPath = canSigName.Split('/');
            // Exactly five segments are required; a shorter or longer path yields null.
            if (canSigPath.Length != 5)
            {
                return null;
            }

            string findSigName = canSigPath[4];

            // 신호 정보 찾기
            foreach (ArxmlCANSigInfo sigInfo in pduInfo.SigList.Values)
            {
                if (sigInfo.Name == findSigName)
                {
                    return sigInfo;
                }
            }

            return null;
        }
    }
}
