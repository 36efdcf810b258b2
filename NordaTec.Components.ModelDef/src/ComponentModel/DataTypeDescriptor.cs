/*
 * Wraps the DataType property descriptor so that a new value is checked before it is stored. Every
 * member except SetValue forwards to the wrapped descriptor. SetValue first runs ValidateValue,
 * which throws at the first selected definition that rejects the type, and only then writes the
 * value through. The context kept from construction supplies the definitions to check, so a
 * multi-selection is validated as a whole.
 */
using System;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	sealed class DataTypeDescriptor : PropertyDescriptor
	{
		PropertyDescriptor _pd;
		/// <summary>
		/// Kept from GetProperties time so that SetValue can find the selected definitions later.
		/// </summary>
		ITypeDescriptorContext _context;

		/// <summary>コンストラクタ</summary>
		public DataTypeDescriptor(PropertyDescriptor pd, ITypeDescriptorContext context) : base(pd)
		{
			_pd = pd;
			_context = context;
		}

		public override Type ComponentType {
			get {
				return _pd.ComponentType;
			}
		}

		public override bool IsReadOnly {
			get {
				return _pd.IsReadOnly;
			}
		}

		public override Type PropertyType {
			get {
				return _pd.PropertyType;
			}
		}

		public override bool CanResetValue(object component)
		{
			return _pd.CanResetValue(component);
		}

		public override object GetValue(object component)
		{
			return _pd.GetValue(component);
		}

		public override void ResetValue(object component)
		{
			_pd.ResetValue(component);
		}
		public override void SetValue(object component, object value)
		{
			// If validation throws, the write below is never reached and the value stays
			// unchanged.
			ValidateValue(_context, value);
			_pd.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return _pd.ShouldSerializeValue(component);
		}

		private object ValidateValue(ITypeDescriptorContext context, object value)
		{
			var definitions = CommonUtil.GetCommonDefinitions(context);
			var displayedValue = Convert.ToString(value);
			// The incoming value is turned into text and parsed as a DataType member name.
			// Enum.Parse throws if the text matches no member.
			var newValue = (DataType)Enum.Parse(typeof(DataType), displayedValue);
			var errorMessage = string.Empty;
			foreach(var definition in definitions) {
				// ここでは out 指定を行わないほうがいい。out を指定すると新しい値になるので
				// 全てのデータを処理できないまま終了することになる
				if(!CommonUtil.ValidateDataType(definition.ModelDataType, ref newValue)) {
					// The message is formatted with the range allowed by this definition's model
					// data type.
					throw new Exception(string.Format(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_OutOfRangeDataTypeErrorMsg, CommonUtil.GetDataTypeRangeErrMsg(definition.ModelDataType)));
				}
				
				if(newValue == DataType.Int) {
					// データ型 Int に対しては、さらに各値が整数であることをチェックする
					if(!CommonUtil.IsInteger(definition.UpperLimit)) {
						throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_UpperLimitNotIntegerErrorMsg);
					}

					if(!CommonUtil.IsInteger(definition.LowerLimit)) {
						throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_LowerLimitNotIntegerErrorMsg);
					}

					// Only parameter definitions carry Step and DefaultValue, so those two checks
					// are skipped for other kinds.
					var parameterDefinition = definition as ParameterDefinition;
					if(parameterDefinition != null) {
						if(!CommonUtil.IsInteger(parameterDefinition.Step)) {
							throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_StepNotIntegerErrorMsg);
						}

						if(!CommonUtil.IsInteger(parameterDefinition.DefaultValue)) {
							throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_DefaultValueNotIntegerErrorMsg);
						}
					}
				}
			}

			// newValue is passed by ref, so ValidateDataType may have changed it for the
			// definitions checked after the first.
			return newValue;
		}
	}
}
