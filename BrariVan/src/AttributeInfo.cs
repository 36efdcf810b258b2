using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrariVan
{
    /// <summary>
    /// Information for attribute of message or network.
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    public class AttributeInfo : ViewSettingInfo
    {
        /// <summary>
        /// Description of dlc
        /// </summary>
        protected const string k_DLC_DESCRIPTION = "CAN 2.0: DLC 0-8, CAN FD: DLC 0-15.\n" +
                                                   "DLC 0-8: 0-8 bytes, " +
                                                   "9: 12 bytes, 10: 16 bytes, 11: 20 bytes, 12: 24 bytes, 13: 32 bytes, 14: 48 bytes, 15: 64 bytes.";
        /// <summary>
        /// Data length code
        /// </summary>
        protected byte dlc;
        /// <summary>
        /// Transmission start flag
        /// </summary>
        protected bool txEnable = true;
        /// <summary>
        /// Cycle time
        /// </summary>
        protected uint cycleTime = 2;
        /// <summary>
        /// Function of calculation set with the user definition process, available / not available
        /// </summary>
        protected bool msgUserDefCalcEnable;
        /// <summary>
        /// Function of calculation set with the user definition process, available / not available
        /// </summary>
        protected bool sigUserDefCalcEnable;

        /// <summary>
        /// Data length code
        /// </summary>
        [Category("MessageAttribute"), Description(k_DLC_DESCRIPTION)]
        public virtual byte DLC
		{
			get
			{
				return dlc;
			}
			set
			{
				dlc = value;
			}
		}
        /// <summary>
        /// Transmission start flag
        /// </summary>
        [Category("MessageAttribute")]
        public virtual bool TxEnable
		{
			get
			{
				return txEnable;
			}
			set
			{
				txEnable = value;
			}
		}
        /// <summary>
        /// Cycle time
        /// </summary>
        [Category("MessageAttribute")]
        public virtual uint CycleTime
		{
			get
			{
				return cycleTime;
			}
			set
			{
				cycleTime = value;
			}
		}
        /// <summary>
        /// Function of calculation set with the user definition process, available / not available
        /// </summary>
        [Category("MessageAttribute")]
        public virtual bool MsgUserDefCalcEnable
		{
			get
			{
				return msgUserDefCalcEnable;
			}
			set
			{
				msgUserDefCalcEnable = value;
			}
		}
        /// <summary>
        /// Function of calculation set with the user definition process, available / not available
        /// </summary>
        [Category("SignalAttribute")]
        public virtual bool SigUserDefCalcEnable
		{
			get
			{
				return sigUserDefCalcEnable;
			}
			set
			{
				sigUserDefCalcEnable = value;
			}
		}

        /// <summary>
        /// List of bytes used for length and DLC conversions.
        /// The list order is used to construct an array of bytes indexed by DLC.
        /// Therefore, changing this list requires updating all code gated by or on the DLC.
        /// </summary>
        private static readonly byte[] DLC_TO_LENGTH = new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 12, 16, 20, 24, 32, 48, 64 };

        /// <summary>
        /// Convert length to DLC
        /// </summary>
        /// <param name="length">length in bytes</param>
        /// <returns>corresponding dlc</returns>
        /// <remarks>
        /// Validity check of length is not performed by this library.
        /// </remarks>
        public static byte ConvertLengthToDLC(byte length)
        {
            return (byte)Array.IndexOf(DLC_TO_LENGTH, length);
        }

        /// <summary>
        /// Convert DLC to length
        /// </summary>
        /// <param name="dlc">excepted value 0-15</param>
        /// <returns>corresponding length</returns>
        /// <remarks>
        /// Validity check of DLC is not performed by this library.
        /// </remarks>
        public static byte ConvertDLCToLength(byte dlc)
        {
            return DLC_TO_LENGTH[dlc];
        }
    }

    /// <summary>
    /// Information for attribute of message or network.
    /// (Cycle time is ReadOnly)
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    public class ReadOnlyCycleTimeAttributeInfo : AttributeInfo
    {
        /// <summary>
        /// Data length code
        /// </summary>
        [Category("MessageAttribute"), Description(k_DLC_DESCRIPTION)]
        public override byte DLC
		{
			get
			{
				return dlc;
			}
			set
			{
				dlc = value;
			}
		}
        /// <summary>
        /// Transmission start flag
        /// </summary>
        [Category("MessageAttribute")]
        public override bool TxEnable
		{
			get
			{
				return txEnable;
			}
			set
			{
				txEnable = value;
			}
		}
        /// <summary>
        /// Cycle time
        /// </summary>
        [Category("MessageAttribute")]
        [ReadOnly(true)]
        public override uint CycleTime
		{
			get
			{
				return cycleTime;
			}
			set
			{
				cycleTime = value;
			}
		}
        /// <summary>
        /// Function of calculation set with the user definition process, available / not available
        /// </summary>
        [Category("MessageAttribute")]
        public override bool MsgUserDefCalcEnable
		{
			get
			{
				return msgUserDefCalcEnable;
			}
			set
			{
				msgUserDefCalcEnable = value;
			}
		}
        /// <summary>
        /// Function of calculation set with the user definition process, available / not available
        /// </summary>
        [Category("SignalAttribute")]
        public override bool SigUserDefCalcEnable
		{
			get
			{
				return sigUserDefCalcEnable;
			}
			set
			{
				sigUserDefCalcEnable = value;
			}
		}
	}

    /// <summary>
    /// Information for attribute of message or network.
    /// (All attributes is ReadOnly)
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    public class ReadOnlyAttributeInfo : AttributeInfo
    {
        /// <summary>
        /// Data length code
        /// </summary>
        [ReadOnly(true)]
        [Category("MessageAttribute"), Description(k_DLC_DESCRIPTION)]
        public override byte DLC
		{
			get
			{
				return dlc;
			}
			set
			{
				dlc = value;
			}
		}
        /// <summary>
        /// Transmission start flag
        /// </summary>
        [Category("MessageAttribute")]
        [ReadOnly(true)]
        public override bool TxEnable
		{
			get
			{
				return txEnable;
			}
			set
			{
				txEnable = value;
			}
		}
        /// <summary>
        /// Cycle time
        /// </summary>
        [Category("MessageAttribute")]
        [ReadOnly(true)]
        public override uint CycleTime
		{
			get
			{
				return cycleTime;
			}
			set
			{
				cycleTime = value;
			}
		}
        /// <summary>
        /// Function of calculation set with the user definition process, available / not available
        /// </summary>
        [Category("MessageAttribute")]
        [ReadOnly(true)]
        public override bool MsgUserDefCalcEnable
		{
			get
			{
				return msgUserDefCalcEnable;
			}
			set
			{
				msgUserDefCalcEnable = value;
			}
		}
        /// <summary>
        /// Function of calculation set with the user definition process, available / not available
        /// </summary>
        [Category("SignalAttribute")]
        [ReadOnly(true)]
        public override bool SigUserDefCalcEnable
		{
			get
			{
				return sigUserDefCalcEnable;
			}
			set
			{
				sigUserDefCalcEnable = value;
			}
		}
	}
}
