using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class BooleanMatrixValue : MatrixValue<bool>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of BooleanMatrixValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public BooleanMatrixValue(IList<IList<bool>> values) : base(values)
        {
            // The base class deep-copies the rows, so the caller's lists stay independent of this
            // matrix.
            Type = DataType.BoolMatrix;
        }

        /// <summary>
        /// Constructor of BooleanMatrixValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public BooleanMatrixValue(params IList<bool>[] values) : base(values)
        {
            // Each argument is one row, for example two rows of three values; no arguments give a
            // 0x0 matrix.
            Type = DataType.BoolMatrix;
        }
        #endregion
    }
}
