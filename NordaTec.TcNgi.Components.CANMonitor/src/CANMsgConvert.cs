using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NordaTec.TcNgi.Components.DbcFileAccessor;
using NordaTec.TcNgi.Components.CANdbCfgInfo;

namespace NordaTec.TcNgi.Components.CANMonitor
{
    /// <summary>
    /// CAN Message Conversion Class
    /// </summary>
    static internal class CANMsgConvert
    {
        #region ToMessage

        /// <summary>
        /// To message from CAN signal list
        /// </summary>
        /// <param name="input">CAN signal list</param>
        /// <returns>CAN message</returns>
        internal static byte[] ToMessage(CANMsgInfo msg)
        {
            Dictionary<CANSigKey, CANSigInfo> list = msg.SigList;
            short byteCount = msg.Length;

            // The frame buffer is fixed at 8 bytes; msg.Length is used as the byte count when
            // merging signals and must not exceed 8.
            byte[] msgData = new byte[8];
            double muxVal = 0;

            // exchange non multiplex signal
            foreach (CANSigInfo sigData in list.Values)
            {
                // Multiplexed signals are skipped in this first pass because the multiplexer value
                // that selects them is only known once the pass has read it.
                if (sigData.SigDef.MultiplexerType == SigMultiplexerType.MULTIPLEXED_SIGNAL)
                {
                    continue;
                }
                if (sigData.SigDef.MultiplexerType == SigMultiplexerType.MULTIPLEXER_SIGNAL)
                {
                    // If several signals are marked as multiplexer, the last one seen wins.
                    muxVal = sigData.SigValue;
                }

                ToMessageValue(sigData, msgData, byteCount);
            }

            // exchange multiplex signal
            foreach (CANSigInfo sigData in list.Values)
            {
                if (sigData.SigDef.MultiplexerType != SigMultiplexerType.MULTIPLEXED_SIGNAL)
                {
                    continue;
                }

                // Only multiplexed signals whose MultiplexValue equals the multiplexer's current
                // value are packed, so other variants leave their bits untouched.
                if (muxVal == sigData.SigDef.MultiplexValue)
                {
                    ToMessageValue(sigData, msgData, byteCount);
                }
            }

            return msgData;
        }

        /// <summary>
        /// To message from CAN signal
        /// </summary>
        /// <param name="input">CAN signal</param>
        private static void ToMessageValue(CANSigInfo sigInfo, byte[] data, short byteCount)
        {
            // 符号付き整数 = 32bit以下
            uint[] TxExponentArray = new uint[]
            {
                0x00000001,   0x00000003,   0x00000007,   0x0000000F,
                0x0000001F,   0x0000003F,   0x0000007F,   0x000000FF,
                0x000001FF,   0x000003FF,   0x000007FF,   0x00000FFF,
                0x00001FFF,   0x00003FFF,   0x00007FFF,   0x0000FFFF,
                0x0001FFFF,   0x0003FFFF,   0x0007FFFF,   0x000FFFFF,
                0x001FFFFF,   0x003FFFFF,   0x007FFFFF,   0x00FFFFFF,
                0x01FFFFFF,   0x03FFFFFF,   0x07FFFFFF,   0x0FFFFFFF,
                0x1FFFFFFF,   0x3FFFFFFF,   0x7FFFFFFF,   0xFFFFFFFF
            };

            // parameter from List
            DbcSig sigDef = sigInfo.SigDef;
            SigValueType valueType = sigDef.ValueType;
            double sigOfs = sigDef.Offset;

            // place to save result of convert
            byte[] result = new byte[8];

            // Get Value from CAN signal
            double val = sigInfo.SigValue;

            // is send target ?
            if (val - sigOfs == 0)
            {
                return;
            }

            // convert raw data
            switch (valueType)
            {
                // sign integer
                case SigValueType.SIGN_INTEGER:
                    result = ToMessageSInt(val, sigDef, TxExponentArray);
                    break;

                // unsign integer
                case SigValueType.UNSIGN_INTEGER:
                    result = ToMessageUInt(val, sigDef, TxExponentArray);
                    break;

                // single float
                case SigValueType.FLOAT:
                    result = ToMessageFloat(val, sigDef);
                    break;

                // double float
                case SigValueType.DOUBLE:
                    result = ToMessageDouble(val, sigDef);
                    break;
            }

            // operate or substitute
            ToMessageSetData(data, result, sigDef, byteCount);
        }

