/*
 * Defines DataTypeEnum and ChannelTypeEnum. Every ChannelTypeEnum member has an explicit number:
 * Undefined is -1 and the rest run from 0 to 21. Each member's integer value is therefore fixed
 * regardless of declaration order.
 */
using System;

using NordaTec.TcNgi.Components.InfoFileAccessor;


namespace Model
{
    #region チャネル定義

    /// <summary>
    /// With no explicit numbers, Real is 0 and String is 1, so reordering these members changes
    /// their integer values.
    /// </summary>
    public enum DataTypeEnum
    {
        Real,
        String
    }

    /// <summary>
    /// チャネルタイプを表す列挙型
    /// </summary>
    public enum ChannelTypeEnum
    {
        /// <summary>未定義</summary>
        Undefined = -1,
        /// <summary>温度</summary>
        Temperature = 0,
        /// <summary>アナログ入力</summary>
        AnalogInput = 1,
        /// <summary>アナログ出力</summary>
        AnalogOutput = 2,
        /// <summary>周波数</summary>
        Frequency = 3,
        /// <summary>周期・パルス幅</summary>
        Period = 4,
        /// <summary>デジタル入力</summary>
        DigitalInput = 5,
        /// <summary>デジタル出力</summary>
        DigitalOutput = 6,
        /// <summary>仮想入力</summary>
        VirtualInput = 7,
        /// <summary>仮想出力</summary>
        VirtualOutput = 8,
        /// <summary>Virtual Timer</summary>
        VirtualTimer = 9,
        /// <summary>回転計</summary>
        Tachometer = 10,
        /// <summary>String</summary>
        VirtualString = 11,
        /// <summary>Totalize</summary>
        Totalize = 12,
        /// <summary>配列</summary>
        Array = 13,
        /// <summary>仮想出力（配列）</summary>
        VirtualOutputArray = 14,

        // the further RDB channel types the driver (029) reads
        String = 15,
        IntArray = 16,
        FloatArray = 17,
        VariantArray = 18,
        VariantStaticArray = 19,
        Result = 20,
        UserDefinedStructureParameter = 21
    }

    #endregion    
}
