/*
 * Builds the property list a property grid shows for a definition object. GetProperties takes the
 * descriptors the object's type exposes, then picks a fixed set by name and in a fixed order,
 * dropping some rows and wrapping others. A multi-object selection is detected when the context
 * instance is an array; then the identity and naming rows are left out and the array rows are
 * hidden. A row becomes read-only when the VSA testing mode from Configuration is on or when the
 * definition's own read-only flag for that row is set. Subclasses call the protected helpers to
 * insert or remove rows after the base list is built.
 */
using System;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	class CommonDefinitionConverter : TypeConverter
	{
		/// <summary>
		/// Property names used to look up rows in the source collection. The indexer returns null
		/// for a name that is not present, and AddPropertyDescriptor drops that null for helpers
		/// that pass the lookup through unwrapped.
		/// </summary>
		protected const string K_PROPERTYNAME_IDINSOURCE = "IDInSource";
		protected const string K_PROPERTYNAME_NAMEONMODEL = "NameOnModel";
		protected const string K_PROPERTYNAME_NAME = "Name";
		protected const string K_PROPERTYNAME_LABEL = "Label";
		protected const string K_PROPERTYNAME_UNIT = "Unit";
		protected const string K_PROPERTYNAME_DATATYPE = "DataType";
		protected const string K_PROPERTYNAME_MODELDATATYPE = "ModelDataType";
		protected const string K_PROPERTYNAME_SELECTSTRING = "SelectString";
		protected const string K_PROPERTYNAME_NUMDIGITS = "NumDigitsAfterDecimal";
		protected const string K_PROPERTYNAME_UPPERLIMIT = "UpperLimit";
		protected const string K_PROPERTYNAME_LOWERLIMIT = "LowerLimit";
		protected const string K_PROPERTYNAME_ISARRAY = "IsArray";
		protected const string K_PROPERTYNAME_ROWSIZE = "RowSize";
		protected const string K_PROPERTYNAME_COLUMNSIZE = "ColumnSize";

		/// <summary>VSA Testing 用のオプションを使用するかを取得する</summary>
		protected bool VSATestingMode {
			get {
				// Read again on each access rather than cached, so each rebuild of the row list
				// sees the current Configuration value.
				return Configuration.VSATestingMode;
			}
		}

		/// <summary>プロパティをサポートする</summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
			// Returning true makes the grid call GetProperties to expand the object into rows.
			return true;
		}

		/// <summary>プロパティのリストを取得する</summary>
		public override PropertyDescriptorCollection GetProperties(
			ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// The descriptors come from the value itself, filtered by the grid's attributes, so
			// the helpers only choose among and wrap properties the object really has.
			var propertyDs = TypeDescriptor.GetProperties(value, attributes);
			// ModelDef の場合は、取得する際のRootObjectがListInfoのCollectionなのでcontextをそのまま引き継ぐ
			return GetProperties(context, value, attributes, propertyDs);
		}

		/// <summary>プロパティのリストを取得する</summary>
		protected PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,
			Attribute[] attributes, PropertyDescriptorCollection srcPDs)
		{
			// For several selected objects the grid passes an array as context.Instance, and value
			// stands in only when Instance is null. Example: selecting three definitions gives an
			// array, so singleSelect is false. context itself must be non-null here.
			var singleSelect = !(context.Instance ?? value).GetType().IsArray;
			// Several helpers read flags on definition unless the VSA flag short-circuits them, so
			// value is expected to be a CommonDefinition.
			var definition = value as CommonDefinition;
			// The array rows appear only for a single selection whose definition passes
			// GetIsArrayPropertyVisible, so a multi-selection always hides them.
			var isArrayVisible = singleSelect ? GetIsArrayPropertyVisible(definition) : false;
			var vsaTestingMode = VSATestingMode;

			/*******************************************************
			 表示下の設定は、項目の説明に従う。
			 *******************************************************/
			var propertyDs = new PropertyDescriptorCollection(null);
			// The order of these calls is the row order handed to the grid. Subclasses insert
			// their rows before IsArray by name; when IsArray is hidden, InsertPropertyDescriptor
			// appends those rows at the end instead.
			AddPropertyDescriptor(propertyDs, GetIDInSourceDescriptor(srcPDs, singleSelect));
			AddPropertyDescriptor(propertyDs, GetNameOnModelDescriptor(srcPDs, singleSelect));
			AddPropertyDescriptor(propertyDs, GetNameDescriptor(srcPDs, singleSelect, definition));
			AddPropertyDescriptor(propertyDs, GetLabelDescriptor(srcPDs, singleSelect, vsaTestingMode, definition));
			AddPropertyDescriptor(propertyDs, GetUnitDescriptor(srcPDs, vsaTestingMode, definition));
			AddPropertyDescriptor(propertyDs, GetDataTypeDescriptor(srcPDs, vsaTestingMode, definition, context));
			// ModelDataType is passed through as found and is never wrapped read-only here.
			AddPropertyDescriptor(propertyDs, GetModelDataTypeDescriptor(srcPDs));
			AddPropertyDescriptor(propertyDs, GetSelectStringDescriptor(srcPDs, vsaTestingMode, definition));
			AddPropertyDescriptor(propertyDs, GetNumDigitsDescriptor(srcPDs, vsaTestingMode, definition));
			AddPropertyDescriptor(propertyDs, GetUpperLimitDescriptor(srcPDs, vsaTestingMode, definition));
			AddPropertyDescriptor(propertyDs, GetLowerLimitDescriptor(srcPDs, vsaTestingMode, definition));
			AddPropertyDescriptor(propertyDs, GetIsArrayDescriptor(srcPDs, isArrayVisible, definition));
			AddPropertyDescriptor(propertyDs, GetRowSizeDescriptor(srcPDs, isArrayVisible, definition));
			AddPropertyDescriptor(propertyDs, GetColumnSizeDescriptor(srcPDs, isArrayVisible));

			return propertyDs;
		}

		/// <summary>IDInSource のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetIDInSourceDescriptor(PropertyDescriptorCollection propertyDs,
			bool singleSelect)
		{
			// A null return hides the row, because AddPropertyDescriptor skips null.
			if(!singleSelect) {
				return null;
			}

			return propertyDs[K_PROPERTYNAME_IDINSOURCE];
		}

		/// <summary>NameOnModel のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetNameOnModelDescriptor(PropertyDescriptorCollection propertyDs,
			bool singleSelect)
		{
			if(!singleSelect) {
				return null;
			}

			return propertyDs[K_PROPERTYNAME_NAMEONMODEL];
		}

		/// <summary>Name のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetNameDescriptor(PropertyDescriptorCollection propertyDs, bool singleSelect,
			CommonDefinition definition)
		{
			if(!singleSelect) {
				return null;
			}

			var pd = propertyDs[K_PROPERTYNAME_NAME];
			// Only reached for a single selection, and the flag is read directly, so definition
			// must be non-null here.
			if(definition.IsNameReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>Label のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetLabelDescriptor(PropertyDescriptorCollection propertyDs, bool singleSelect,
			bool vSATestingMode, CommonDefinition definition)
		{
			if(!singleSelect) {
				return null;
			}

			var pd = propertyDs[K_PROPERTYNAME_LABEL];
			// The VSA flag is tested first, so definition is not dereferenced while that mode is
			// on.
			if(vSATestingMode || definition.IsLabelReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>Unit のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetUnitDescriptor(PropertyDescriptorCollection propertyDs, bool vSATestingMode,
			CommonDefinition definition)
		{
			// Unit has no singleSelect check, so it is shown for a multi-selection as well.
			var pd = propertyDs[K_PROPERTYNAME_UNIT];
			if(vSATestingMode || definition.IsUnitReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>DataType のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetDataTypeDescriptor(PropertyDescriptorCollection propertyDs, bool vSATestingMode,
			CommonDefinition definition, ITypeDescriptorContext context)
		{
			var pd = propertyDs[K_PROPERTYNAME_DATATYPE];
			// For ParameterDefinitionConverter the VSA flag is ignored for DataType, so only the
			// definition's IsDataTypeReadOnly flag can lock this row. The parameter is a local
			// copy, so clearing it does not affect the other rows.
			if(this is ParameterDefinitionConverter) {
				vSATestingMode = false;
			}

			if(vSATestingMode || definition.IsDataTypeReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			} else {
				// In the editable case the descriptor is wrapped in DataTypeDescriptor together
				// with the context, so a new type is checked against the selected definitions
				// before it is stored.
				return new DataTypeDescriptor(pd, context);
			}
		}

		/// <summary>ModelDataType のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetModelDataTypeDescriptor(PropertyDescriptorCollection propertyDs)
		{
			return propertyDs[K_PROPERTYNAME_MODELDATATYPE];
		}

		/// <summary>SelectString のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetSelectStringDescriptor(PropertyDescriptorCollection propertyDs,
			bool vSATestingMode, CommonDefinition definition)
		{
			var pd = propertyDs[K_PROPERTYNAME_SELECTSTRING];
			// SelectString uses the DataType read-only flag, so it locks together with DataType.
			// Unlike DataType, it still honours the VSA flag for parameter definitions.
			if(vSATestingMode || definition.IsDataTypeReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>NumDigitsAfterDecimal のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetNumDigitsDescriptor(PropertyDescriptorCollection propertyDs,
			bool vSATestingMode, CommonDefinition definition)
		{
			var pd = propertyDs[K_PROPERTYNAME_NUMDIGITS];
			if(vSATestingMode || definition.IsNumDigitsAfterDecimalReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>UpperLimit のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetUpperLimitDescriptor(PropertyDescriptorCollection propertyDs,
			bool vSATestingMode, CommonDefinition definition)
		{
			var pd = propertyDs[K_PROPERTYNAME_UPPERLIMIT];
			// Upper and lower limits share the single flag IsLimitReadOnly.
			if(vSATestingMode || definition.IsLimitReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>LowerLimit のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetLowerLimitDescriptor(PropertyDescriptorCollection propertyDs,
			bool vSATestingMode, CommonDefinition definition)
		{
			var pd = propertyDs[K_PROPERTYNAME_LOWERLIMIT];
			if(vSATestingMode || definition.IsLimitReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}


		/// <summary>IsArray のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetIsArrayDescriptor(PropertyDescriptorCollection propertyDs,
			bool isArrayVisible, CommonDefinition definition)
		{
			if(!isArrayVisible) {
				return null;
			}

			var pd = propertyDs[K_PROPERTYNAME_ISARRAY];
			// When the row is editable, IsArrayDescriptor asks the user for confirmation before
			// IsArray is switched on.
			if(definition.IsArrayInfoReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			} else {
				return new IsArrayDescriptor(pd);
			}
		}

		/// <summary>RowSize のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetRowSizeDescriptor(PropertyDescriptorCollection propertyDs,
			bool isArrayVisible, CommonDefinition definition)
		{
			if(!isArrayVisible) {
				return null;
			}

			var pd = propertyDs[K_PROPERTYNAME_ROWSIZE];
			// RowSize follows the same array-info flag as IsArray, while ColumnSize below is never
			// wrapped read-only.
			if(definition.IsArrayInfoReadOnly) {
				return new ReadOnlyPropertyDescriptor(pd);
			}

			return pd;
		}

		/// <summary>ColumnSize のディスクリプタを取得する</summary>
		protected PropertyDescriptor GetColumnSizeDescriptor(PropertyDescriptorCollection propertyDs,
			bool isArrayVisible)
		{
			if(!isArrayVisible) {
				return null;
			}

			return propertyDs[K_PROPERTYNAME_COLUMNSIZE];
		}

		/// <summary>IsArray プロパティの表示処理を取得する</summary>
		protected bool GetIsArrayPropertyVisible(CommonDefinition commonDefinition)
		{
			// Example: ArrayIndex 1 with ArraySize 4 gives true; ArrayIndex 2, or ArraySize 1,
			// gives false; a null definition gives false.
			if(commonDefinition != null && commonDefinition.ArrayIndex == 1 && commonDefinition.ArraySize > 1) {
				return true;
			}
			
			return false;
		}

		/// <summary>プロパティコレクションへディスクリプタを追加する</summary>
		protected void AddPropertyDescriptor(PropertyDescriptorCollection propertyDs, PropertyDescriptor propertyD)
		{
			// A null descriptor means the helper chose to hide the row, so it is silently dropped.
			if(propertyD != null) {
				propertyDs.Add(propertyD);
			}
		}

		/// <summary>プロパティコレクションの指定したプロパティ直前へディスクリプタを追加する</summary>
		protected void InsertPropertyDescriptor(PropertyDescriptorCollection propertyDs, PropertyDescriptor propertyD,
			string name)
		{
			if(propertyD == null) {
				return;
			}

			// The named row is the anchor. If it is absent, the new descriptor goes to the end
			// instead.
			var propertyD2 = propertyDs[name];
			if(propertyD2 == null) {
				AddPropertyDescriptor(propertyDs, propertyD);
				return;
			}

			var index = propertyDs.IndexOf(propertyD2);
			// Inserting at the anchor's index pushes the anchor down, so repeated inserts before
			// the same name keep their call order. Example: with IsArray at index 8, inserting A
			// and then B puts A at 8, B at 9 and IsArray at 10.
			propertyDs.Insert(index, propertyD);
		}

		/// <summary>プロパティコレクションから指定したプロパティのディスクリプタを除去する</summary>
		protected void RemovePropertyDescriptor(PropertyDescriptorCollection propertyDs, string name)
		{
			// A name that is not present leaves the collection unchanged.
			var propertyD = propertyDs[name];
			if(propertyD != null) {
				propertyDs.Remove(propertyD);
			}
		}
	}
}
