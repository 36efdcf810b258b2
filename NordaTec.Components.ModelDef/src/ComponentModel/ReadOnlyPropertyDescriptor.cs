/*
 * Property descriptor that reports itself as read-only. It forwards type information and reads to
 * the wrapped descriptor, while dropping every write and reset.
 */
using System;
using System.ComponentModel;

namespace NordaTec.Components.ModelDef.ComponentModel
{
	/// <summary>
	/// Wraps a property so the grid shows it but does not let it be edited.
	/// </summary>
	sealed class ReadOnlyPropertyDescriptor : PropertyDescriptor
	{
		PropertyDescriptor _pd;

		/// <summary>
		/// base(pd) takes over the name and attributes of the wrapped descriptor.
		/// </summary>
		public ReadOnlyPropertyDescriptor(PropertyDescriptor pd) : base(pd)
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
				return true;
			}
		}

		public override Type PropertyType {
			get {
				return _pd.PropertyType;
			}
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			return _pd.GetValue(component);
		}

		public override void ResetValue(object component)
		{
		}

		/// <summary>
		/// Writes are silently ignored rather than throwing, so a caller that sets a value simply
		/// sees no change.
		/// </summary>
		public override void SetValue(object component, object value)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return _pd.ShouldSerializeValue(component);
		}
	}
}
