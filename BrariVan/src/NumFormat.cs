/*
 * Converts a numeric signal value into display text, choosing decimal or hexadecimal formatting
 * from the view setting's base. Decimal output builds a custom numeric format string from the
 * padding and decimal-digit settings, while hexadecimal output truncates to a 32-bit integer,
 * unsigned or signed depending on the value type.
 */
using NordaTec.TcNgi.Components.DbcFileAccessor;
using System;

namespace BrariVan
{
    internal static class NumFormat
    {
        internal static string NumToString(double value, ViewSettingInfo setting, SigValueType valueType)
        {
            BaseNumberType baseNumber = setting.BaseNumber;
            // This default is returned unchanged when the base is neither Decimal nor Hexadecimal.
            string ret = "0";

            if (baseNumber == BaseNumberType.Decimal)
            {
                ret = GetDecString(value, setting);
            }
            else if (baseNumber == BaseNumberType.Hexadecimal)
            {
                ret = GetHexString(value, setting, valueType);
            }

            return ret;
        }

        /// <summary>
        /// 10進数の文字列を取得する。
        /// </summary>
        /// <param name="value">値。</param>
        /// <param name="setting">表示設定。</param>
        /// <returns>10進数文字列。</returns>
        private static string GetDecString(double value, ViewSettingInfo setting)
        {
            bool zeroPadding = setting.ZeroPadding;
            int zeroPaddingDigits = setting.ZeroPaddingDigits;
            int decimalDigits = setting.DecimalDigits;

            string fmt = "";
            if (zeroPadding)
            {
                // PadLeft yields zeroPaddingDigits zeros, so 4 gives "0000" and 7 prints as
                // "0007"; a width of 1 or less leaves "0".
                fmt = "0".PadLeft(zeroPaddingDigits, '0');
            }
            else
            {
                fmt = "0";
            }

            if (decimalDigits > 0)
            {
                // Appends a point and decimalDigits zeros, so 2 gives ".00" and 3.14159 with
                // padding 4 prints "0003.14" (the separator follows the current culture).
                fmt += ".".PadRight(decimalDigits + 1, '0');
            }

            return value.ToString(fmt);
        }

        /// <summary>
        /// 16進文字列を取得する。
        /// </summary>
        /// <param name="value">値。</param>
        /// <param name="setting">表示設定。</param>
        /// <param name="valueType">値の型。</param>
        /// <returns>16進文字列。</returns>
        private static string GetHexString(double value, ViewSettingInfo setting, SigValueType valueType)
        {
            bool zeroPadding = setting.ZeroPadding;
            int zeroPaddingDigits = setting.ZeroPaddingDigits;

            string retStr = "";
            if (valueType == SigValueType.UnsignedInteger)
            {
                // The cast drops the fraction, so 255.9 becomes 255 and prints "FF".
                UInt32 valueUInt = (UInt32)value;
                if (zeroPadding)
                {
                    // The digit count sets a minimum width, so 255 with 4 digits prints "00FF".
                    retStr = valueUInt.ToString("X" + zeroPaddingDigits.ToString());
                }
                else
                {
                    retStr = valueUInt.ToString("X");
                }
            }
            else
            {
                // Negative values print in 32-bit two's complement, so -1 prints "FFFFFFFF".
                Int32 valueInt = (Int32)value;
                if (zeroPadding)
                {
                    retStr = valueInt.ToString("X" + zeroPaddingDigits.ToString());
                }
                else
                {
                    retStr = valueInt.ToString("X");
                }
            }

            return retStr;
        }
    }
}
