using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class IntMatrixValue : MatrixValue<long>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of IntMatrixValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public IntMatrixValue(IList<IList<long>> values) : base(values)
        {
            // The base class deep-copies the rows, so the caller's lists stay independent of this
            // matrix.
            Type = DataType.IntMatrix;
        }

        /// <summary>
        /// Constructor of IntMatrixValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public IntMatrixValue(params IList<long>[] values) : base(values)
        {
            // Each argument is one row, for example two rows of three values; no arguments give a
            // 0x0 matrix.
            Type = DataType.IntMatrix;
        }
        #endregion
    }
}
