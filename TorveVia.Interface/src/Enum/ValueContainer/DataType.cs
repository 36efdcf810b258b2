/*
 * Type tags for values and variables: scalar, vector and matrix kinds of bool, int, uint, float
 * and string, plus map, curve, XY, signal and signal-group containers, followed by aliases and
 * testbench label types.
 */
namespace TorveVia.Interface.Enum.ValueContainer
{
    public enum DataType
    {
        eNO_TYPE = 0,

        eBOOLEAN = 1,
        eINT = 2,
        eUINT = 3,
        eFLOAT = 4,
        eSTRING = 5,

        eINT_VECTOR = 6,
        eFLOAT_VECTOR = 7,
        eSTRING_VECTOR = 8,
        eBOOLEAN_VECTOR = 9,

        eINT_MATRIX = 10,
        eFLOAT_MATRIX = 11,
        eSTRING_MATRIX = 12,
        eBOOLEAN_MATRIX = 13,

        eMAP = 14,
        eCURVE = 15,
        eXYVALUE = 16,
        eUINT_VECTOR = 17,
        eUINT_MATRIX = 18,

        eSIGNALVALUE = 19,

        eSIGNALGROUPVALUE = 20,

        // names the value containers and callers use for the same types
        Bool = eBOOLEAN, Int = eINT, Uint = eUINT, Float = eFLOAT,
        /// <summary>
        /// Each alias shares the number of its target, so DataType.IntVector equals eINT_VECTOR
        /// (6); a switch cannot list both as separate cases, and ToString on such a value may
        /// return any one of its names.
        /// </summary>
        BoolVector = eBOOLEAN_VECTOR, IntVector = eINT_VECTOR, UintVector = eUINT_VECTOR, FloatVector = eFLOAT_VECTOR,
        BoolMatrix = eBOOLEAN_MATRIX, IntMatrix = eINT_MATRIX, UintMatrix = eUINT_MATRIX, FloatMatrix = eFLOAT_MATRIX,
        BOOLEAN = eBOOLEAN, INTEGER = eINT, UNSIGNED_INTEGER = eUINT, FLOAT = eFLOAT,
        BOOLEAN_VECTOR = eBOOLEAN_VECTOR, INTEGER_VECTOR = eINT_VECTOR, UNSIGNED_INTEGER_VECTOR = eUINT_VECTOR, FLOAT_VECTOR = eFLOAT_VECTOR,
        None = eNO_TYPE, Boolean = eBOOLEAN, BooleanVector = eBOOLEAN_VECTOR, BooleanMatrix = eBOOLEAN_MATRIX,
        BOOLEAN_MATRIX = eBOOLEAN_MATRIX, INTEGER_MATRIX = eINT_MATRIX, UNSIGNED_INTEGER_MATRIX = eUINT_MATRIX, FLOAT_MATRIX = eFLOAT_MATRIX,
        // the testbench label types the framework configurator tells apart; the sized and byte
        // types have numbers of their own after the container types
        Int32 = eINT, String = eSTRING, BooleanArray = eBOOLEAN_VECTOR, Int32Array = eINT_VECTOR,
        FloatArray = eFLOAT_VECTOR, StringArray = eSTRING_VECTOR,
        /// <summary>
        /// These label types have numbers of their own, 21 to 27, so Double (21) never equals
        /// eFLOAT (4) and Int16 (23) never equals Int32 (2).
        /// </summary>
        Double = 21, DoubleArray = 22, Int16 = 23, Int16Array = 24, Int8 = 25, ByteArray = 26, ByteString = 27
    }
}