        /// <summary>
        /// External integer conversion（Signed）
        /// </summary>
        /// <param name="sigValue">For the specified signal</param>
        /// <param name="sigDef">Signal definition</param>
        /// <returns>Conversion result</returns>
        private static byte[] ToMessageSInt(double sigValue, DbcSig sigDef, uint[] canTxMask)
        {
            // sign row 32bitマスク
            uint[] TxExpArray = new uint[]
            {
                0x00000001,   0x00000002,   0x00000004,   0x00000008,
                0x00000010,   0x00000020,   0x00000040,   0x00000080,
                0x00000100,   0x00000200,   0x00000400,   0x00000800,
                0x00001000,   0x00002000,   0x00004000,   0x00008000,
                0x00010000,   0x00020000,   0x00040000,   0x00080000,
                0x00100000,   0x00200000,   0x00400000,   0x00800000,
                0x01000000,   0x02000000,   0x04000000,   0x08000000,
                0x10000000,   0x20000000,   0x40000000,   0x80000000
            };

            // parameter from List
            short startBit = (short)sigDef.StartBit;
            short bitCount = sigDef.BitCount;
            double sigOfs = sigDef.Offset;
            double sigFac = sigDef.Factor;

            // Revert value to raw value
            sigValue = (sigValue - sigOfs) / sigFac;

            // value rank
            int valRank = (int)(TxExpArray[bitCount - 1]);

            // prepare max value
            int maxVal = 0;
            double maxVal2 = 0;
            if (bitCount > 1)
            {
                // maxVal is the largest positive value of the field, e.g. 0x7F = 127 for 8 bits; a
                // 1-bit signed field gets 0.
                maxVal = (int)(canTxMask[bitCount - 2]);
                maxVal2 = canTxMask[bitCount - 2];
            }
            else
            {
                maxVal = 0;
                maxVal2 = 0;
            }

            // Limit max value
            if (sigValue > maxVal2)
            {
                sigValue = maxVal2;
            }
            else if (sigValue < -(maxVal2 + 1))
            {
                sigValue = -(maxVal2 + 1);
            }

            // Signed data
            int tmp = (int)Math.Round(sigValue * (1));
            if ((tmp & valRank) != 0)
            {
                if (tmp == valRank)
                {
                    tmp = -tmp;
                }
                else
                {
                    tmp = -((~tmp & maxVal) + 1);
                }
            }

            // Over flow Check
            if (tmp > maxVal)
            {
                tmp = maxVal;
            }
            else if (tmp < -(maxVal + 1))
            {
                tmp = -(maxVal + 1);
            }

            // TxMask
            tmp &= (int)maxVal + (int)TxExpArray[bitCount - 1];

            // Bit shift
            int low = 0;
            int high = 0;
            // A 64-bit frame is handled as two 32-bit halves; a field that crosses bit 32 is split
            // between low and high.
            if (startBit < 32)
            {
                if ((startBit + bitCount) <= 32)
                {
                    low = (int)tmp << startBit;
                    high = 0;
                }
                else
                {
                    low = (int)tmp << startBit;
                    high = (int)tmp >> (32 - startBit);
                }
            }
            else
            {
                low = 0;
                high = (int)tmp << startBit - 32;
            }

            // conver to bytes
            return Int32ToBytes(low, high);
        }

        /// <summary>
        /// External integer conversion（Unsigned）
        /// </summary>
        /// <param name="sigValue">For the specified signal</param>
        /// <param name="sigDef">Signal definition</param>
        /// <returns>Conversion result</returns>
        private static byte[] ToMessageUInt(double sigValue, DbcSig sigDef, uint[] canTxMask)
        {
            // parameter from List
            short startBit = (short)sigDef.StartBit;
            short bitCount = sigDef.BitCount;
            double sigOfs = sigDef.Offset;
            double sigFac = sigDef.Factor;

            // Revert value to raw value
            sigValue = (sigValue - sigOfs) / sigFac;

            // Prepare max value
            double maxVal = (uint)(canTxMask[bitCount - 1]);

            // tmp
            uint low = 0;
            uint high = 0;

            // Limit max value
            if (sigValue > maxVal)
            {
                sigValue = maxVal;
            }
            else if ((float)sigValue < 0)
            {
                sigValue = 0;
            }

            // Unsigned data
            uint tmp = (uint)Math.Round(sigValue * (1));

            // Bit shift
            if (startBit < 32)
            {
                if ((startBit + bitCount) <= 32)
                {
                    low = tmp << startBit;
                    high = 0;
                }
                else
                {
                    low = tmp << startBit;
                    high = tmp >> (32 - startBit);
                }
            }
            else
            {
                low = 0;
                high = tmp << startBit - 32;
            }

            // conver to bytes
            return UInt32ToBytes(low, high);
        }

