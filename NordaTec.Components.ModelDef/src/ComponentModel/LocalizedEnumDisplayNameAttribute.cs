/*
 * Lets enum members show localized names in the grid. LocalizedEnumDisplayNameAttribute marks an
 * enum field with a resource key, and EnumDisplayNameConverter converts values to that text and
 * back. A key with no resource entry is shown as the key itself. Fields without the attribute fall
 * back to the normal enum conversion.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

using NordaTec.Components.ModelDef.Properties;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	// Enum 用

	[TypeConverter(typeof(EnumDisplayNameConverter))]
	class LocalizedEnumDisplayNameAttribute : Attribute
	{
		string _Name = string.Empty;
		public LocalizedEnumDisplayNameAttribute(string name)
		{
			_Name = name;
		}
		public string Name {
			get {
				return _Name;
			}
		}
	}

	class EnumDisplayNameConverter : EnumConverter
	{
		public EnumDisplayNameConverter(Type type) : base(type)
		{
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// 表示名から実際の値に変換
			string str = value.ToString();
			if(str != null) {
				// Each public field is compared by its display name, and the first exact match
				// wins. Text that matches nothing goes to the base EnumConverter for ordinary name
				// parsing.
				foreach(FieldInfo field in EnumType.GetFields()) {
					// If we find a match with our named enum attribute, return that value,
					if(GetDisplayName(field, culture) == str) {
						// Enum members are static fields, so GetValue takes null as the target.
						return field.GetValue(null);
					}
				}
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// 実際の値から表示名に変換
			if(destinationType == typeof(string)) {
				// GetName returns null for a value that is not a defined member, and such values
				// go to the base converter.
				string name = System.Enum.GetName(EnumType, value);
				if(name != null) {
					FieldInfo field = EnumType.GetField(name);
					string str = GetDisplayName(field, culture);
					if(!string.IsNullOrEmpty(str)) {
						return str;
					}
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		string GetDisplayName(FieldInfo filed, CultureInfo culture)
		{
			if(filed == null) {
				return null;
			}

			Type type = typeof(LocalizedEnumDisplayNameAttribute);
			LocalizedEnumDisplayNameAttribute attribute = (LocalizedEnumDisplayNameAttribute)Attribute.GetCustomAttribute(filed, type);
			if(null == attribute) {
				return null;
			}

			// A missing or empty resource entry falls back to the raw key.
			var str = Resources.ResourceManager.GetString(attribute.Name);
			if(!string.IsNullOrEmpty(str)) {
				return str;
			}

			return attribute.Name;
		}
	}
}
