using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Target Data Type
   /// </summary>
   public enum DataType
   {
      /// <summary>
      /// Double type (8byte)
      /// </summary>
      SS_Double,

      /// <summary>
      /// Single type (4byte)
      /// </summary>
      SS_Single,

      /// <summary>
      /// Int8 type (1byte)
      /// </summary>
      SS_Int8,

      /// <summary>
      /// UInt8 type (1byte)
      /// </summary>
      SS_UInt8,

      /// <summary>
      /// Int16 type (2byte)
      /// </summary>
      SS_Int16,

      /// <summary>
      /// UInt16 type (2byte)
      /// </summary>
      SS_UInt16,

      /// <summary>
      /// Int32 type (4byte)
      /// </summary>
      SS_Int32,

      /// <summary>
      /// UInt32 type (4byte)
      /// </summary>
      SS_UInt32,

      /// <summary>
      /// Boolean type (1byte)
      /// </summary>
      SS_Boolean,

      /// <summary>
      /// Int64 type (8byte)
      /// </summary>
      SS_Int64,

      /// <summary>
      /// UInt64 type (8byte)
      /// </summary>
      SS_UInt64
   }
}
