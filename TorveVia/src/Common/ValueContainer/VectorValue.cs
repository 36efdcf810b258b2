using TorveVia.Implementation.TestBench.Common.Error;
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public abstract class VectorValue<TYPE> : BaseValue, IVectorValue
    {
        private IList<TYPE> _values;

        #region PROPERTIES
        /// <summary>
        /// Property of the value.
        /// </summary>
        public IList<TYPE> Value
        {
            get { return _values; }
            // Assignment copies the list, so the caller's list and this vector never share
            // storage; a null value throws here.
            set { _values = new List<TYPE>(value); }
        }

        /// <summary>
        /// Number of elements in the array.
        /// </summary>
        public long Count { get { return Value?.Count ?? 0; } }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Constructor of VectorValue.
        /// </summary>
        /// <param name="values">Values to set.</param>
        public VectorValue(IList<TYPE> values)
        {
            // The constructor copies as well, so edits to the list passed in do not alter the
            // vector.
            Value = new List<TYPE>(values);
        }
        #endregion

        #region METHODEN
        /// <summary>
        /// Set selected value by index
        /// </summary>
        /// <param name="index">The index of a value which should be modified.</param>
        /// <param name="value">The value which should be assigned.</param>
        public void SetValueByIndex(long index, TYPE value)
        {
            // Count is the only bound: for 3 elements, indices 0 to 2 pass and 3 or -1 throw the
            // range exception.
            if (index >= Count || index < 0)
                throw TestbenchPortExceptionFactory.Create_eCOMMON_INDEX_OUT_OF_RANGE(null, index, Count);
            else
                _values[(int)index] = value;
        }

        /// <summary>
        /// Returns the value of the selected index.
        /// </summary>
        /// <param name="index">Index of the value.</param>
        /// <returns>Value of the selected index.</returns>
        public TYPE GetValueByIndex(long index)
        {
            // Same bounds check as the setter; the cast to int is only reached after the index is
            // known to be below Count.
            if (index >= Count || index < 0)
                throw TestbenchPortExceptionFactory.Create_eCOMMON_INDEX_OUT_OF_RANGE(null, index, Count);
            else
                return _values[(int)index];
        }

        /// <summary>
        /// Sets all values of the vector to the given value.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public void SetToOneValue(TYPE value)
        {
            // Length is kept; only the existing elements are overwritten, so an empty vector stays
            // empty.
            for (var index = 0; index < _values.Count; index++)
            {
                _values[index] = value;
            }
        }
        #endregion
    }
}
