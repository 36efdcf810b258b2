/*
 * Converts between model-tree element descriptions and TestBench value containers, in both
 * directions. GetDataDirectionType sorts an element into scalar, vector or matrix by its X and Y
 * sizes, and the ConvertDataType overloads join that shape with the element's model type string to
 * pick a TestBench DataType, while ConvertPrimitiveDataType picks only the element kind.
 * ConvertToDouble flattens any supported value into a list of doubles, reading matrix rows in
 * order. The list overload of ConvertToTBValue rebuilds a value from such a list using the
 * variable's DataType and X/Y sizes. Rebuilding reads y rows of x entries in the same row-by-row
 * order, so a flattened matrix comes back with its original layout when the sizes agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorveVia.Implementation.TestBench;
using TorveVia.Implementation.TestBench.Common.ValueContainer;
using TorveVia.Interface.MAPort;
using TorveVia.Interface.Enum.ValueContainer;
using TorveVia.Interface.Common.MetaInfo;
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.MetaInfo;
using Model;
using Map = Model.Map;
using NordaTec.TcNgi.Components.ModelAccessor;
using ModelDataType = Model.ModelBasicInfo.SimDataType;

namespace TorveVia.MAPort
{
    public class ADXUtility
    {
        /// <summary>
        /// Shape of a model element; ConvertDataType uses it to choose between the plain, Vector
        /// and Matrix form of each TestBench type.
        /// </summary>
        public enum DataDirectionType
        {
            Scalar,
            Vector,
            Matrix,
        }

        /// <summary>
        /// The argument must really be a Map, or the cast throws InvalidCastException. A non-scalar
        /// map is a Matrix only when both sizes exceed 1: X=3,Y=2 gives Matrix, X=3,Y=1 or X=1,Y=4
        /// gives Vector, and a map with X=1,Y=1 that is not flagged scalar also gives Vector.
        /// </summary>
        public static ADXUtility.DataDirectionType GetDataDirectionType(Model.MapInfo info)
        {
            DataDirectionType result = DataDirectionType.Scalar;
            Map map = (Map)info;
            if (!map.IsScalar)
            {
                if (map.GetX() > 1 && map.GetY() > 1)
                {
                    result = DataDirectionType.Matrix;
                }
                else
                {
                    result = DataDirectionType.Vector;
                }
            }
            return result;
        }

        /// <summary>
        /// Convert the DataType of the class "MapInfo" from the TC model tree into a "DataType" used by TestBenchSoftware.
        /// </summary>
        /// <param name="mapInfo">Information of a model element.</param>
        /// <returns>TestBench DataType enumeration.</returns>
        public static DataType ConvertDataType(Model.MapInfo mapInfo)
        {
            // The type string and the shape are resolved separately and then combined by the
            // internal overload, e.g. "SS_INT16" on a 3x2 map becomes IntMatrix.
            return ConvertDataType(((Map)mapInfo).ModelDataType, GetDataDirectionType(mapInfo));
        }

        /// <summary>
        /// Convert the DataType of the class "MapInfo" from the TC model tree into a "PrimitiveDataType" used by TestBenchSoftware.
        /// </summary>
        /// <param name="mapInfo">Information of a model element.</param>
        /// <returns>TestBench DataType enumeration.</returns>
        public static PrimitiveDataType ConvertPrimitiveDataType(Model.MapInfo mapInfo)
        {
            // Float is the starting value, so any input that matches nothing below ends up as
            // Float.
            PrimitiveDataType result = PrimitiveDataType.Float;
            ModelDataType mdataType;
            // Enum.TryParse matches the member name exactly, case included, so "SS_DOUBLE" parses
            // but "ss_double" does not; a numeric string also parses, to whatever number it holds.
            if (Enum.TryParse(((Map)mapInfo).ModelDataType, out mdataType))
            {
                // Signed widths all collapse to Int and unsigned widths to Uint, so the bit width
                // is not kept in the result.
                switch (mdataType)
                {
                    case ModelDataType.SS_SINGLE:
                    case ModelDataType.SS_DOUBLE:
                        result = PrimitiveDataType.Float;
                        break;

                    case ModelDataType.SS_INT16:
                    case ModelDataType.SS_INT32:
                    case ModelDataType.SS_INT8:
                        result = PrimitiveDataType.Int;
                        break;

                    case ModelDataType.SS_UINT16:
                    case ModelDataType.SS_UINT32:
                    case ModelDataType.SS_UINT8:
                        result = PrimitiveDataType.Uint;
                        break;

                    case ModelDataType.SS_BOOLEAN:
                        result = PrimitiveDataType.Boolean;
                        break;

                    // Parsed members not listed above, and numbers that name no member, are
                    // treated as floating point.
                    default:
                        result = PrimitiveDataType.Float;
                        break;
                }
            }
            else
            {
                // When parsing fails, the result stays Float whether the string is empty or simply
                // unrecognised.
                if(string.IsNullOrEmpty(((Map)mapInfo).ModelDataType))
                {
                    result = PrimitiveDataType.Float;
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike ConvertPrimitiveDataType, a string that does not parse gives DataType.None unless
        /// it is null or empty, which gives Float. Examples: ("SS_UINT8", Vector) gives UintVector,
        /// ("SS_SINGLE", Scalar) gives Float, ("", Matrix) gives Float, ("xyz", Scalar) gives None.
        /// </summary>
        internal static DataType ConvertDataType(string dataTypeStr, DataDirectionType direction)
        {
            var result = DataType.None;
            ModelDataType mdataType;
            if (Enum.TryParse(dataTypeStr, out mdataType))
            {
                switch (mdataType)
                {
                    case ModelDataType.SS_SINGLE:
                    case ModelDataType.SS_DOUBLE:
                        // The inner switch picks the shaped variant; its default branch is taken
                        // only for a direction value outside the three named members.
                        switch (direction)
                        {
                            case DataDirectionType.Scalar:
                                result = DataType.Float;
                                break;
                            case DataDirectionType.Vector:
                                result = DataType.FloatVector;
                                break;
                            case DataDirectionType.Matrix:
                                result = DataType.FloatMatrix;
                                break;
                            default:
                                result = DataType.Float;
                                break;
                        }
                        break;

                    case ModelDataType.SS_INT16:
                    case ModelDataType.SS_INT32:
                    case ModelDataType.SS_INT8:
                        switch (direction)
                        {
                            case DataDirectionType.Scalar:
                                result = DataType.Int;
                                break;
                            case DataDirectionType.Vector:
                                result = DataType.IntVector;
                                break;
                            case DataDirectionType.Matrix:
                                result = DataType.IntMatrix;
                                break;
                            default:
                                result = DataType.Int;
                                break;
                        }
                        break;

                    case ModelDataType.SS_UINT16:
                    case ModelDataType.SS_UINT32:
                    case ModelDataType.SS_UINT8:
                        switch (direction)
                        {
                            case DataDirectionType.Scalar:
                                result = DataType.Uint;
                                break;
                            case DataDirectionType.Vector:
                                result = DataType.UintVector;
                                break;
                            case DataDirectionType.Matrix:
                                result = DataType.UintMatrix;
                                break;
                            default:
                                result = DataType.Uint;
                                break;
                        }
                        break;

                    case ModelDataType.SS_BOOLEAN:
                        result = DataType.Boolean;
                        switch (direction)
                        {
                            case DataDirectionType.Scalar:
                                result = DataType.Boolean;
                                break;
                            case DataDirectionType.Vector:
                                result = DataType.BooleanVector;
                                break;
                            case DataDirectionType.Matrix:
                                result = DataType.BooleanMatrix;
                                break;
                            default:
                                result = DataType.Boolean;
                                break;
                        }
                        break;

                    // A parsed member not listed above becomes scalar Float whatever the
                    // direction, so shape is lost for it.
                    default:
                        result = DataType.Float;
                        break;
                }
            }
            else
            {
                // Only null or empty falls back to Float here; any other unparseable text leaves
                // the result at None.
                if (string.IsNullOrEmpty(dataTypeStr))
                {
                    result = DataType.Float;
                }
            }

            return result;
        }

        /// <summary>
        /// Convert ADXs "IBaseValue" to a list of doubles containing all values.
        /// </summary>
        internal static List<double> ConvertToDouble(TorveVia.Interface.Common.ValueContainer.IBaseValue value)
        {
            // The runtime class of the value must match value.Type, because each branch casts to
            // the concrete container class and a mismatch throws InvalidCastException. Long and
            // ulong entries widen to double, so magnitudes above 2^53 can lose precision.
            List<double> result = new List<double>();
            switch (value.Type)
            {
                case DataType.Float:
                    result.Add(((FloatValue)value).Value);
                    break;
                case DataType.FloatVector:
                    result.AddRange(((FloatVectorValue)value).Value);
                    break;
                case DataType.FloatMatrix:
                    // Rows are appended one after another, e.g. [[1,2],[3,4]] becomes [1,2,3,4];
                    // this row-by-row order is what the list overload of ConvertToTBValue expects
                    // when rebuilding.
                    foreach (var row in ((FloatMatrixValue)value).Value)
                    {
                        result.AddRange(row);
                    }
                    break;

                case DataType.Int:
                    result.Add(((IntValue)value).Value);
                    break;
                case DataType.IntVector:
                    foreach (var val in ((IntVectorValue)value).Value)
                    {
                        result.Add(val);
                    }
                    break;
                case DataType.IntMatrix:
                    foreach (var row in ((IntMatrixValue)value).Value)
                    {
                        foreach (var val in row)
                        {
                            result.Add(val);
                        }
                    }
                    break;

                case DataType.Uint:
                    result.Add(((UintValue)value).Value);
                    break;
                case DataType.UintVector:
                    foreach (var val in ((UintVectorValue)value).Value)
                    {
                        result.Add(val);
                    }
                    break;
                case DataType.UintMatrix:
                    foreach (var row in ((UintMatrixValue)value).Value)
                    {
                        foreach (var val in row)
                        {
                            result.Add(val);
                        }
                    }
                    break;

                case DataType.Boolean:
                    result.Add(Convert.ToDouble(((BooleanValue)value).Value));
                    break;
                case DataType.BooleanVector:
                    foreach (var val in ((BooleanVectorValue)value).Value)
                    {
                        result.Add(Convert.ToDouble(val));
                    }
                    break;
                case DataType.BooleanMatrix:
                    foreach (var row in ((BooleanMatrixValue)value).Value)
                    {
                        foreach (var val in row)
                        {
                            result.Add(Convert.ToDouble(val));
                        }
                    }
                    break;

                // Any other type is handled as a FloatValue, and the cast throws if the object is
                // not one.
                default:
                    result.Add(((FloatValue)value).Value);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Builds a single scalar value. Integer casts truncate toward zero (2.9 gives 2, -2.9
        /// gives -2), and Convert.ToBoolean gives true for any non-zero value. A vector or matrix
        /// DataType falls through to a scalar FloatValue.
        /// </summary>
        internal static IBaseValue ConvertToTBValue(IADXMAPortVariableInfo varInfo, double val, string unit = "")
        {
            IBaseValue result;
            switch (varInfo.DataType)
            {
                case DataType.Float:
                    result = new FloatValue(val);
                    break;
                case DataType.Int:
                    result = new IntValue((long)val);
                    break;
                case DataType.Uint:
                    result = new UintValue((ulong)val);
                    break;
                case DataType.Boolean:
                    result = new BooleanValue(Convert.ToBoolean(val));
                    break;
                default:
                    result = new FloatValue(val);
                    break;
            }

            // The name always comes from the variable info; the unit comes from the caller and is
            // empty when none is given.
            if (result != null)
            {
                result.Attributes.Name = varInfo.Name;
                result.Attributes.Unit = unit;
            }

            return result;
        }

        /// <summary>
        /// The list must hold at least one entry for scalar types, since First() throws
        /// InvalidOperationException on an empty list. Vectors take their length from vals.Count,
        /// and matrices take their shape from the X and Y sizes.
        /// </summary>
        internal static IBaseValue ConvertToTBValue(IADXMAPortVariableInfo varInfo, IList<double> vals, string unit = "")
        {
            IBaseValue result;
            // A single running read position shared by all rows of a matrix, so row i starts at
            // entry i*x.
            int index = 0;

            // X is the number of entries per row and Y is the number of rows; only the matrix
            // branches use them.
            ulong x = varInfo.DataTypeInfo.GetSize(Dimension.X);
            ulong y = varInfo.DataTypeInfo.GetSize(Dimension.Y);

            switch (varInfo.DataType)
            {
                case DataType.Float:
                    result = new FloatValue(vals.First());
                    break;
                case DataType.Int:
                    result = new IntValue((long)vals.First());
                    break;
                case DataType.Uint:
                    result = new UintValue((ulong)vals.First());
                    break;
                case DataType.Boolean:
                    result = new BooleanValue(Convert.ToBoolean(vals.First()));
                    break;
                case DataType.FloatVector:
                    // Each entry is copied in order. A vector uses every entry of vals, whatever
                    // the declared X and Y sizes are.
                    double[] floatVector = new double[vals.Count];
                    for (var i = 0; i < floatVector.Length; i++)
                    {
                        floatVector[i] = vals[i];
                    }
                    result = new FloatVectorValue(floatVector);
                    break;
                case DataType.IntVector:
                    long[] intVector = new long[vals.Count];
                    for (var i = 0; i < intVector.Length; i++)
                    {
                        intVector[i] = (long)vals[i];
                    }
                    result = new IntVectorValue(intVector);
                    break;
                case DataType.UintVector:
                    ulong[] uintVector = new ulong[vals.Count];
                    for (var i = 0; i < uintVector.Length; i++)
                    {
                        uintVector[i] = (ulong)vals[i];
                    }
                    result = new UintVectorValue(uintVector);
                    break;
                case DataType.BooleanVector:
                    bool[] booleanVector = new bool[vals.Count];
                    for (var i = 0; i < booleanVector.Length; i++)
                    {
                        booleanVector[i] = Convert.ToBoolean(vals[i]);
                    }
                    result = new BooleanVectorValue(booleanVector);
                    break;
                case DataType.FloatMatrix:
                    {
                        // For x=3, y=2 and vals [1,2,3,4,5,6] this gives rows [1,2,3] and [4,5,6].
                        // Entries past x*y are ignored, and with fewer entries the read past the
                        // end of vals throws.
                        var matrix = new List<double>[y];
                        for (var i = 0; i < matrix.Length; i++)
                        {
                            var row = new List<double>();
                            for (int j = 0; j < (int)x; j++)
                            {
                                row.Add(vals[index++]);
                            }
                            matrix[i] = row;
                        }
                        // A List<double>[] is assigned to IList<double>[] through array
                        // covariance, which gives the type that FloatMatrixValue is built from.
                        IList<double>[] matrixRef = matrix;
                        result = new FloatMatrixValue(matrixRef);
                    }
                    break;
                case DataType.IntMatrix:
                    {
                        var matrix = new List<long>[y];
                        for (var i = 0; i < matrix.Length; i++)
                        {
                            var row = new List<long>();
                            for (int j = 0; j < (int)x; j++)
                            {
                                // Values are truncated toward zero as in the scalar overload.
                                row.Add((long)vals[index++]);
                            }
                            matrix[i] = row;
                        }
                        IList<long>[] matrixRef = matrix;
                        result = new IntMatrixValue(matrixRef);
                    }
                    break;
                case DataType.UintMatrix:
                    {
                        var matrix = new List<ulong>[y];
                        for (var i = 0; i < matrix.Length; i++)
                        {
                            var row = new List<ulong>();
                            for (int j = 0; j < (int)x; j++)
                            {
                                row.Add((ulong)vals[index++]);
                            }
                            matrix[i] = row;
                        }
                        IList<ulong>[] matrixRef = matrix;
                        result = new UintMatrixValue(matrixRef);
                    }
                    break;
                case DataType.BooleanMatrix:
                    {
                        var matrix = new List<bool>[y];
                        for (var i = 0; i < matrix.Length; i++)
                        {
                            var row = new List<bool>();
                            for (int j = 0; j < (int)x; j++)
                            {
                                // Non-zero becomes true, so a flattened boolean matrix of 1.0 and
                                // 0.0 restores its original pattern.
                                row.Add(Convert.ToBoolean(vals[index++]));
                            }
                            matrix[i] = row;
                        }
                        IList<bool>[] matrixRef = matrix;
                        result = new BooleanMatrixValue(matrixRef);
                    }
                    break;
                // For any other DataType, including None, no value is built and null is returned
                // without attributes, so callers must check for null.
                default:
                    result = null;
                    break;
            }

            if (result != null)
            {
                result.Attributes.Name = varInfo.Name;
                result.Attributes.Unit = unit;
            }

            return result;
        }
        /// <summary>
        /// Wraps a bare double in a FloatValue; unlike ConvertToTBValue, it sets no name or unit.
        /// </summary>
        public static IFloatValue DoubleToFloatValue(double value)
        {
            return new FloatValue(value);
        }
    }
}
