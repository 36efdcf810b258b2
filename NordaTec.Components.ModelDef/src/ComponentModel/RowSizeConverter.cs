/*
 * Checks a RowSize typed as text for the one definition being edited. The value must be a whole
 * positive number that divides the definition's ArraySize exactly, and it is returned as an int.
 */
using System;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	class RowSizeConverter : NumericalValueConverter
	{
		/// <summary>コンストラクタ</summary>
		public RowSizeConverter() : base()
		{

		}

		/// <summary>型コンバートをサポートしているか</summary>
		protected override bool IsSupported(string propertyName, Type sourceType)
		{
			return (propertyName == K_PROPERTYNAME_ROWSIZE && sourceType == typeof(string));
		}

		/// <summary>値を検証する</summary>
		protected override object ValidateValue(ITypeDescriptorContext context, object value)
		{
			base.ValidateValue(context, value);
			var definition = context.Instance as CommonDefinition;
			var newValue = Convert.ToDouble(value);
			var errorMessage = string.Empty;
			if(!CommonUtil.IsInteger(newValue)) {
				throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_InputIntegerErrorMsg);
			}

			// Example: ArraySize 12 accepts 3 or 4 but rejects 5, since 12 % 5 is 2. Zero and
			// negative sizes are rejected first, so the remainder is only taken for positive
			// sizes.
			if(newValue <= 0 || Math.Abs(definition.ArraySize % newValue) > 0) {
				throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_ColumnSizeErrorMsg);
			}

			// The value is already known to be whole, so converting it to an int loses nothing.
			return Convert.ToInt32(newValue);
		}
	}
}
