namespace NordaTec.ASAM.XIL.Server.Helper
{
    using System;
    using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// Numeric values mirror the native matio class codes and must not be renumbered, because they
    /// cross the native boundary.
    /// </summary>
    public enum matio_classes
    {
        MAT_C_EMPTY = 0,
        MAT_C_CELL = 1,
        MAT_C_STRUCT = 2,
        MAT_C_OBJECT	= 3,
        MAT_C_CHAR = 4,
        MAT_C_SPARSE = 5,
        MAT_C_DOUBLE = 6,
        MAT_C_SINGLE = 7,
        MAT_C_INT8 = 8,
        MAT_C_UINT8 = 9,
        MAT_C_INT16 = 10,
        MAT_C_UINT16 = 11,
        MAT_C_INT32 = 12,
        MAT_C_UINT32 = 13,
        MAT_C_INT64 = 14,
        MAT_C_UINT64 = 15,
        MAT_C_FUNCTION = 16
    }

    /// <summary>
    /// Values are passed to the native library as they stand.
    /// </summary>
    public enum matio_compression
    {
        MAT_COMPRESSION_NONE		= 0,
        MAT_COMPRESSION_ZLIB		= 1
    }

    /// <summary>
    /// Bit flags; values can be combined with bitwise OR.
    /// </summary>
    public enum matio_flags
    {
        MAT_F_COMPLEX		=	(1 << 11),
        MAT_F_GLOBAL		=	(1 << 10),
        MAT_F_LOGICAL		=	(1 << 9),
        MAT_F_DONT_COPY_DATA	= 1
    }

    /// <summary>
    /// Gaps in the numbering (8, 10, 11, 19) mirror the native type codes; do not close them.
    /// </summary>
    public enum matio_types
    {
        MAT_T_UNKNOWN			= 0,
        MAT_T_INT8 = 1,                  /*!< 8-bit signed integer */
        MAT_T_UINT8 = 2,                 /*!< 8-bit unsigned integer */
        MAT_T_INT16 = 3,                 /*!< 16-bit signed integer */
        MAT_T_UINT16 = 4,                /*!< 16-bit unsigned integer */
        MAT_T_INT32 = 5,                 /*!< 32-bit signed integer */
        MAT_T_UINT32 = 6,                /*!< 32-bit unsigned integer */
        MAT_T_SINGLE = 7,                /*!< IEEE 754 single precision float */
        MAT_T_DOUBLE = 9,                /*!< IEEE 754 double precision float */
        MAT_T_INT64 = 12,                /*!< 64-bit signed integer */
        MAT_T_UINT64 = 13,               /*!< 64-bit unsigned integer */
        MAT_T_MATRIX = 14,               /*!< MATLAB array */
        MAT_T_COMPRESSED = 15,           /*!< Compressed Data */
        MAT_T_UTF8 = 16,                 /*!< Unicode UTF-8 Encoded Character Data */
        MAT_T_UTF16 = 17,                /*!< Unicode UTF-16 Encoded Character Data */
        MAT_T_UTF32 = 18,                /*!< Unicode UTF-32 Encoded Character Data */
        MAT_T_STRING = 20,               /*!< String */
        MAT_T_CELL = 21,                 /*!< Cell Array */
        MAT_T_STRUCT = 22,               /*!< Structure */
        MAT_T_ARRAY = 23,                /*!< Array */
        MAT_T_FUNCTION = 24              /*!< Function */
    }

    /// <summary>
    /// Field order and types must match the native struct exactly, since LayoutKind.Sequential maps
    /// fields in declaration order. Here C# char is 2 bytes while native char is 1, so char
    /// pointers must be read as byte data, not through char.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct matvar_internal
    {
        public char *     hdf5_name;
        public ulong      hdf5_ref;

        /** @if mat_devman
         * @brief Object index into mat_t.mat_obj
         * @endif
         */
        public int  id;
        /** @brief File position of the start of the variable */
        public int  fpos;
        /** @brief File position of the start of the variable data */
        public int  datapos;
        /** @brief File pointer */
        public mat_t* fp;
        /** @brief Number of fields in a structure */
        public uint num_fields;
        /** @brief Pointer to the array of fieldnames */
        public char **fieldnames;
    };

    /// <summary>
    /// Native file handle layout; the field order is part of the binary contract.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct mat_t
    {
        public void* fp;
        /** @brief MAT file header string */
        public char *header;
        /** @brief Subsystem offset type */
        public char *subsys_offset;
        /** @brief Filename */
        public char *filename;
        /** @brief MAT File version */
        public int   version;
        /** @brief 1 if file is big endian, 0 if little */
        public int   byteswap;
        /** @brief File access mode (typically read-only or read-write
         *
         *    - MAT_ACC_RDONLY = 0 for Read-Only (default setting)
         *    - MAT_ACC_RDWR   = 1 for Read/Write
         */
        public int   mode;
        /** @brief The beginning of the file (for Unix-type systems) */
        public int   bof;
        /** @brief @c next_index/8 is the byte index for the next variable */
        public int   next_index;
        /** @brief Number of datasets in file */
        public int   num_datasets;
        /** @brief Reference counter */
        public int   refs_id;
    }

    /// <summary>
    /// Implicit values 0 and 1 match the mode codes documented on mat_t.mode.
    /// </summary>
    public enum mat_acc
    {
        MAT_ACC_RDONLY,
        MAT_ACC_RDWR
    }

    /// <summary>
    /// Values are the native file-version codes passed to and from the library.
    /// </summary>
    public enum mat_ft
    {
        MAT_FT_MAT73 = 512,
        MAT_FT_MAT5 = 256,
        MAT_FT_MAT4 = 16
    }

    /// <summary>
    /// Layout must match the native matvar_t; reordering or resizing a field shifts every later
    /// field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct matvar_t
    {
        /** @brief Size of the data memory */
        public long nbytes;
        /** @brief The rank (number of dimensions) the data has*/
        public int   rank;
        /** @brief Data type */
        public matio_types data_type;
        /** @brief Size of data type */
        public int   data_size;
        /** @brief Class type */
        public matio_classes class_type;
        /** @brief 1 if the data is stored as complex, 0 if not */
        public int   isComplex;
        /** @brief 1 for global variable, 0 for local */
        public int   isGlobal;
        /** @brief 1 for logical variable, 0 for non-logical */
        public int   isLogical;
        /**
         * The dimensions of the data contained in the variable (e.g. dims[0] =
         * rows, dims[1] = columns)
         */
        public long *dims;
        /** @brief The name of the MATLAB variable */
        public char *name;

        /** @brief The data in the MATLAB variable */
        public void *data;
        /// <summary>
        /// Enum fields marshal as 32-bit ints, matching a native enum of int size.
        /// </summary>
        public int   mem_conserve;
        public matio_compression compression;

        /** @ingroup matvar_struct
         * @brief Internal data belonging to mat library
         * @cond MANUAL
         *  @ingroup mat_internal
         * @endcond
         */
        public matvar_internal *internal_data;
    };
}
