/*
 * A category attribute whose constructor text is used as a key into the assembly resources to get
 * the localized category name.
 */
using System;
using System.ComponentModel;

using NordaTec.Components.ModelDef.Properties;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category) : base(category)
		{

		}

		protected override string GetLocalizedString(string value)
		{
			// ResourceManager.GetString returns null for a key it does not find.
			return Resources.ResourceManager.GetString(value);
		}
	}
}
