/*
 * Checks a DefaultValue typed as text in the grid. After the base checks, the text is read as a
 * double, and each selected definition must accept it. An Int data type needs a whole number, and
 * the value must lie within the definition's lower and upper limits.
 */
using System;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	class DefaultValueConverter : NumericalValueConverter
	{
		/// <summary>コンストラクタ</summary>
		public DefaultValueConverter() : base()
		{
			
		}

		/// <summary>型コンバートをサポートしているか</summary>
		protected override bool IsSupported(string propertyName, Type sourceType)
		{
			return (propertyName == K_PROPERTYNAME_DEFAULTVALUE && sourceType == typeof(string));
		}

		/// <summary>値を検証する</summary>
		protected override object ValidateValue(ITypeDescriptorContext context, object value)
		{
			base.ValidateValue(context, value);
			var definitions = GetList(context);
			var newValue = Convert.ToDouble(value);
			foreach(var definition in definitions) {
				ValidateValueDataType(newValue, definition);
				ValidateValueRange(newValue, definition.UpperLimit, definition.LowerLimit);
			}

			return newValue;
		}

		/// <summary>値の範囲が正しいか検証する</summary>
		protected virtual void ValidateValueRange(double value, double upperLimit, double lowerLimit)
		{
			var errorMessage = string.Empty;
			// The bounds are inclusive. Example: with limits 0 and 10, the value 10 passes and
			// 10.5 throws.
			if(value > upperLimit || value < lowerLimit ) {
				throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_OutOfRangeDefaultValueErrorMsg);
			}
		}
	}
}
