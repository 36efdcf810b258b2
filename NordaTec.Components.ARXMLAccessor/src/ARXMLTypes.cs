/*
 * Enumerations and value classes describing AUTOSAR ARXML communication data: transmission mode,
 * transfer property, compu methods and their scales, and the E2E protection and secure onboard
 * communication settings of a PDU. The three classes are plain property bags. Their Clone methods
 * return copies that share no list with the original, so a caller can change a copy freely.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.Components.ARXMLAccessor
{
    /// <summary>PDU transmission mode (ARXML TRANSMISSION-MODE).</summary>
    public enum eTransmissionMode
    {
        /// <summary>
        /// The members after PERIODIC count up from 0, so USEDORBYGENERATOR is 4. Inserting a
        /// member shifts every later value.
        /// </summary>
        PERIODIC = 0,
        DIRECT,
        MIXED,
        NONE,
        USEDORBYGENERATOR,
    }

    /// <summary>Signal transfer property (ARXML TRANSFER-PROPERTY).</summary>
    public enum eTransferProperty
    {
        TRIGGERED = 0,
        PENDING,
        TRIGGEREDONCHANGE,
        TRIGGEREDONCHANGEWITHOUTREPETITION,
        TRIGGEREDWITHOUTREPETITION,
    }

    /// <summary>Compu method category; UNKNOWN (-1) when the signal has none.</summary>
    public enum eCompuMethodCategory
    {
        /// <summary>
        /// Because UNKNOWN is -1, IDENTICAL is 0. A field of this type that is never set therefore
        /// reads as IDENTICAL, not UNKNOWN.
        /// </summary>
        UNKNOWN = -1,
        IDENTICAL,
        LINEAR,
        SCALE_LINEAR,
        TEXTTABLE,
        SCALE_LINEAR_AND_TEXTTABLE,
        RAT_FUNC,
        SCALE_RAT_FUNC,
    }

    /// <summary>Limit interval type of a compu scale.</summary>
    public enum eIntervalType
    {
        CLOSED = 0,
        OPEN,
        INFINITE,
    }

    /// <summary>E2E protection profile.</summary>
    public enum eE2ECategory
    {
        NONE = 0,
        /// <summary>
        /// The values are positions, not profile numbers: PROFILE_04 is 3 and PROFILE_22 is 8. A
        /// profile number therefore cannot be cast straight to this enum.
        /// </summary>
        PROFILE_01,
        PROFILE_02,
        PROFILE_04,
        PROFILE_05,
        PROFILE_06,
        PROFILE_07,
        PROFILE_11,
        PROFILE_22,
    }

    /// <summary>E2E protection of a PDU.</summary>
    public class E2EInfo : ICloneable
    {
        public bool Valid { get; set; }
        public eE2ECategory Category { get; set; }
        public List<uint> DataIDs { get; set; } = new List<uint>();
        public uint E2EDataLength { get; set; }
        public uint E2ECRCOffset { get; set; }
        public uint E2ECounterOffset { get; set; }
        public uint E2EDataOffset { get; set; }

        public object Clone()
        {
            // MemberwiseClone copies every value property. DataIDs is then replaced with a new
            // list, so adding an ID to the copy leaves the original unchanged.
            E2EInfo copy = (E2EInfo)MemberwiseClone();
            copy.DataIDs = new List<uint>(DataIDs);
            return copy;
        }
    }

    /// <summary>Secure onboard communication settings of a PDU.</summary>
    public class SecureCommInfo : ICloneable
    {
        public bool Valid { get; set; }
        public uint AuthByteLength { get; set; }
        public uint SecureByteLength { get; set; }
        public string AuthAlgorithm { get; set; } = "";
        public uint AuthInfoTxLength { get; set; }
        public uint FreshValBitLength { get; set; }
        public uint FreshValTxBitLength { get; set; }
        public uint AuthDataFreshBitLength { get; set; }
        public uint AuthDataFreshStartBit { get; set; }
        public uint AuthBuildAttempts { get; set; }
        public uint AuthRetries { get; set; }
        public uint AuthDataId { get; set; }
        public uint AuthFreshValId { get; set; }
        public bool UseCryptoPdu { get; set; }
        public uint MACGenKeyId { get; set; }
        public bool SecVerify { get; set; }
        public bool UseAuthDataFresh { get; set; }

        public object Clone()
        {
            // A shallow copy is enough here, because every member is a value type or an immutable
            // string.
            return MemberwiseClone();
        }
    }

    /// <summary>One scale of a compu method: limits (as text) and rational function coefficients.</summary>
    public class CompuScaleInfo : ICloneable
    {
        /// <summary>
        /// The limits are kept as text and start as "0.0". Both interval types start as CLOSED, the
        /// zero member.
        /// </summary>
        public string LowerLimit { get; set; } = "0.0";
        public eIntervalType LowerLimitIntervalType { get; set; }
        public string UpperLimit { get; set; } = "0.0";
        public eIntervalType UpperLimitIntervalType { get; set; }
        public List<double> Numerator { get; set; } = new List<double>();
        public List<double> Denominator { get; set; } = new List<double>();

        public object Clone()
        {
            // Both coefficient lists are copied, so the copy and the original never share them.
            CompuScaleInfo copy = (CompuScaleInfo)MemberwiseClone();
            copy.Numerator = new List<double>(Numerator);
            copy.Denominator = new List<double>(Denominator);
            return copy;
        }
    }
}
