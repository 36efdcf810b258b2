/*
 * Represents one DBC signal as a mutable record of bit layout, scaling, range, multiplexing and
 * value-table settings, with ValueDef pairing an unsigned raw value with its description text.
 * Both classes implement ICloneable. DbcSig.Clone copies each scalar setting and clones every
 * ValueDef into a fresh list, so a copy's value table can be edited without touching the original.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.DbcFileAccessor
{
    public class DbcSig : ICloneable
    {
        private string label = "";
        private int enable = 0;
        private UInt16 startBit = 0;
        private UInt16 startBitOriginal = 0;
        private byte bitCount = 0;
        private SigByteOrder byteOrder = SigByteOrder.Intel;
        private SigValueType valueType = SigValueType.Signed;
        private double factor = 0.0F;
        private double offset = 0.0F;
        /// <summary>
        /// Min, Max and DefaultValue are kept as strings that default to "0.0". This class never
        /// parses them into numbers.
        /// </summary>
        private string min = "0.0";
        private string max = "0.0";
        private string defaultValue = "0.0";
        private SigMultiplexerType multiplexerType = SigMultiplexerType.Signal;
        private uint multiplexValue = 0;
        private string unit = "";
        /// <summary>
        /// Starts as an empty list, so ValueTable is non-null unless a caller assigns null through
        /// the setter. Clone needs it to be non-null because it loops over the entries.
        /// </summary>
        private List<ValueDef> valueTable = new List<ValueDef>();
        private bool select = false;

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        public int Enable
        {
            get { return enable; }
            set { enable = value; }
        }

        public UInt16 StartBit
        {
            get { return startBit; }
            set { startBit = value; }
        }

        public UInt16 StartBitOriginal
        {
            get { return startBitOriginal; }
            set { startBitOriginal = value; }
        }

        public byte BitCount
        {
            get { return bitCount; }
            set { bitCount = value; }
        }

        public SigByteOrder ByteOrder
        {
            get { return byteOrder; }
            set { byteOrder = value; }
        }

        public SigValueType ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }

        public double Factor
        {
            get { return factor; }
            set { factor = value; }
        }

        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public string Min
        {
            get { return min; }
            set { min = value; }
        }

        public string Max
        {
            get { return max; }
            set { max = value; }
        }

        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        public SigMultiplexerType MultiplexerType
        {
            get { return multiplexerType; }
            set { multiplexerType = value; }
        }

        public uint MultiplexValue
        {
            get { return multiplexValue; }
            set { multiplexValue = value; }
        }

        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// The setter stores the given list reference without copying it, so later changes made
        /// through the caller's list also appear in this signal.
        /// </summary>
        public List<ValueDef> ValueTable
        {
            get { return valueTable; }
            set { valueTable = value; }
        }

        public bool Select
        {
            get { return select; }
            set { select = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// Strings are shared by reference because they cannot be changed in place. Only the
        /// ValueDef entries, which are mutable, are cloned one by one.
        /// </summary>
        public object Clone()
        {
            DbcSig obj = new DbcSig();

            obj.Label = Label;
            obj.Enable = Enable;

            obj.StartBit = StartBit;
            obj.StartBitOriginal = StartBitOriginal;
            obj.BitCount = BitCount;
            obj.ByteOrder = ByteOrder;
            obj.ValueType = ValueType;
            obj.Factor = Factor;
            obj.Offset = Offset;
            obj.Min = Min;
            obj.Max = Max;
            obj.DefaultValue = DefaultValue;
            obj.MultiplexerType = MultiplexerType;
            obj.MultiplexValue = MultiplexValue;
            obj.Unit = Unit;

            // value table
            foreach (ValueDef v in this.ValueTable)
            {
                obj.ValueTable.Add((ValueDef)v.Clone());
            }

            // select
            obj.select = this.select;

            return obj;
        }

        #endregion
    }

    /// <summary>
    /// One value-table entry. For example, cloning {Value 3, Description "On"} gives a separate {3,
    /// "On"}, so editing the clone leaves the original unchanged.
    /// </summary>
    public class ValueDef : ICloneable
    {
        private uint val = 0;
        private string description = "";

        public uint Value
        {
            get { return val; }
            set { val = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        #region ICloneable Members

        public object Clone()
        {
            ValueDef obj = new ValueDef
            {
                Value = Value,
                Description = Description
            };

            return obj;
        }

        #endregion
    }
}
