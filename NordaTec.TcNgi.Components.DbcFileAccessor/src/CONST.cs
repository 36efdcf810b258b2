/*
 * Holds the keyword prefixes, limits and offset shared inside the accessor, plus the public enums
 * for a message ID format and a signal's byte order, value type and multiplexer role. Several
 * enums give one value more than one name, so each alias compares equal to its primary member.
 */
using System;

namespace NordaTec.TcNgi.Components.DbcFileAccessor
{
    internal static class CONST
    {
        /// <summary>
        /// DBC keyword prefixes; all except C_DBC_VAL end in a space, so any comparison against
        /// them includes that separator.
        /// </summary>
        internal const string C_DBC_MSG = "BO_ ";
        internal const string C_DBC_MSG_COMMENT = "CM_ BO_ ";
        internal const string C_DBC_SIG = "SG_ ";
        internal const string C_DBC_SIG_COMMENT = "CM_ SG_ ";
        internal const string C_DBC_SIG_VAL_TYPE = "SIG_VALTYPE_ ";
        internal const string C_DBC_MSG_ATTR_DEF = "BA_DEF_ ";
        internal const string C_DBC_MSG_ATTR_DEF_DEF = "BA_DEF_DEF_ ";
        internal const string C_DBC_MSG_ATTR = "BA_ ";
        internal const string C_DBC_VAL = "VAL_";

        internal const int C_MSG_COUNT_MAX = 2048;

        internal const double C_EXT_ID_OFFSET = 2147483648;

        /// <summary>
        /// Message and signal name limits are separate constants with the same value, 200, so each
        /// can change on its own.
        /// </summary>
        internal const int C_MSG_NAME_LENGTH_MAX = 200;
        internal const int C_SIG_NAME_LENGTH_MAX = 200;
    }

    public enum MsgIDFormat
    {
        Standard = 0,
        Extended
    }

    public enum SigByteOrder
    {
        Intel = 0,
        Motorola,
        /// <summary>
        /// Aliases reuse the numeric values, so Enum.ToString on such a value may return either
        /// name, and a switch cannot list both an alias and its primary as separate cases.
        /// </summary>
        INTEL = Intel,
        MOTOROLA = Motorola
    }

    public enum SigValueType
    {
        Signed = 0,
        Unsigned,
        Float,
        Double,
        SIGN_INTEGER = Signed,
        UNSIGN_INTEGER = Unsigned,
        UnsignedInteger = Unsigned,
        Uint8 = Unsigned,
        FLOAT = Float,
        DOUBLE = Double
    }

    public enum SigMultiplexerType
    {
        Signal = 0,
        Multiplexer,
        MultiplexedSignal,
        Plain = Signal,
        NO_MULTIPLEXER = Signal,
        MULTIPLEXER = Multiplexer,
        MULTIPLEXER_SIGNAL = Multiplexer,
        MultiplexVal = MultiplexedSignal,
        MULTIPLEXED = MultiplexedSignal,
        MULTIPLEXED_SIGNAL = MultiplexedSignal
    }
}
