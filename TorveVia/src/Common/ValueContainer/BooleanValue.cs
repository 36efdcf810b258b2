using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class BooleanValue : ScalarValue<bool>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of BooleanValue.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public BooleanValue(bool value) : base(value)
        {
            // Type is set after the base constructor, so it reads as its default inside base
            // construction.
            Type = DataType.Bool;
        }
        #endregion
    }
}
