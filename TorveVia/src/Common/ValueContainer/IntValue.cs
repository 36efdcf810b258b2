/*
 * Scalar container for a long: the base constructor stores the value first, then this constructor
 * tags the instance with DataType.Int, which Type reports.
 */
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class IntValue : ScalarValue<long>, IIntValue
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of IntValue.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public IntValue(long value) : base(value)
        {
            Type = DataType.Int;
        }
        #endregion
    }
}
