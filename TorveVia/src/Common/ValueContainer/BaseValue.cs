/*
 * Common base for the value containers: each instance starts with its own new Attribute, and only
 * derived classes can set the Type tag.
 */
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public abstract class BaseValue : IBaseValue
    {
        #region CONSTRUCTOR
        protected BaseValue()
        { }
        #endregion

        #region PROPERTIES
        public IAttributes Attributes { get; set; } = new Attribute();

        public DataType Type { get; protected set; }
        #endregion
    }
}