        /// <summary>
        /// External floating conversion
        /// </summary>
        /// <param name="sigValue">For the specified signal</param>
        /// <param name="sigDef">Signal definition</param>
        /// <returns>Conversion result</returns>
        private static byte[] ToMessageFloat(double sigValue, DbcSig sigDef)
        {
            byte[] result = null;

            // parameter from List
            short startBit = (short)sigDef.StartBit;
            short bitCount = sigDef.BitCount;
            double sigOfs = sigDef.Offset;
            double sigFac = sigDef.Factor;

            // Revert value to raw value
            float tmp = (float)((sigValue - sigOfs) / sigFac);

            // convert Bytes
            if (startBit == 0)
            {
                // start at low side
                result = SingleToBytes(tmp, 0);
            }
            else if (startBit == 0x20)
            {
                // start at high side
                result = SingleToBytes(0, tmp);
            }
            else
            {
                // start at wherever
                uint[] val = ToUInt32(SingleToBytes(tmp, 0));
                uint low = val[0] << startBit;
                uint high = val[0] >> (32 - startBit);
                result = UInt32ToBytes(low, high);
            }

            return result;
        }

        /// <summary>
        /// External double conversion
        /// </summary>
        /// <param name="sigValue">For the specified signal</param>
        /// <param name="sigDef">Signal definition</param>
        /// <returns>Conversion result</returns>
        private static byte[] ToMessageDouble(double sigValue, DbcSig sigDef)
        {
            // parameter from List
            short startBit = (short)sigDef.StartBit;
            double sigOfs = sigDef.Offset;
            double sigFac = sigDef.Factor;

            double tmp = 0;

            // Only a double starting at bit 0 is encoded; any other start bit sends a raw value of
            // 0.
            if (startBit == 0)
            {
                tmp = (double)((sigValue - sigOfs) / sigFac);
            }

            // convert Bytes
            return DoubleToBytes(tmp);
        }

        /// <summary>
        /// Data add
        /// </summary>
        /// <param name="data">For the source data</param>
        /// <param name="tmp">For operation value</param>
        /// <param name="sigDef">Signal definition</param>
        private static void ToMessageSetData(byte[] data, byte[] tmp, DbcSig sigDef, short byteCount)
        {
            switch (sigDef.ByteOrder)
            {
                // Intel Operation
                case SigByteOrder.INTEL:
                    for (int i = 0; i < byteCount; i++)
                    {
                        data[i] += tmp[i];
                    }
                    break;

                // Motorola Operation
                case SigByteOrder.MOTOROLA:
                    // For Motorola order the 8-byte result is read back to front over byteCount
                    // bytes, so result byte byteCount-1 lands in frame byte 0.
                    for (int i = 0, j = byteCount - 1; i < byteCount; i++, j--)
                    {
                        data[i] += tmp[j];
                    }
                    break;
            }
        }
        #endregion ToMessage

        #region ToSignal

        /// <summary>
        /// To Signal from CAN Message
        /// </summary>
        /// <param name="input">CAN Message</param>
        /// <returns>CAN Signal List</returns>
        internal static CANMsgInfo ToSignal(CANMsgInfo msg, byte[] data)
        {
            // The signal values are written into a clone, so the message definition passed in is
            // not modified.
            CANMsgInfo result = (CANMsgInfo)((ParamOffset)msg).Clone();
            short byteCount = result.Length;

            byte[] intel = new byte[8];
            byte[] motorola = new byte[8];
            double muxVal = 0;

            // Both byte orders are prepared once per frame so that each signal only has to pick
            // one of them.
            ToSignalGetData(intel, motorola, data, byteCount);

            Dictionary<CANSigKey, CANSigInfo> list = result.SigList;

            // convert non multiplex signal
            foreach (CANSigInfo sigData in list.Values)
            {
                if (sigData.SigDef.MultiplexerType == SigMultiplexerType.MULTIPLEXED_SIGNAL)
                {
                    continue;
                }
                ToSignalValue(sigData, intel, motorola);

                // The multiplexer value is taken after its own conversion, so it is the decoded
                // value including factor and offset.
                if (sigData.SigDef.MultiplexerType == SigMultiplexerType.MULTIPLEXER_SIGNAL)
                {
                    muxVal = sigData.SigValue;
                }
            }

            // convert multiplex signal
            foreach (CANSigInfo sigData in list.Values)
            {
                if (sigData.SigDef.MultiplexerType != SigMultiplexerType.MULTIPLEXED_SIGNAL)
                {
                    continue;
                }

                if (muxVal == sigData.SigDef.MultiplexValue)
                {
                    ToSignalValue(sigData, intel, motorola);
                }
            }

            return result;
        }

