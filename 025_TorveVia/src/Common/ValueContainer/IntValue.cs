using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Common.ValueContainer
{
    public class IntValue : ScalarValue<long>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of IntValue.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public IntValue(long value) : base(value)
        {
            // Type is set after the base constructor, so it reads as its default inside base
            // construction.
            Type = DataType.Int;
        }
        #endregion
    }
}
