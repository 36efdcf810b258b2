/*
 * Scalar container for a ulong: the base constructor stores the value first, then this constructor
 * tags the instance with DataType.Uint, which Type reports.
 */
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class UintValue : ScalarValue<ulong>, IUintValue
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of UintValue.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public UintValue(ulong value) : base(value)
        {
            Type = DataType.Uint;
        }
        #endregion
    }
}