        /// <summary>
        /// To Signal from CAN Message
        /// </summary>
        /// <param name="input">CAN Message</param>
        /// <returns>CAN Signal List</returns>
        private static void ToSignalValue(CANSigInfo sigInfo, byte[] intel, byte[] motorola)
        {
            // 符号付き整数
            uint[] RxExponentArray = new uint[]
            {
                0x00000001,   0x00000003,   0x00000007,   0x0000000F,
                0x0000001F,   0x0000003F,   0x0000007F,   0x000000FF,
                0x000001FF,   0x000003FF,   0x000007FF,   0x00000FFF,
                0x00001FFF,   0x00003FFF,   0x00007FFF,   0x0000FFFF,
                0x0001FFFF,   0x0003FFFF,   0x0007FFFF,   0x000FFFFF,
                0x001FFFFF,   0x003FFFFF,   0x007FFFFF,   0x00FFFFFF,
                0x01FFFFFF,   0x03FFFFFF,   0x07FFFFFF,   0x0FFFFFFF,
                0x1FFFFFFF,   0x3FFFFFFF,   0x7FFFFFFF,   0xFFFFFFFF
            };

            // place to save result of convert
            byte[] data = new byte[8];

            // parameter from List
            DbcSig sigDef = sigInfo.SigDef;
            SigByteOrder byteOrder = sigDef.ByteOrder;
            SigValueType valueType = sigDef.ValueType;
            double sigOfs = sigDef.Offset;
            double sigFac = sigDef.Factor;

            // select formate
            if (byteOrder == SigByteOrder.INTEL)
            {
                data = intel;
            }
            else
            {
                data = motorola;
            }

            // Converion : integer
            switch (valueType)
            {
                // sign integer
                case SigValueType.SIGN_INTEGER:
                    ToSignalSInt(sigInfo, data, RxExponentArray);
                    break;

                // unsign integer
                case SigValueType.UNSIGN_INTEGER:
                    ToSignalUInt(sigInfo, data, RxExponentArray);
                    break;

                // single float
                case SigValueType.FLOAT:
                    ToSignalFloat(sigInfo, data);
                    break;

                // double float
                case SigValueType.DOUBLE:
                    ToSignalDouble(sigInfo, data);
                    break;
            }
        }

        /// <summary>
        /// Intel and Motorola 変換
        /// </summary>
        /// <param name="intel">変換前データ</param>
        /// <param name="motorola">変換後データ</param>
        /// <param name="data">Message データ</param>
        /// <param name="byteCount">Byte数</param>
        private static void ToSignalGetData(byte[] intel, byte[] motorola, byte[] data, short byteCount)
        {
            // The motorola buffer holds the first byteCount bytes reversed, e.g. with byteCount 8
            // frame byte 7 becomes buffer byte 0; bytes past byteCount stay zero.
            for (int i = 0, j = byteCount - 1; i < byteCount; i++)
            {
                // A byte always lies between 0 and 255, so only the last branch ever runs.
                if (data[i] < 0)
                {
                    intel[i] = 0;
                    motorola[i] = 0;
                }
                else if (data[i] > 255)
                {
                    intel[i] = 255;
                    motorola[i] = 255;
                }
                else
                {
                    intel[i] = data[i];
                    motorola[i] = data[j--];
                }
            }
        }

