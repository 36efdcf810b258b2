/*
 * Holds a two-dimensional value as a list of rows and hands out only copies: both the getter and
 * the setter of Value run CopyValues, so callers cannot change the stored rows through a
 * reference.
 */
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.ValueContainer;
using System.Collections.Generic;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public abstract class MatrixValue<TYPE> : BaseValue, IMatrixValue
    {
        private IList<IList<TYPE>> _values;

        #region PROPERTIES

        public IList<IList<TYPE>> Value
        {
            get { return CopyValues(_values); }
            set { _values = CopyValues(value); }
        }

        /// <summary>
        /// Get number of columns.
        /// </summary>
        public long ColumnCount
        {
            get
            {
                // Column count is read from the first row only; rows are not checked for equal
                // length, and an empty matrix reports 0.
                return RowCount == 0 ? 0 : _values[0].Count;
            }
        }

        /// <summary>
        /// Get number of rows.
        /// </summary>
        public long RowCount
        {
            get { return _values?.Count ?? 0; }
        }
        #endregion

        #region CONSTRUCTOR
        public MatrixValue(IList<IList<TYPE>> values)
        {
            Value = values;
        }
        #endregion

        #region PRIVATE METHODS

        private IList<IList<TYPE>> CopyValues(IList<IList<TYPE>> values)
        {
            IList<IList<TYPE>> copiedValues = new List<IList<TYPE>>();
            // Each row is copied into a new List, so a null outer list or a null row throws here.
            for (var x = 0; x < values.Count; x++)
            {
                List<TYPE> vector = new List<TYPE>(values[x]);
                copiedValues.Add(vector);
            }

            return copiedValues;
        }
        #endregion
    }
}
