using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;

namespace Console
{
	/// <summary>
	/// Custom data validator to check the value typed in on the gui form for the 
	/// size of the arrow that an operator typed in
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	class ArrowSizeValidation : ValidationAttribute
	{
		/// <summary>
		/// Cached once and shared by every instance and thread, so the message text is fixed at
		/// whatever the resources return on the first failure.
		/// </summary>
		private static ValidationResult _result;
		private static ValidationResult _resultNeedsComma;
		protected override ValidationResult IsValid(object o, ValidationContext ctx)
		{
			var needsComma = false;
			try
			{
				var value = "";
				if (o != null)
				{
					value = o.ToString().Trim();
				}
				if (!String.IsNullOrEmpty(value))
				{
					// A value without a comma gets the hint message instead of the general one,
					// even if conversion fails for another reason.
					if (!value.Contains(","))
					{
						needsComma = true;
					}
					// The converter is given the original object, not the trimmed string; any
					// parse failure or cast failure lands in the empty catch and falls through to
					// a validation error.
					var size = (Size)TypeDescriptor.GetConverter(typeof(Size))
					.ConvertFrom(o);
					if (size.Width >= 0 && size.Height >= 0)
					{
						return ValidationResult.Success;
					}
				}

			}
			catch
			{
			}
			if (_result == null)
			{
				_result = new ValidationResult(Shared.Resources.ArrowSize_Validation);
			}
			if (needsComma && _resultNeedsComma == null)
			{
				_resultNeedsComma = new ValidationResult(String.Format(Shared.Resources.ArrowSize_Validation_NeedsComma));
			}
			return needsComma ? _resultNeedsComma : _result;
		}

		public override bool RequiresValidationContext
		{
			get { return true; }
		}
	}

	/// <summary>
	/// Custom data type for validating that an operator entered int (positive) value
	/// for the arrow radius on the gui form
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	class ArrowRadiusValidation : ValidationAttribute
	{
		protected override ValidationResult IsValid(object o, ValidationContext ctx)
		{
			var result = ValidationResult.Success;

			var value = "";
			if (o != null)
			{
				value = o.ToString().Trim();
			}
			try
			{
				// Empty or null input throws FormatException here, so a blank radius is reported
				// as a format error.
				var intVal = int.Parse(value);
				if (intVal >= 0)
				{
					result = ValidationResult.Success;
				}
				else
				{
					result = new ValidationResult(Shared.Resources.ArrowRadius_Validation_Negative);
				}
			}
			catch (FormatException)
			{
				result = new ValidationResult(Shared.Resources.ArrowRadius_Validation_Format);
			}
			catch (OverflowException)
			{
				// The trimmed text is passed in as the format argument, so the message can show
				// the number that was too large.
				result = new ValidationResult(String.Format(Shared.Resources.ArrowRadius_Validation_Overflow, value));
			}

			return result;
		}
		public override bool RequiresValidationContext
		{
			get { return true; }
		}
	}
}