        /// <summary>
        /// 内部整数変換（Sign付き）
        /// </summary>
        /// <param name="input">対象Signalリスト</param>
        private static void ToSignalSInt(CANSigInfo sigInfo, byte[] input, uint[] canTxMask)
        {
            // sign row 32bitマスク
            uint[] RxExpArray = new uint[]
            {
                0x00000001,   0x00000002,   0x00000004,   0x00000008,
                0x00000010,   0x00000020,   0x00000040,   0x00000080,
                0x00000100,   0x00000200,   0x00000400,   0x00000800,
                0x00001000,   0x00002000,   0x00004000,   0x00008000,
                0x00010000,   0x00020000,   0x00040000,   0x00080000,
                0x00100000,   0x00200000,   0x00400000,   0x00800000,
                0x01000000,   0x02000000,   0x04000000,   0x08000000,
                0x10000000,   0x20000000,   0x40000000,   0x80000000
            };

            // parameter from List
            DbcSig sigDef = sigInfo.SigDef;
            short startBit = (short)sigDef.StartBit;
            short bitCount = sigDef.BitCount;
            double sigOfs = sigDef.Offset;
            double sigFac = sigDef.Factor;

            // value rank 
            int valRank = (int)RxExpArray[bitCount - 1];

            // mask value 
            int mask = (int)canTxMask[bitCount - 1];

            // tmp
            int tmp = 0;

            // adjust value 
            uint[] CmpArrayVal = ToUInt32(input);

            // get value
            if (startBit < 32)
            {
                if ((startBit + bitCount) <= 32)
                {
                    tmp = (int)((long)(CmpArrayVal[0] >> startBit) & mask);
                }
                else
                {
                    // A field crossing bit 32 is built from the upper bits of the low half and the
                    // lower bits of the high half.
                    tmp = (int)(CmpArrayVal[0] >> startBit);
                    tmp += (int)(CmpArrayVal[1]) << (32 - startBit);
                    tmp &= mask;
                }
            }
            else
            {
                tmp = (int)((long)(CmpArrayVal[1] >> (startBit - 32)) & mask);
            }

            // Signed
            if ((tmp & valRank) != 0)
            {
                if (tmp == valRank)
                {
                    tmp = -tmp;
                }
                else
                {
                    mask = mask >> 1;
                    tmp = ~tmp + 1;
                    tmp = -((int)tmp & mask);
                }
            }

            // set value
            sigInfo.SigValue = (double)(tmp * sigFac + sigOfs);
        }

        /// <summary>
        /// 内部整数変換（Sign無し）
        /// </summary>
        /// <param name="input">対象Signalリスト</param>
        private static void ToSignalUInt(CANSigInfo sigInfo, byte[] input, uint[] canTxMask)
        {
            // parameter from List
            DbcSig sigDef = sigInfo.SigDef;
            short startBit = (short)sigDef.StartBit;
            short bitCount = sigDef.BitCount;
            double sigOfs = sigDef.Offset;
            double sigFac = sigDef.Factor;

            // take position value
            double pos = ((double)canTxMask[bitCount - 1]);

            // adjust value 
            uint[] CmpArrayVal = ToUInt32(input);

            // tmp
            uint tmp = 0;

            // get value
            if (startBit < 32)
            {
                if ((startBit + bitCount) <= 32)
                {
                    tmp = ((CmpArrayVal[0] >> startBit) & canTxMask[bitCount - 1]);
                }
                else
                {
                    tmp = (CmpArrayVal[0] >> startBit);
                    // Same split field as in the signed case, here on unsigned halves.
                    tmp += (CmpArrayVal[1]) << (32 - startBit);
                    tmp &= canTxMask[bitCount - 1];
                }
            }
            else
            {
                tmp = ((CmpArrayVal[1] >> (startBit - 32)) & canTxMask[bitCount - 1]);
            }

            // set value
            sigInfo.SigValue = (double)(tmp * sigFac + sigOfs);
        }

        /// <summary>
        /// Single Float 変換
        /// </summary>
        /// <param name="input">対象定義</param>
        /// <param name="output">Signal値</param>
        private static void ToSignalFloat(CANSigInfo sigInfo, byte[] input)
        {
            // parameter from List
            DbcSig sigDef = sigInfo.SigDef;
            short startBit = (short)sigDef.StartBit;
            double sigOfs = sigDef.Offset;
            double sigFac = sigDef.Factor;

            // convert
            float[] val = ToSingle(input);

            // get value
            if (startBit == 0)
            {
                // start at low side
                sigInfo.SigValue = (double)((float)(val[0] * (float)sigFac + (float)sigOfs));
            }
            else if (startBit == 0x20)
            {
                // start at high side
                sigInfo.SigValue = (double)((float)(val[1] * (float)sigFac + (float)sigOfs));
            }
            else
            {
                // start at wherever
                uint[] tmp = ToUInt32(input);
                float[] val2 = ToSingle(UInt32ToBytes((tmp[0] >> startBit) + ((tmp[1]) << (32 - startBit)), 0));
                sigInfo.SigValue = (double)((float)(val2[0] * (float)sigFac + (float)sigOfs));
            }
        }

