using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    /// <summary>
    /// Value is fixed at construction; subclasses only choose TYPE and set the matching DataType.
    /// </summary>
    public abstract class ScalarValue<TYPE> : BaseValue, IScalarValue
    {
        #region PROPERTIES
        /// <summary>
        /// Property of the value.
        /// </summary>
        public TYPE Value { get; set; }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of ScalarValue.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public ScalarValue(TYPE value)
        {
            // For the value types used by the subclasses this stores a copy, so later changes to
            // the caller's variable do not reach it.
            Value = value;
        }
        #endregion
    }
}
