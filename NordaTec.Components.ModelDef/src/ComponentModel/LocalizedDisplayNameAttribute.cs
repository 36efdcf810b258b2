/*
 * A display-name attribute that treats its constructor argument as a resource key and swaps in the
 * localized text the first time DisplayName is read.
 */
using System;
using System.ComponentModel;

using NordaTec.Components.ModelDef.Properties;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		private bool _Loaded;
		public LocalizedDisplayNameAttribute(string displayName) : base(displayName)
		{

		}

		public override string DisplayName {
			get {
				// DisplayNameあるいはGetLocalizedStringのオーバーライドのどちらかを使用する
				if(!_Loaded) {
					_Loaded = true;
					DisplayNameValue = Resources.ResourceManager.GetString(DisplayNameValue);
				}
				return base.DisplayName;
			}
		}
	}
}
