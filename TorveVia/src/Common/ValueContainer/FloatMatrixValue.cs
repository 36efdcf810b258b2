using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class FloatMatrixValue : MatrixValue<double>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of FloatMatrixValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public FloatMatrixValue(IList<IList<double>> values) : base(values)
        {
            // The base class deep-copies the rows, so the caller's lists stay independent of this
            // matrix.
            Type = DataType.FloatMatrix;
        }

        /// <summary>
        /// Constructor of FloatMatrixValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public FloatMatrixValue(params IList<double>[] values) : base(values)
        {
            // Each argument is one row, for example two rows of three values; no arguments give a
            // 0x0 matrix.
            Type = DataType.FloatMatrix;
        }
        #endregion
    }
}
