/*
 * Checks UpperLimit and LowerLimit values typed as text. Which limit is being edited is taken from
 * the context's property descriptor name. For each selected definition, the value must be whole
 * for Int types, must fit the range of the model data type including its fixed-point settings, and
 * must not cross the other limit. The first failure throws.
 */
using System;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	class LimitConverter : NumericalValueConverter
	{
		/// <summary>コンストラクタ</summary>
		public LimitConverter()
		{

		}

		/// <summary>型コンバートをサポートしているか</summary>
		protected override bool IsSupported(string propertyName, Type sourceType)
		{
			if(sourceType != typeof(string)) {
				return false;
			}

			if(propertyName == K_PROPERTYNAME_UPPERLIMIT || propertyName == K_PROPERTYNAME_LOWERLIMIT) {
				return true;
			}

			return false;
		}

		/// <summary>値を検証する</summary>
		protected override object ValidateValue(ITypeDescriptorContext context, object value)
		{
			base.ValidateValue(context, value);
			var definitions = GetList(context);
			var newValue = Convert.ToDouble(value);
			// Any name other than UpperLimit counts as the lower limit; IsSupported restricts the
			// names to these two.
			var isUpperLimit = (context.PropertyDescriptor.Name == K_PROPERTYNAME_UPPERLIMIT);
			foreach(var definition in definitions) {
				ValidateValueDataType(newValue, definition);
				ValidateLimitModelDataType(newValue, definition, isUpperLimit);
				ValidateLimitsRelationship(newValue, definition, isUpperLimit);
			}

			return newValue;
		}

		/// <summary>リミットのデータ型による範囲を検証する</summary>
		protected virtual void ValidateLimitModelDataType(double limit,
			CommonDefinition commonDefinition, bool upper)
		{
			var errorMessage = string.Empty;
			var modelDataType = commonDefinition.ModelDataType;
			var fixedPointDefinition = GetFixedPointDefinition(commonDefinition);
			// ValidateLimit takes the limit by ref and may adjust this local copy, but the
			// adjusted value is not returned to the caller.
			if(!CommonUtil.ValidateLimit(modelDataType, fixedPointDefinition, ref limit, upper)) {
				throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_OverModelDataTypeLimitErrorMsg + "\r\n" + CommonUtil.GetModelDataTypeRangeErrMsg(modelDataType, fixedPointDefinition));
			}
		}

		/// <summary>リミットの関係性を検証する</summary>
		protected virtual void ValidateLimitsRelationship(double limit,
			CommonDefinition commonDefinition, bool upper)
		{
			var errorMessage = string.Empty;
			// The edited value fills one side and the stored limit fills the other. Example:
			// setting LowerLimit to 5 while UpperLimit is 3 gives 5 > 3 and throws; equal limits
			// pass.
			var upperLimit = upper ? limit : commonDefinition.UpperLimit;
			var lowerLimit = upper ? commonDefinition.LowerLimit : limit;
			if(lowerLimit > upperLimit) {
				throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_ExceededUpperLimitErrorMsg);
			}
		}
	}
}
