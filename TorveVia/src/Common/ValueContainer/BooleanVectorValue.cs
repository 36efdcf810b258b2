using TorveVia.Implementation.TestBench.Common.Error;
using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class BooleanVectorValue : VectorValue<bool>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of BooleanVectorValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public BooleanVectorValue(IList<bool> values) : base(values)
        {
            // The list is copied by the base class, so the caller may keep reusing it afterwards.
            Type = DataType.BoolVector;
        }

        /// <summary>
        /// Constructor of BooleanVectorValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public BooleanVectorValue(params bool[] values) : base(values)
        {
            // Allows new BooleanVectorValue(true, false); the params array is copied as well, and
            // with no arguments the vector is empty.
            Type = DataType.BoolVector;
        }
        #endregion
    }
}
