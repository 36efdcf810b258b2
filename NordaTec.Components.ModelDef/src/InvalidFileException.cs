/*
 * An internal ModelDefException that also records the file path involved and, optionally, a line
 * count. Each of the four constructors passes the message and any inner exception to the base
 * class and sets both fields. The two read-only properties return those fields unchanged.
 */
using System;

namespace NordaTec.Components.ModelDef
{
    class InvalidFileException : ModelDefException
    {
        string _FilePath = String.Empty;
        /// <summary>
        /// Stays -1 whenever a constructor without lineCount is used, so -1 marks "no count given"
        /// rather than a real line.
        /// </summary>
        Int32 _LineCount = -1;

        //////////////////////////////////////////////////////////////////////////
        // 생성자
        //////////////////////////////////////////////////////////////////////////
        public InvalidFileException(String message, string filePath)
            : base(message)
        {
            _FilePath = filePath;
            _LineCount = -1;
        }

        public InvalidFileException(String message, string filePath, Exception innerException)
            : base(message, innerException)
        {
            _FilePath = filePath;
            _LineCount = -1;
        }

        /// <summary>
        /// Stores lineCount as given with no range check, so zero or negative values pass straight
        /// through to LineCount.
        /// </summary>
        public InvalidFileException(String message, string filePath, Int32 lineCount)
            : base(message)
        {
            _FilePath = filePath;
            _LineCount = lineCount;
        }

        public InvalidFileException(String message, string filePath, Int32 lineCount, Exception innerException)
            : base(message, innerException)
        {
            _FilePath = filePath;
            _LineCount = lineCount;
        }


        //////////////////////////////////////////////////////////////////////////
        // public property
        //////////////////////////////////////////////////////////////////////////
        public String FilePath
        {
            get
            {
                return _FilePath;
            }
        }

        public Int32 LineCount
        {
            get
            {
                return _LineCount;
            }
        }

    }
}
