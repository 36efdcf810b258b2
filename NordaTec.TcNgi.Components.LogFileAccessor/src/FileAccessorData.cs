using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace NordaTec.TcNgi.Components.LogFileAccessor
{
    /// <summary>Type of one logged value.</summary>
    public enum DataType
    {
        Double,
        Single,
        Int8,
        UInt8,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Boolean,
        Int64,
        UInt64
    }

    /// <summary>The value of one logged item, stored as the member that Type names.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct DataValue
    {
        /// <summary>
        /// Every member starts at byte 0, so the struct is 8 bytes and writing one member
        /// overwrites the others; only the member matching FileAccessorData.Type is meaningful, and
        /// reading another reinterprets the same bytes.
        /// </summary>
        [FieldOffset(0)] public double Dval;
        [FieldOffset(0)] public float Sval;
        [FieldOffset(0)] public sbyte I8val;
        [FieldOffset(0)] public byte U8val;
        [FieldOffset(0)] public short I16val;
        [FieldOffset(0)] public ushort U16val;
        [FieldOffset(0)] public int I32val;
        [FieldOffset(0)] public uint U32val;
        [FieldOffset(0)] public bool Bval;
        [FieldOffset(0)] public long I64val;
        [FieldOffset(0)] public ulong U64val;
    }

    /// <summary>One value of a log record: its type, display format and value.</summary>
    public struct FileAccessorData
    {
        public DataType Type;
        public string Format;
        public DataValue Value;

        /// <summary>
        /// Widens the member named by Type to double; Boolean becomes 1 or 0, and Int64 or UInt64
        /// values beyond 2^53 in magnitude are rounded to the nearest double.
        /// </summary>
        public double ToDouble()
        {
            switch (Type)
            {
                case DataType.Single: return Value.Sval;
                case DataType.Int8: return Value.I8val;
                case DataType.UInt8: return Value.U8val;
                case DataType.Int16: return Value.I16val;
                case DataType.UInt16: return Value.U16val;
                case DataType.Int32: return Value.I32val;
                case DataType.UInt32: return Value.U32val;
                case DataType.Boolean: return Value.Bval ? 1 : 0;
                case DataType.Int64: return Value.I64val;
                case DataType.UInt64: return Value.U64val;
                default: return Value.Dval;
            }
        }

        /// <summary>The value as text (invariant culture; Format applies to the numeric types).</summary>
        public override string ToString()
        {
            // An empty Format counts as none, so integers use the general format and Single and
            // Double use "R", which round-trips (0.1f gives "0.1"); Boolean ignores Format.
            string f = string.IsNullOrEmpty(Format) ? null : Format;
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (Type)
            {
                case DataType.Single: return Value.Sval.ToString(f ?? "R", c);
                case DataType.Int8: return Value.I8val.ToString(f, c);
                case DataType.UInt8: return Value.U8val.ToString(f, c);
                case DataType.Int16: return Value.I16val.ToString(f, c);
                case DataType.UInt16: return Value.U16val.ToString(f, c);
                case DataType.Int32: return Value.I32val.ToString(f, c);
                case DataType.UInt32: return Value.U32val.ToString(f, c);
                case DataType.Boolean: return Value.Bval ? "1" : "0";
                case DataType.Int64: return Value.I64val.ToString(f, c);
                case DataType.UInt64: return Value.U64val.ToString(f, c);
                default: return Value.Dval.ToString(f ?? "R", c);
            }
        }
    }

    /// <summary>A log file writer: one record (time first, then the items) a Write.</summary>
    public interface IFileWriter
    {
        /// <summary>
        /// With append true, MatFileWriter reloads the existing rows while MdfFileWriter adds
        /// records after the existing ones.
        /// </summary>
        void Open(string filePath, bool append);
        void Write(List<FileAccessorData> data);
        void Close();
    }
}
