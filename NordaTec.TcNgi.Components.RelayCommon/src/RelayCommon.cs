/*
 * Defines relay, device and board-type enumerations, plus a lookup that scans every RelayType
 * value and matches its name exactly, leaving Unknown when nothing matches.
 */
using System;

namespace NordaTec.TcNgi.Components.RelayCommon {
    public static class EnumRelay {
        /// <summary>
        /// The comparison is case-sensitive, so "FailGndShort" and "FailGNDShort" give different
        /// values; a null or unlisted string returns false.
        /// </summary>
        public static bool RelayTypeTryParse(string str, out RelayType result) {
            result = RelayType.Unknown;
            // Unknown and UNKNOWN share -1, and ToString yields only one name for a shared value,
            // so only one of those spellings may match.
            foreach (RelayType v in Enum.GetValues(typeof(RelayType))) {
                if (v.ToString() == str) {
                    result = v;
                    return true;
                }
            }
            return false;
        }
    }
    public enum RelayType {
        /// <summary>
        /// Later members count up from 0 in order, so inserting one renumbers every member after
        /// it.
        /// </summary>
        Unknown = -1,
        Switch,
        General,
        Open,
        FailOpen,
        FailGndShort,
        FailVbShort,
        FailLoadShort,
        HighLow,
        CANResistance1,
        CANResistance2,
        CANHighLow,
        CANParallel,
        CANParallel1,
        CANParallel2,
        CANParallel3,
        COMEXT12,
        COMEXT34,
        COMTTL,
        LIN,
        KLINE,
        DIG_IN,
        DIG_IN_13,
        DIG_IN_14,
        DIG_IN_15,
        CAN120OHMResistance,
        CAN60OHMResistance,
        CANOpen,
        CANCH12Connect,
        CANCH23Connect,
        CANCH34Connect,
        SerialEXT1_2,
        SerialEXT3_4,
        SerialTTL,
        FailGNDShort,
        FailVBShort,
        UNKNOWN = Unknown
    }
    public enum RelayDeviceType {
        Unknown = -1,
        AD7912,
        AD7912_90,
        GENESYS,
        /// <summary>
        /// These aliases share numeric values with the plain names and compare equal to them.
        /// </summary>
        ADI_AD7912 = AD7912,
        ADI_AD7912_90 = AD7912_90
    }
    public enum AD7912BoardType {
        Unknown = -1,
        AD7912_01,
        AD7912_02,
        AD7912_03DI,
        AD7912_03DO,
        AD7912_17,
        AD7912_101,
        AD7912_102,
        AD7912_107,
        AD7912_108,
        CustomBoard
    }
    public enum AD7912_90BoardType {
        Unknown = -1,
        RelayBoard,
        OpenBoard,
        SwitchBoard,
        FETBoard,
        CustomBoard,
        RESERVED
    }
}
