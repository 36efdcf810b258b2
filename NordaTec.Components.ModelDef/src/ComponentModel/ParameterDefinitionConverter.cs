/*
 * Extends the definition property list with the rows that parameter definitions add. It builds the
 * common list first, then places Step, Persist, SetupType and DefaultValue just before IsArray, or
 * at the end when IsArray is hidden. Each added row is made read-only by the VSA testing mode or
 * by its own flag, and DefaultValue is left out for array parameters.
 */
using System;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	class ParameterDefinitionConverter : CommonDefinitionConverter
	{
		protected const string K_PROPERTYNAME_STEP = "Step";
		protected const string K_PROPERTYNAME_PERSIST = "Persist";
		protected const string K_PROPERTYNAME_SETUPTYPE = "SetupType";
		protected const string K_PROPERTYNAME_DEFAULTVALUE = "DefaultValue";

		/// <summary>プロパティのリストを取得する</summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,
			Attribute[] attributes)
		{
			var srcPDs = TypeDescriptor.GetProperties(value, attributes);
			// The helpers below read flags on definition unless the VSA flag short-circuits them,
			// and GetDefaultValueDescriptor reads IsArray in every case, so value must be a
			// ParameterDefinition.
			var definition = value as ParameterDefinition;
			var propertyDs = GetProperties(context, value, attributes, srcPDs);
			var vsaTestingMode = VSATestingMode;
			// Each insert goes just before IsArray, so the final order is Step, Persist,
			// SetupType, DefaultValue, IsArray.
			InsertPropertyDescriptor(propertyDs, GetStepDescriptor(srcPDs, vsaTestingMode, definition), K_PROPERTYNAME_ISARRAY);
			InsertPropertyDescriptor(propertyDs, GetPersistDescriptor(srcPDs, vsaTestingMode, definition), K_PROPERTYNAME_ISARRAY);
			InsertPropertyDescriptor(propertyDs, GetSetupTypeDescriptor(srcPDs, vsaTestingMode, definition), K_PROPERTYNAME_ISARRAY);
			InsertPropertyDescriptor(propertyDs, GetDefaultValueDescriptor(srcPDs, vsaTestingMode, definition), K_PROPERTYNAME_ISARRAY);

			return propertyDs;
		}
		
		/// <summary>Step のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetStepDescriptor(PropertyDescriptorCollection propertyDs, bool vSATestingMode,
			ParameterDefinition definition)
		{
			var pd = propertyDs[K_PROPERTYNAME_STEP];
			if(vSATestingMode || definition.IsStepReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>Persist のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetPersistDescriptor(PropertyDescriptorCollection propertyDs, bool vSATestingMode,
			ParameterDefinition definition)
		{
			var pd = propertyDs[K_PROPERTYNAME_PERSIST];
			if(vSATestingMode || definition.IsPersistReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>SetupType のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetSetupTypeDescriptor(PropertyDescriptorCollection propertyDs,
			bool vSATestingMode, ParameterDefinition definition)
		{
			var pd = propertyDs[K_PROPERTYNAME_SETUPTYPE];
			if(vSATestingMode || definition.IsSetupTypeReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>DefaultValue のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetDefaultValueDescriptor(PropertyDescriptorCollection propertyDs,
			bool vSATestingMode, ParameterDefinition definition)
		{
			// The row is hidden for array parameters; the null return makes
			// InsertPropertyDescriptor skip it.
			if(definition.IsArray) {
				return null;
			}

			var pd = propertyDs[K_PROPERTYNAME_DEFAULTVALUE];
			if(vSATestingMode || definition.IsDefaultValueReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}
	}
}
