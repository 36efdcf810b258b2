using TorveVia.Implementation.TestBench.Common.Error;
using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class IntVectorValue : VectorValue<long>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of IntVectorValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public IntVectorValue(IList<long> values) : base(values)
        {
            // The list is copied by the base class, so the caller may keep reusing it afterwards.
            Type = DataType.IntVector;
        }

        /// <summary>
        /// Constructor of IntVectorValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public IntVectorValue(params long[] values) : base(values)
        {
            // Allows new IntVectorValue(1, 2, 3); the params array is copied as well, and with no
            // arguments the vector is empty.
            Type = DataType.IntVector;
        }
        #endregion
    }
}
