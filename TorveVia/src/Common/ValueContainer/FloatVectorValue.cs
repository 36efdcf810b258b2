using TorveVia.Implementation.TestBench.Common.Error;
using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class FloatVectorValue : VectorValue<double>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of FloatVectorValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public FloatVectorValue(IList<double> values) : base(values)
        {
            // The list is copied by the base class, so the caller may keep reusing it afterwards.
            Type = DataType.FloatVector;
        }

        /// <summary>
        /// Constructor of FloatVectorValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public FloatVectorValue(params double[] values) : base(values)
        {
            // Allows new FloatVectorValue(1.0, 2.5); the params array is copied as well, and with
            // no arguments the vector is empty.
            Type = DataType.FloatVector;
        }
        #endregion
    }
}
