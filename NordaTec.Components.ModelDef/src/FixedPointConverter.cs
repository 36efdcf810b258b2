/*
 * Converts between stored integers and real values of a fixed-point type described by a binary
 * exponent, a slope and a bias, where real = 2^fixedExp × slope × integer + bias. Real2Int is the
 * rounding inverse of Int2Real. GetFixedPointLimit works out the integer range a bit width allows
 * and maps both ends through Int2Real to give the real range.
 */
using System;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// 固定小数点変換に関するユーティリティメソッドのクラスを表します。
    /// </summary>
    class FixedPointConverter
    {
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        public FixedPointConverter()
        {
        }

        /// <summary>
        /// 整数値を小数値へ変換します。
        /// </summary>
        /// <param name="intValue">整数値</param>
        /// <param name="fixedExp">FixedExp</param>
        /// <param name="fracSlope">FractionSlope</param>
        /// <param name="bias">Bias</param>
        /// <returns>小数値</returns>
        public static double Int2Real(double intValue, int fixedExp, double fracSlope, double bias)
        {
            try
            {
                // For example, fixedExp -2, slope 1 and bias 0 turn the integer 6 into 0.25 × 6 =
                // 1.5.
                return Math.Pow(2, fixedExp) * fracSlope * intValue + bias;
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// 小数値から整数値へ丸め込んで変換します。
        /// </summary>
        /// <param name="realValue">小数値</param>
        /// <param name="fixedExp">FixedExp</param>
        /// <param name="fracSlope">FractionSlope</param>
        /// <param name="bias">Bias</param>
        /// <returns>変換した整数値</returns>
        public static double Real2Int(double realValue, int fixedExp, double fracSlope, double bias)
        {
            try
            {
                // Halves round away from zero. With fixedExp -3, slope 1 and bias 0, the real
                // value 0.8125 gives 6.5, which becomes 7, and -0.8125 becomes -7. A zero divisor
                // yields an infinite or NaN result from the double division.
                return Math.Round((realValue - bias) / (Math.Pow(2, fixedExp) * fracSlope), MidpointRounding.AwayFromZero);
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// FixedPoint型のデータ型に応じた小数の限界値取得と、FixedPointの場合であって符号有りかどうかを取得します。
        /// </summary>
        /// <param name="isSigned">符号付きかどうかを取得する</param>
        /// <param name="requiredBits">必要なビット数を取得する</param>
        /// <param name="fixedExp">FixedExp</param>
        /// <param name="fracSlope">FractionSlope</param>
        /// <param name="bias">Bias</param>
        /// <param name="realLowerLimit">実数での最小値</param>
        /// <param name="realUpperLimit">実数での最大値</param>
        /// <returns>判定に成功した場合はtrue、それ以外の場合はfalse。</returns>
        public static bool GetFixedPointLimit(
            bool isSigned,
            int requiredBits,
            int fixedExp,
            double fracSlope,
            double bias,
            ref double realLowerLimit,
            ref double realUpperLimit)
        {
            try
            {
                if (!ValidateFixedPoint(requiredBits))
                {
                    // Outside 1 to 32 bits, false is returned and both ref limits keep the values
                    // they had.
                    return false;
                }

                double intLowerLimit = -1; //最小値
                double intUpperLimit = -1; //最大値

                // A single bit is taken as 0..1 whether or not the type is signed.
                if (requiredBits == 1)
                {
                    intLowerLimit = 0;
                    intUpperLimit = 1;
                }
                else
                {
                    double bitValue = Math.Pow(2, requiredBits);

                    if (isSigned)
                    {
                        // A signed n-bit range is -2^(n-1) to 2^(n-1)-1, so 8 bits give -128..127,
                        // while unsigned 8 bits give 0..255. With fixedExp -4, slope 1 and bias 0,
                        // signed 8 bits map to -8..7.9375.
                        bitValue /= 2;

                        intLowerLimit = bitValue * -1;
                        intUpperLimit = bitValue - 1;
                    }
                    else
                    {
                        intLowerLimit = 0;
                        intUpperLimit = bitValue - 1;
                    }
                }

                double realFixedPointLowerLimit = Int2Real(intLowerLimit, fixedExp, fracSlope, bias);
                double realFixedPointUpperLimit = Int2Real(intUpperLimit, fixedExp, fracSlope, bias);

                // Each limit is passed through its default string form and parsed back, so the
                // caller gets the value as that text represents it.
                realLowerLimit = Convert.ToDouble(realFixedPointLowerLimit.ToString());
                realUpperLimit = Convert.ToDouble(realFixedPointUpperLimit.ToString());

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// 指定サイズが固定小数点として1から32ビットの範囲内に収まっているかを検証します。
        /// </summary>
        /// <param name="requiredBits">必要なビット数を取得する値</param>
        /// <returns>範囲内であればtrue、それ以外の場合はfalse</returns>
        public static bool ValidateFixedPoint(int requiredBits)
        {
            if (requiredBits < 1 || 32 < requiredBits)
            {
                return false;
            }

            return true;
        }
    }
}