        /// <summary>
        /// Double Double 変換
        /// </summary>
        /// <param name="input">対象定義</param>
        /// <param name="output">Signal値</param>
        private static void ToSignalDouble(CANSigInfo sigInfo, byte[] input)
        {
            // parameter from List
            DbcSig sigDef = sigInfo.SigDef;
            short startBit = (short)sigDef.StartBit;
            short bitCount = sigDef.BitCount;
            double sigOfs = sigDef.Offset;
            double sigFac = sigDef.Factor;

            // Only a 64-bit double at bit 0 is decoded; otherwise SigValue keeps its earlier
            // value.
            if (startBit == 0 && bitCount == 64)
            {
                double val = ToDouble(input);
                sigInfo.SigValue = (double)(val * sigFac + sigOfs);
            }
        }
        #endregion ToSignal

        #region Byte Array Conversion
        //! Convert two Int32 to byte array.
        //! \param[in] low      Lower 32 bits
        //! \param[in] high     Upper 32 bits
        //! \return Converted byte array
        private static byte[] Int32ToBytes(int low, int high)
        {
            byte[] buf = new byte[8];
            int i = 0;
            // BitConverter uses the machine byte order, which is little-endian on .NET Framework
            // on Windows, so low fills bytes 0..3 and high fills bytes 4..7.
            BitConverter.GetBytes(low).CopyTo(buf, i);
            i = i + 4;
            BitConverter.GetBytes(high).CopyTo(buf, i);
            return buf;
        }
        //! Convert two UInt32 to byte array.
        //! \param[in] low      Lower 32 bits
        //! \param[in] high     Upper 32 bits
        //! \return Converted byte array
        private static byte[] UInt32ToBytes(uint low, uint high)
        {
            byte[] buf = new byte[8];
            int i = 0;
            BitConverter.GetBytes(low).CopyTo(buf, i);
            i = i + 4;
            BitConverter.GetBytes(high).CopyTo(buf, i);
            return buf;
        }
        //! Convert two float (Single) to byte array.
        //! \param[in] low      Lower 32 bits
        //! \param[in] high     Upper 32 bits
        //! \return Converted byte array
        private static byte[] SingleToBytes(float low, float high)
        {
            byte[] buf = new byte[8];
            int i = 0;
            BitConverter.GetBytes(low).CopyTo(buf, i);
            i = i + 4;
            BitConverter.GetBytes(high).CopyTo(buf, i);
            return buf;
        }
        //! Convert double to byte array.
        //! \param[in] val      Value
        //! \return Converted byte array
        private static byte[] DoubleToBytes(double val)
        {
            byte[] buf = new byte[8];
            int i = 0;
            BitConverter.GetBytes(val).CopyTo(buf, i);
            return buf;
        }
        //! Convert byte array to two Int32.
        //! \param[in] data     Data to be converted
        //! \return Converted value (0:Lower 32-bit 1:Higher 32-bit)
        private static int [] ToInt32(byte [] data)
        {
            int [] val = new int[2];
            int i = 0;
            val[0] = BitConverter.ToInt32(data, i);
            i = i + 4;
            val[1] = BitConverter.ToInt32(data, i);
            return val;
        }
        //! Convert byte array to two UInt32.
        //! \param[in] data     Data to be converted
        //! \return Converted value (0:Lower 32-bit 1:Higher 32-bit)
        private static uint [] ToUInt32(byte [] data)
        {
            uint [] val = new uint[2];
            int i = 0;
            val[0] = BitConverter.ToUInt32(data, i);
            i = i + 4;
            val[1] = BitConverter.ToUInt32(data, i);
            return val;
        }
        //! Convert byte array to two Single (float).
        //! \param[in] data     Data to be converted
        //! \return Converted value (0:Lower 32-bit 1:Higher 32-bit)
        private static float [] ToSingle(byte [] data)
        {
            float [] val = new float[2];
            int i = 0;
            val[0] = BitConverter.ToSingle(data, i);
            i = i + 4;
            val[1] = BitConverter.ToSingle(data, i);
            return val;
        }
        //! Convert byte array to double.
        //! \param[in] data     Data to be converted
        //! \return Converted value 
        private static double ToDouble(byte [] data)
        {
            return (BitConverter.ToDouble(data, 0));
        }

        #endregion
    }
}
