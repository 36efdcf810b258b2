/*
 * Wraps the IsArray descriptor so the user is asked before the flag is turned on. Every member
 * except SetValue forwards to the wrapped descriptor. SetValue shows a Yes/No message box only
 * when the new value converts to true. Answering No drops the change, and turning the flag off is
 * written without asking.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	sealed class IsArrayDescriptor : PropertyDescriptor
	{
		PropertyDescriptor _pd;

		/// <summary>コンストラクタ</summary>
		public IsArrayDescriptor(PropertyDescriptor pd) : base(pd)
		{
			_pd = pd;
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
			// Convert.ToBoolean accepts a bool or the text True/False, and throws on other text.
			var isArray = Convert.ToBoolean(value);
			if(isArray && MessageBox.Show(NordaTec.Components.ModelDef.Properties.Resources.DefinitionEditing_AskClearArrayElementsMsg,
				Configuration.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
				return;
			}

			_pd.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return _pd.ShouldSerializeValue(component);
		}
	}
}
