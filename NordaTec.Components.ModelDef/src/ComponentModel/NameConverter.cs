/*
 * Checks a new Name typed as text against the names known to the definition's owner. An unchanged
 * name is accepted without any check. Otherwise the owner's Namer classifies the name: NotUnique
 * and CaseSensitiveUnique each throw with their own message, and any other result passes.
 */
using System;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	class NameConverter : TextEditingPropertyConverter
	{
		/// <summary>コンストラクタ</summary>
		public NameConverter() : base()
		{
			
		}

		/// <summary>型コンバートをサポートしているか</summary>
		protected override bool IsSupported(string propertyName, Type sourceType)
		{
			return (propertyName == K_PROPERTYNAME_NAME && sourceType == typeof(string));
		}

		/// <summary>値を検証する</summary>
		protected override object ValidateValue(ITypeDescriptorContext context, object value)
		{
			base.ValidateValue(context, value);
			// The Name row is offered only for a single selection, so context.Instance is the one
			// definition being edited.
			var definition = context.Instance as CommonDefinition;
			var newValue = Convert.ToString(value);
			var errorMessage = string.Empty;
			// The comparison is ordinal and case-sensitive, so changing only the letter case still
			// goes through the uniqueness check.
			if(definition.Name != newValue) {
				switch(definition.Owner.Namer.ValidateUniqueName(newValue)) {
					case UniqueType.Unique:
						break;
					case UniqueType.NotUnique:
						throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_AlreadyExistNameErrorMsg);
					case UniqueType.CaseSensitiveUnique:
						throw new Exception(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_NotDistinctionErrorMsg);
				}
			}

			return newValue;
		}
	}
}
