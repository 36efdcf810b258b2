/*
 * Mutable record describing a variable: its name, read and write access, the sizes XSize and
 * YSize, and its data type, all settable without validation.
 */
using TorveVia.Interface.Common.MetaInfo;
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Implementation.TestBench.Common.MetaInfo
{
    public class VariableInfo : IVariableInfo
    {
        #region METHODS
        public string Name { get; set; }
        public bool Readable { get; set; }
        public bool Writeable { get; set; }
        public ulong XSize { get; set; }
        public ulong YSize { get; set; }
        public DataType DataType { get; set; }

        #endregion
    }
}
