using TorveVia.Implementation.TestBench.Common.Error;
using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class UintVectorValue : VectorValue<ulong>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of UintVectorValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public UintVectorValue(IList<ulong> values) : base(values)
        {
            // The list is copied by the base class, so the caller may keep reusing it afterwards.
            Type = DataType.UintVector;
        }

        /// <summary>
        /// Constructor of UintVectorValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public UintVectorValue(params ulong[] values) : base(values)
        {
            // Allows new UintVectorValue(1, 2); the params array is copied as well, and with no
            // arguments the vector is empty.
            Type = DataType.UintVector;
        }
        #endregion
    }
}
