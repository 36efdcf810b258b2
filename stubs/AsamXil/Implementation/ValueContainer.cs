// Stand-in for the ASAM XIL testbench implementation library: value containers and their factory.
// Written from the callers in 027/001 (and the shape of the suite's own TorveVia value containers).
using System;
using System.Collections.Generic;
using System.Linq;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;

namespace ASAM.XIL.Implementation.Testbench.Common.ValueContainer
{
    public class Attributes : IAttributes
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
    }

    public abstract class BaseValue : IBaseValue
    {
        protected BaseValue(DataType type, ContainerDataType container, PrimitiveDataType element)
        {
            Type = type;
            ContainerType = container;
            ElementType = element;
        }

        public IAttributes Attributes { get; set; } = new Attributes();
        public DataType Type { get; }
        public ContainerDataType ContainerType { get; }
        public PrimitiveDataType ElementType { get; }
    }

    public abstract class ScalarValue<T> : BaseValue, IScalarValue
    {
        protected ScalarValue(T value, DataType type, PrimitiveDataType element) : base(type, ContainerDataType.eSCALAR, element)
        {
            Value = value;
        }

        public T Value { get; set; }
    }

    public class FloatValue : ScalarValue<double>, IFloatValue
    {
        public FloatValue(double value) : base(value, DataType.eFLOAT, PrimitiveDataType.eFLOAT) { }
    }

    public class IntValue : ScalarValue<long>, IIntValue
    {
        public IntValue(long value) : base(value, DataType.eINT, PrimitiveDataType.eINTEGER) { }
    }

    public class UintValue : ScalarValue<ulong>, IUintValue
    {
        public UintValue(ulong value) : base(value, DataType.eUINT, PrimitiveDataType.eUNSIGNEDINTEGER) { }
    }

    public class BooleanValue : ScalarValue<bool>, IBooleanValue
    {
        public BooleanValue(bool value) : base(value, DataType.eBOOLEAN, PrimitiveDataType.eBOOLEAN) { }
    }

    public class StringValue : ScalarValue<string>, IStringValue
    {
        public StringValue(string value) : base(value, DataType.eSTRING, PrimitiveDataType.eSTRING) { }
    }

    /// <summary>A vector whose element type is not known; Value holds the elements as objects.</summary>
    public class VectorValue : BaseValue, IVectorValue
    {
        public VectorValue() : this(DataType.eFLOAT_VECTOR, PrimitiveDataType.eFLOAT) { }

        protected VectorValue(DataType type, PrimitiveDataType element) : base(type, ContainerDataType.eVECTOR, element) { }

        public virtual long Count => 0;
    }

    public abstract class VectorValue<T> : VectorValue
    {
        private List<T> m_values;

        protected VectorValue(IEnumerable<T> values, DataType type, PrimitiveDataType element) : base(type, element)
        {
            m_values = new List<T>(values);
        }

        /// <summary>The stored list itself: adding to it grows the vector.</summary>
        public IList<T> Value
        {
            get { return m_values; }
            set { m_values = new List<T>(value); }
        }

        public override long Count => m_values.Count;
    }

    public class FloatVectorValue : VectorValue<double>, IFloatVectorValue
    {
        public FloatVectorValue(IList<double> values) : base(values, DataType.eFLOAT_VECTOR, PrimitiveDataType.eFLOAT) { }
    }

    public class IntVectorValue : VectorValue<long>, IIntVectorValue
    {
        public IntVectorValue(IList<long> values) : base(values, DataType.eINT_VECTOR, PrimitiveDataType.eINTEGER) { }
    }

    public class UintVectorValue : VectorValue<ulong>, IUintVectorValue
    {
        public UintVectorValue(IList<ulong> values) : base(values, DataType.eUINT_VECTOR, PrimitiveDataType.eUNSIGNEDINTEGER) { }
    }

    public class BooleanVectorValue : VectorValue<bool>, IBooleanVectorValue
    {
        public BooleanVectorValue(IList<bool> values) : base(values, DataType.eBOOLEAN_VECTOR, PrimitiveDataType.eBOOLEAN) { }
    }

    public class StringVectorValue : VectorValue<string>, IStringVectorValue
    {
        public StringVectorValue(IList<string> values) : base(values, DataType.eSTRING_VECTOR, PrimitiveDataType.eSTRING) { }
    }

    public abstract class MatrixValue<T> : BaseValue, IMatrixValue
    {
        private IList<IList<T>> m_values;

        protected MatrixValue(IList<IList<T>> values, DataType type, PrimitiveDataType element) : base(type, ContainerDataType.eMATRIX, element)
        {
            Value = values;
        }

        /// <summary>Rows of the matrix; reading and writing copy the rows.</summary>
        public IList<IList<T>> Value
        {
            get { return m_values.Select(r => (IList<T>)new List<T>(r)).ToList(); }
            set { m_values = value.Select(r => (IList<T>)new List<T>(r)).ToList(); }
        }

        public long RowCount => m_values.Count;
        public long ColumnCount => m_values.Count == 0 ? 0 : m_values[0].Count;
    }

    public class FloatMatrixValue : MatrixValue<double>, IFloatMatrixValue
    {
        public FloatMatrixValue(IList<IList<double>> values) : base(values, DataType.eFLOAT_MATRIX, PrimitiveDataType.eFLOAT) { }
    }

    public class IntMatrixValue : MatrixValue<long>, IIntMatrixValue
    {
        public IntMatrixValue(IList<IList<long>> values) : base(values, DataType.eINT_MATRIX, PrimitiveDataType.eINTEGER) { }
    }

    public class UintMatrixValue : MatrixValue<ulong>, IUintMatrixValue
    {
        public UintMatrixValue(IList<IList<ulong>> values) : base(values, DataType.eUINT_MATRIX, PrimitiveDataType.eUNSIGNEDINTEGER) { }
    }

    public class BooleanMatrixValue : MatrixValue<bool>, IBooleanMatrixValue
    {
        public BooleanMatrixValue(IList<IList<bool>> values) : base(values, DataType.eBOOLEAN_MATRIX, PrimitiveDataType.eBOOLEAN) { }
    }

    public class StringMatrixValue : MatrixValue<string>, IStringMatrixValue
    {
        public StringMatrixValue(IList<IList<string>> values) : base(values, DataType.eSTRING_MATRIX, PrimitiveDataType.eSTRING) { }
    }

    public class CurveValue : BaseValue, ICurveValue
    {
        public CurveValue(IVectorValue xVector, IVectorValue fcnValues) : base(DataType.eCURVE, ContainerDataType.eCURVE, fcnValues.ElementType)
        {
            if (xVector.Count != fcnValues.Count)
                throw new ArgumentException("Axis and values of a curve have to be of same length.");
            XVector = xVector;
            FcnValues = fcnValues;
        }

        public IVectorValue XVector { get; }
        public IVectorValue FcnValues { get; }
    }

    public class MapValue : BaseValue, IMapValue
    {
        public MapValue(IVectorValue xVector, IVectorValue yVector, IMatrixValue fcnValues) : base(DataType.eMAP, ContainerDataType.eMAP, fcnValues.ElementType)
        {
            if (fcnValues.RowCount != yVector.Count || fcnValues.ColumnCount != xVector.Count)
                throw new ArgumentException("Map values have to be of size y-axis rows by x-axis columns.");
            XVector = xVector;
            YVector = yVector;
            FcnValues = fcnValues;
        }

        public IVectorValue XVector { get; }
        public IVectorValue YVector { get; }
        public IMatrixValue FcnValues { get; }
    }

    public class SignalValue : BaseValue, ISignalValue
    {
        public SignalValue(IVectorValue xVector, IVectorValue fcnValues) : base(DataType.eSIGNAL, ContainerDataType.eSIGNAL, fcnValues.ElementType)
        {
            if (xVector.Count != fcnValues.Count)
                throw new ArgumentException("Domain and range value containers have to be of same length.");
            XVector = xVector;
            FcnValues = fcnValues;
        }

        public IVectorValue XVector { get; }
        public IVectorValue FcnValues { get; }
        public long Length => XVector.Count;
    }

    /// <summary>
    /// One time axis and one value vector per variable; a variable is found by VariableNames or,
    /// when no names are set, by the name attribute of its vector.
    /// </summary>
    public class SignalGroupValue : BaseValue, ISignalGroupValue
    {
        public SignalGroupValue(IVectorValue xVector, IList<IVectorValue> fcnValues) : base(DataType.eSIGNAL_GROUP, ContainerDataType.eSIGNAL_GROUP, PrimitiveDataType.eFLOAT)
        {
            XVector = xVector;
            FcnValues = new List<IVectorValue>(fcnValues);
        }

        public IVectorValue XVector { get; }
        public IList<IVectorValue> FcnValues { get; }
        public IList<string> VariableNames { get; set; } = new List<string>();

        public ISignalValue ExtractSignalValue(string variableName)
        {
            int index = VariableNames.IndexOf(variableName);
            if (index < 0)
            {
                IVectorValue byAttribute = FcnValues.FirstOrDefault(v => v.Attributes != null && v.Attributes.Name == variableName);
                index = byAttribute == null ? -1 : FcnValues.IndexOf(byAttribute);
            }
            if (index < 0 || index >= FcnValues.Count)
                throw new ArgumentException(string.Format("Variable {0} is not part of the signal group.", variableName));
            return new SignalValue(XVector, FcnValues[index]);
        }
    }

    public class ValueFactory : IValueFactory
    {
        public IAttributes CreateAttributes() => new Attributes();
        public IFloatValue CreateFloatValue(double value) => new FloatValue(value);
        public IIntValue CreateIntValue(long value) => new IntValue(value);
        public IUintValue CreateUintValue(ulong value) => new UintValue(value);
        public IBooleanValue CreateBooleanValue(bool value) => new BooleanValue(value);
        public IStringValue CreateStringValue(string value) => new StringValue(value);
        public IFloatVectorValue CreateFloatVectorValue(IList<double> value) => new FloatVectorValue(value);
        public IIntVectorValue CreateIntVectorValue(IList<long> value) => new IntVectorValue(value);
        public IUintVectorValue CreateUintVectorValue(IList<ulong> value) => new UintVectorValue(value);
        public IBooleanVectorValue CreateBooleanVectorValue(IList<bool> value) => new BooleanVectorValue(value);
        public IStringVectorValue CreateStringVectorValue(IList<string> value) => new StringVectorValue(value);
        public IFloatMatrixValue CreateFloatMatrixValue(IList<IList<double>> value) => new FloatMatrixValue(value);
        public IIntMatrixValue CreateIntMatrixValue(IList<IList<long>> value) => new IntMatrixValue(value);
        public IUintMatrixValue CreateUintMatrixValue(IList<IList<ulong>> value) => new UintMatrixValue(value);
        public IBooleanMatrixValue CreateBooleanMatrixValue(IList<IList<bool>> value) => new BooleanMatrixValue(value);
        public IStringMatrixValue CreateStringMatrixValue(IList<IList<string>> value) => new StringMatrixValue(value);
        public ICurveValue CreateCurveValue(IVectorValue xVector, IVectorValue fcnValues) => new CurveValue(xVector, fcnValues);
        public IMapValue CreateMapValue(IVectorValue xVector, IVectorValue yVector, IMatrixValue fcnValues) => new MapValue(xVector, yVector, fcnValues);
        public ISignalValue CreateSignalValue(IVectorValue xVector, IVectorValue fcnValues) => new SignalValue(xVector, fcnValues);
        public ISignalGroupValue CreateSignalGroupValue(IVectorValue xVector, IList<IVectorValue> fcnValues) => new SignalGroupValue(xVector, fcnValues);
    }
}
