using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Graphics;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Attribute that validates a nullable color is not Color.Transparent.
	/// </summary>
	[NotDocumented]
	[AttributeUsage( AttributeTargets.Property )]
	public class NotTransparentColorAttribute : LocalizedValidationAttribute
	{
		private enum LocalizationKeys
		{
			TransparentNotValid
		}

		/// <summary>
		/// Validates the color is not Color.Transparent.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="validationContext">Additional information about the validation operation.</param>
		/// <returns>A generic success instance if validation was successful; otherwise, a generic failure instance. If the value conforms to the constraints imposed by this attribute, this method returns <see cref="ValidationResult.Success" />.</returns>
		protected override ValidationResult IsValid( object value, ValidationContext validationContext )
		{
			// Null passes, leaving an unset nullable color to other rules.
			if ( value == null )
			{
				return ValidationResult.Success;
			}

			// Any non-null value must unbox as Color, or the cast throws instead of returning a
			// validation failure.
			var selectedColor = (Color)value;
			// Only the exact Transparent value is rejected; Automatic and Undefined pass unless
			// their own attributes are also applied.
			if ( selectedColor.Equals( Colors.Transparent ) )
			{
				return CreateLocalizedResult( validationContext, LocalizationKeys.TransparentNotValid, "Transparent color is not allowed." );
			}
			return ValidationResult.Success;
		}
	}
}
