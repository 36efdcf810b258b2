using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class UintMatrixValue : MatrixValue<ulong>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of UintMatrixValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public UintMatrixValue(IList<IList<ulong>> values) : base(values)
        {
            // The base class deep-copies the rows, so the caller's lists stay independent of this
            // matrix.
            Type = DataType.UintMatrix;
        }

        /// <summary>
        /// Constructor of UintMatrixValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public UintMatrixValue(params IList<ulong>[] values) : base(values)
        {
            // Each argument is one row, for example two rows of three values; no arguments give a
            // 0x0 matrix.
            Type = DataType.UintMatrix;
        }
        #endregion
    }
}
