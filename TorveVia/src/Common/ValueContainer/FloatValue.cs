/*
 * Scalar container for a double: the base constructor stores the value first, then this
 * constructor tags the instance with DataType.Float, which Type reports.
 */
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class FloatValue : ScalarValue<double>, IFloatValue
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of FloatValue.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public FloatValue(double value) : base(value)
        {
            Type = DataType.Float;
        }
        #endregion
    }
}
