/*
 * Exception for a data type the component cannot handle. It records the data kind, the type name
 * and the identifier of the signal or parameter.
 */
using System;
using System.Data;

namespace NordaTec.Components.ModelDef
{
	internal class UnsupportedDataTypeException : ModelDefException
	{
		private DataKind _DataKind;
		private string _DataType = string.Empty;
		private string _Identifier = string.Empty;

		#region Constructor

		/// <summary>
		/// The message comes from a resource format filled with the data type, the DataKind name
		/// and the identifier; the same values are kept in the properties.
		/// </summary>
		public UnsupportedDataTypeException(ModelDataSet.SignalRow signalRow)
			: base(string.Format(NordaTec.Components.ModelDef.Properties.Resources.Exception_DetectUnsupportedDataType, signalRow.DataType, Enum.GetName(typeof(DataKind), DataKind.Signal), signalRow.Identifier))
		{
			_DataKind = DataKind.Signal;
			_DataType = signalRow.DataType;
			_Identifier = signalRow.Identifier;
		}

		public UnsupportedDataTypeException(ModelDataSet.ParameterRow parameterRow)
			: base(string.Format(NordaTec.Components.ModelDef.Properties.Resources.Exception_DetectUnsupportedDataType, parameterRow.DataType, Enum.GetName(typeof(DataKind), DataKind.Parameter), parameterRow.Identifier))
		{
			_DataKind = DataKind.Parameter;
			_DataType = parameterRow.DataType;
			_Identifier = parameterRow.Identifier;
		}

		/// <summary>
		/// When no identifier is given, the placeholder "###NODATA###" appears in both the message
		/// and Identifier.
		/// </summary>
		public UnsupportedDataTypeException(DataKind dataKind, string dataType, string identifier = "###NODATA###")
			: base(string.Format(NordaTec.Components.ModelDef.Properties.Resources.Exception_DetectUnsupportedDataType, dataType, Enum.GetName(typeof(DataKind), dataKind), identifier))
		{
			_DataKind = dataKind;
			_DataType = dataType;
			_Identifier = identifier;
		}
		#endregion

		#region Properties

		public DataKind DataKind
		{
			get
			{
				return _DataKind;
			}
		}

		public string DataType
		{
			get
			{
				return _DataType;
			}
		}

		public string Identifier
		{
			get
			{
				return _Identifier;
			}
		}
		#endregion

		#region Static

		/// <summary>
		/// Builds the exception from any row. A signal row is checked first, then a parameter row.
		/// Any other row, including null, gives DataKind.Unknown with the type "Unknown".
		/// </summary>
		public static UnsupportedDataTypeException CreateException(DataRow dataRow)
		{
			ModelDataSet.SignalRow signalRow = dataRow as ModelDataSet.SignalRow;
			if (signalRow != null)
			{
				return new UnsupportedDataTypeException(signalRow);
			}

			ModelDataSet.ParameterRow parameterRow = dataRow as ModelDataSet.ParameterRow;
			if (parameterRow != null)
			{
				return new UnsupportedDataTypeException(parameterRow);
			}

			return new UnsupportedDataTypeException(DataKind.Unknown, "Unknown");
		}
		#endregion
	}
}
