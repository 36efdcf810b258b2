/*
 * Supplies the DataType choices for the grid's drop-down, trimmed by the model data types of the
 * definitions being edited. The base EnumConverter lists every DataType value, and
 * AdjustStandardValues then filters that list. It removes the enum's default value when any
 * definition has an integer or Boolean model type, and it also removes Char when any definition is
 * Boolean.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	class DataTypeConverter : EnumConverter
	{
		/// <summary>コンストラクタ</summary>
		public DataTypeConverter() : base(typeof(DataType))
		{

		}

		/// <summary>標準値を取得する</summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			var standardValues = base.GetStandardValues(context);
			return AdjustStandardValues(context, standardValues);
		}

		/// <summary>標準値を調整する</summary>
		protected virtual StandardValuesCollection AdjustStandardValues(ITypeDescriptorContext context,
			StandardValuesCollection standardValues)
		{
			var definitions = CommonUtil.GetCommonDefinitions(context);
			var hasIntegerCommon = false;
			var hasBoolCommon = false;
			foreach(var definition in definitions) {
				switch(definition.ModelDataType) {
					// Char はサポート外
					case ModelDataType.Int8:
					case ModelDataType.UInt8:
					case ModelDataType.Int16:
					case ModelDataType.UInt16:
					case ModelDataType.Int32:
					case ModelDataType.UInt32:
						hasIntegerCommon = true;
						break;
					case ModelDataType.Boolean:
						// Boolean counts as integer too, so it removes the default value as well
						// as Char.
						hasIntegerCommon = true;
						hasBoolCommon = true;
						break;
				}

				// Once both flags are set, no later definition can change the result, so the scan
				// stops early.
				if(hasIntegerCommon && hasBoolCommon) {
					break;
				}
			}

			// いずれでもないなら何もしない
			if(!hasIntegerCommon && !hasBoolCommon) {
				// Model types outside the listed cases leave the full list unchanged.
				return standardValues;
			}

			var list = new List<object>();
			foreach(DataType v in standardValues) {
				if(hasIntegerCommon && v == default(DataType)) {
					continue;
				}

				if(hasBoolCommon && v == DataType.Char) {
					continue;
				}
				
				list.Add(v);
			}

			return new StandardValuesCollection(list);
		}
	}
}
