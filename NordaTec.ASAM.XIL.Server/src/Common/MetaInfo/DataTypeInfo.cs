/*
 * Describes a value's shape for the XIL port meta-info interface: its container kind, element type
 * and up to two axis sizes. Three constructors fill the same fields from explicit arguments, from
 * a value container (sizes derived by GetDimensionSizes) or from a TorveVia meta-info object
 * (sizes read per axis). GetSize reports a size only when it is non-zero, so an axis stored as 0
 * counts as absent and raises the port's info-not-available error.
 */
namespace NordaTec.ASAM.XIL.Server.Common.MetaInfo
{
    using System;
    using System.Linq;

    using TestBenchMetaInfo = TorveVia.Interface.Common.MetaInfo;
    using PortMetaInfo = global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
    using Error = global::ASAM.XIL.Implementation.Testbench.Common.Error;
    using ValueContainer = global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
    using VC = global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;

    public class DataTypeInfo : PortMetaInfo.IDataTypeInfo
    {
        #region Properties

        public ValueContainer.Enum.ContainerDataType ContainerType { get; }
        public ValueContainer.Enum.PrimitiveDataType ElementType { get; }
        /// <summary>
        /// Axis sizes; 0 means the axis does not exist, and GetSize turns that into an error
        /// instead of returning 0.
        /// </summary>
        ulong xDimension;
        ulong yDimension;

        #endregion Properties

        #region CTor
        /// <summary>
        /// Stores the sizes as given, with no check that they fit the container type; pass 0 for
        /// any axis the container lacks.
        /// </summary>
        public DataTypeInfo(VC.Enum.ContainerDataType containerType, ValueContainer.Enum.PrimitiveDataType elementType, ulong xSize, ulong ySize)
        {
            ContainerType = containerType;
            ElementType = elementType;
            this.xDimension = xSize;
            this.yDimension = ySize;
        }

        /// <summary>
        /// Sizes come from the value itself; a container not matched in GetDimensionSizes gets 0
        /// for both axes.
        /// </summary>
        public DataTypeInfo(VC.IBaseValue data)
        {
            ContainerType = data.ContainerType;
            ElementType = data.ElementType;

            var sizes = this.GetDimensionSizes(data);

            this.xDimension = sizes.Item1;
            this.yDimension = sizes.Item2;
        }

        internal DataTypeInfo(TestBenchMetaInfo.IDataTypeInfo info)
        {
            // The cast runs through int, so the enum is mapped by its numeric value, not
            // by name; both enums must keep matching numbers.
            ContainerType = (ValueContainer.Enum.ContainerDataType)(int)info.ContainerType;
            ElementType = (ValueContainer.Enum.PrimitiveDataType)(int)info.ElementType;

            this.xDimension = info.GetSize(TorveVia.Interface.Enum.MetaInfo.Dimension.X);
            this.yDimension = info.GetSize(TorveVia.Interface.Enum.MetaInfo.Dimension.Y);
        }
        #endregion CTor

        #region HelperMethods

        /// <summary>
        /// Maps each container to (X, Y). Vectors and curves have only X, a matrix gives its
        /// columns as X and rows as Y, and a map gives the lengths of its X and Y axis vectors. For
        /// example, a 3-row, 4-column matrix yields (4, 3). Any other value, such as a scalar,
        /// yields (0, 0).
        /// </summary>
        private (ulong, ulong) GetDimensionSizes(VC.IBaseValue data)
        {
            switch (data)
            {
                case VC.IVectorValue vectorValue: return ((ulong)vectorValue.Count, 0);
                case VC.ICurveValue curveValue: return ((ulong)curveValue.XVector.Count, 0);
                case VC.IMatrixValue matrixValue: return ((ulong)matrixValue.ColumnCount, (ulong)matrixValue.RowCount);
                case VC.IMapValue mapValue: return ((ulong)mapValue.XVector.Count, (ulong)mapValue.YVector.Count);
                default:
                    return (0, 0);

            }

        }

        #endregion HelperMethods

        #region DataTypeInfo

        public ValueContainer.Enum.PrimitiveDataType GetAxisElementType(PortMetaInfo.Enum.Dimension dimension)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public ulong GetSize(PortMetaInfo.Enum.Dimension dimension)
        {
            // Only X and Y can succeed; any other dimension, or an axis whose size is 0, falls to
            // the default and throws. For example, for a 5-element vector, X returns 5 and Y
            // throws.
            switch (dimension)
            {
                case var currentDimension when currentDimension == PortMetaInfo.Enum.Dimension.X && this.xDimension != 0:
                    return this.xDimension;

                case var currentDimension when currentDimension == PortMetaInfo.Enum.Dimension.Y && this.yDimension != 0:
                    return this.yDimension;

                default: throw Error.TestbenchPortExceptionFactory.Create_eCOMMON_INFO_NOT_AVAILABLE(dimension.ToString());
            }
        }

        #endregion
    }

    public class UnitInfo : PortMetaInfo.IUnitInfo
    {
        #region Properties
        public string ElementUnit { get; set; }
        #endregion Properties

        #region UnitInfo

        public string GetAxisElementUnit(PortMetaInfo.Enum.Dimension dimension)
        {
            throw new NotImplementedException();
        }

        #endregion UnitInfo
    }
}
