/*
 * A shared base for converters of numeric text properties. It adds a check that a definition typed
 * Int accepts only whole numbers.
 */
using System;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	class NumericalValueConverter : TextEditingPropertyConverter
	{
		/// <summary>コンストラクタ</summary>
		public NumericalValueConverter() : base()
		{
			
		}

		/// <summary>値のデータ型による範囲を検証する</summary>
		protected virtual void ValidateValueDataType(double value, CommonDefinition commonDefinition)
		{
			var errorMessage = string.Empty;
			// Definitions of any other data type accept every value here.
			if(commonDefinition.DataType == DataType.Int && !CommonUtil.IsInteger(value)) {
				throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_InputIntegerErrorMsg);
			}
		}
	}
}
