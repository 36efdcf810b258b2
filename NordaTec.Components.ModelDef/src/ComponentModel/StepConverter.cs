/*
 * Checks a Step typed as text. After the base checks, it must be a whole number for every selected
 * parameter definition whose data type is Int.
 */
using System;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	class StepConverter : NumericalValueConverter
	{
		/// <summary>コンストラクタ</summary>
		public StepConverter()
		{
			
		}

		/// <summary>型コンバートをサポートしているか</summary>
		protected override bool IsSupported(string propertyName, Type sourceType)
		{
			return (propertyName == K_PROPERTYNAME_STEP && sourceType == typeof(string));
		}

		/// <summary>値を検証する</summary>
		protected override object ValidateValue(ITypeDescriptorContext context, object value)
		{
			base.ValidateValue(context, value);
			var definitions = GetList(context);
			var newValue = Convert.ToDouble(value);
			// The foreach casts each item to ParameterDefinition, so every item in the list must
			// be one or the cast throws.
			foreach(ParameterDefinition definition in definitions) {
				ValidateValueDataType(newValue, definition);
			}

			return newValue;
		}
	}
}
