namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
	using System.Collections.Generic;
	using System.Globalization;
	using System.Windows.Controls;

	/// <summary>
	/// User Input Validation for Framed Parameter Converter
	/// </summary>
	public class FrameConverterUserInputValidation : BaseValidationRule
	{
		private readonly FrameParameterConverter myConverter;

		public FrameConverterUserInputValidation(
			FrameParameterConverter myConverter, 
			IEnumerable<ValidationRule> baseValidators) : base(baseValidators)
		{
			this.myConverter = myConverter;
		}

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			// Only text typed by the user can be checked; any other value fails.
			if (!(value is string))
			{
				return new ValidationResult(false, "Must pass System>String to ConvertBack() method.");
			}

			var text = (string)value;

			// Without "#" the text is a plain number and only the base rules apply.
			if (text.Contains("#"))
			{
				// Checking Frame|Between format is specified (we need to check it for later Equal format support, but
				// need to strip it for correct evaluation
				if (FrameParameterConverter.CheckForSpacingSplitFormats(cultureInfo, ref text) &&
					this.myConverter.BackendFieldMode != BackendFieldMode.FramePlusOffsetOrSlicing)
				{
					// Slicing mode, explict error message
					return new ValidationResult(false, "Backing field does not support Slicing format.");
				}
			}
			else
			{
				// Support format without "#|". Detect my converter, validate directly through BaseValidation()
				return this.BaseValidation(value, cultureInfo);
			}

			// Item1 holds the frame segment, Item2 the offset, and Item3 decides whether an offset
			// was given.
			var splits = this.myConverter.SplitFramedFormat(text, cultureInfo);

			// Offset validation - if any specified and of correct format
			if (!string.IsNullOrWhiteSpace(splits.Item3)
				&& !this.myConverter.TryParseOffset(splits.Item2.Trim(), cultureInfo, out _))
			{
				// An empty offset is allowed; only an offset that is given but cannot be read
				// fails.
				return new ValidationResult(false, "Invalid offset format, expected numeric with optional Length unit specification.");
			}

			// Segment validation
			if (!this.myConverter.TryParseSegment(splits.Item1.Trim(), cultureInfo, out _))
			{
				// The offset is checked before the segment, so when both are bad the offset
				// message is the one shown.
				return new ValidationResult(false, "Invalid frame number format, expected numeric or numeric + lengthened segment letter.");
			}

			// All validations succeded
			return new ValidationResult(true, null);

		}
	}
}
