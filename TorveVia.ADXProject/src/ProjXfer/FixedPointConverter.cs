/*
 * Converts between raw integer codes and physical values under a linear scaling, physical =
 * 2^fixedExp × fracSlope × raw + bias, and derives the physical range that a signed or unsigned
 * code of a given bit width can cover. GetFixedPointLimit checks the width with
 * ValidateFixedPoint, builds the raw minimum and maximum, then maps both through Int2Real. The
 * static methods share no state, and failures come back as 0.0 or false rather than as exceptions.
 */
using System;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// 固定小数管理クラス
    /// </summary>
    internal class FixedPointConverter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FixedPointConverter()
        {
        }

        /// <summary>
        /// Rawデータを物理値に変換
        /// </summary>
        /// <param name="intValue">Rawデータ</param>
        /// <param name="fixedExp">固定小数情報</param>
        /// <param name="fracSlope">固定小数情報</param>
        /// <param name="bias">固定小数情報</param>
        /// <returns>物理値</returns>
        public static double Int2Real(double intValue, int fixedExp, double fracSlope, double bias)
        {
            try
            {
                // Example: fixedExp -3, fracSlope 1.0, bias 0.5 and raw 10 give 0.125 × 1.0 × 10 +
                // 0.5 = 1.75.
                return Math.Pow(2.0, (double)fixedExp) * fracSlope * (intValue) + (bias);
            }
            catch (System.Exception e)
            {
            }
            return 0.0;
        }

        /// <summary>
        /// 物理値をRawデータに変換
        /// </summary>
        /// <param name="realValue">物理値</param>
        /// <param name="fixedExp">固定小数情報</param>
        /// <param name="fracSlope">固定小数情報</param>
        /// <param name="bias">固定小数情報</param>
        /// <returns>Rawデータ</returns>
        public static double Real2Int(double realValue, int fixedExp, double fracSlope, double bias)
        {
            try
            {
                // Inverse of Int2Real, rounded half away from zero: with the same scaling, 1.75
                // gives (1.75 − 0.5) / 0.125 = 10, and 1.8125 gives 10.5, which becomes 11. A zero
                // fracSlope divides by zero in double arithmetic, which yields infinity or NaN
                // rather than an exception.
                return Math.Round((realValue - (bias)) / (Math.Pow(2.0, (double)fixedExp) * fracSlope), MidpointRounding.AwayFromZero);
            }
            catch (System.Exception e)
            {
            }
            return 0.0;
        }

        /// <summary>
        /// 固定小数制限値を取得
        /// </summary>
        /// <param name="isSigned">符号区分</param>
        /// <param name="requiredBits">ビット数</param>
        /// <param name="fixedExp">固定小数情報</param>
        /// <param name="fracSlope">固定小数情報</param>
        /// <param name="bias">固定小数情報</param>
        /// <param name="realLowerLimit">物理値</param>
        /// <param name="realUpperLimit">物理値</param>
        /// <returns>true:OK,false:NG</returns>
        public static bool GetFixedPointLimit(bool isSigned, int requiredBits, int fixedExp, double fracSlope, double bias, ref double realLowerLimit, ref double realUpperLimit)
        {
            try
            {
                // The ref outputs keep their incoming values whenever false is returned.
                if (!ValidateFixedPoint(requiredBits))
                {
                    return false;
                }

                double intLowerLimit = -1.0;
                double intUpperLimit = -1.0;
                // A 1-bit code is always 0 or 1, whether or not isSigned is set.
                if (requiredBits == 1)
                {
                    intLowerLimit = 0.0;
                    intUpperLimit = 1.0;
                }
                else
                {
                    var tmp = Math.Pow(2.0, (double)requiredBits);
                    // For n bits, signed codes run from −2^(n−1) to 2^(n−1) − 1 and unsigned ones
                    // from 0 to 2^n − 1, so 8 bits give −128..127 or 0..255.
                    if (isSigned)
                    {
                        tmp /= 2.0;
                        intLowerLimit = (tmp) * (-1.0);
                        intUpperLimit = (tmp) - 1.0;
                    }
                    else
                    {
                        intLowerLimit = 0.0;
                        intUpperLimit = (tmp) - 1.0;
                    }
                }

                // Rawデータを物理値に変換
                double realLower = Int2Real(intLowerLimit, fixedExp, fracSlope, bias);
                // The limits follow the raw ends, so a negative fracSlope makes realLower the
                // larger of the two.
                double realUpper = Int2Real(intUpperLimit, fixedExp, fracSlope, bias);

                // チェック用
                realLowerLimit = System.Convert.ToDouble(realLower.ToString());
                // Each limit is written out with its default ToString and parsed back under the
                // current culture, so the caller gets the value that the text form shows.
                realUpperLimit = System.Convert.ToDouble(realUpper.ToString());

                return true;
            }
            catch (System.Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// ビット数を検証
        /// </summary>
        /// <param name="requiredBits">ビット数</param>
        /// <returns>true:OK,false:NG</returns>
        public static bool ValidateFixedPoint(int requiredBits)
        {
            // Accepts 1 to 32 bits inclusive; 0 and 33 both fail.
            if (1 > requiredBits || requiredBits > 32)
            {
                return false;
            }
            return true;
        }
    }
}
