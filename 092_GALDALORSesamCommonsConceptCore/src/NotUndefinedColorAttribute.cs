using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Graphics;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Attribute that validates a color is not Color.Undefined.
	/// </summary>
	[NotDocumented]
	[AttributeUsage( AttributeTargets.Property )]
	public class NotUndefinedColorAttribute : LocalizedValidationAttribute
	{
		private enum LocalizationKeys
		{
			UndefinedNotValid
		}

		/// <summary>
		/// Validates the color is not Color.Undefined.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="validationContext">Additional information about the validation operation.</param>
		/// <returns>A generic success instance if validation was successful; otherwise, a generic failure instance. If the value conforms to the constraints imposed by this attribute, this method returns <see cref="ValidationResult.Success" />.</returns>
		protected override ValidationResult IsValid( object value, ValidationContext validationContext )
		{
			// Null passes, so a nullable color may stay unset.
			if ( value == null )
			{
				return ValidationResult.Success;
			}

			// Any non-null value must unbox as Color, or the cast throws instead of returning a
			// validation failure.
			var selectedColor = (Color)value;
			// Only Undefined is rejected; pair this with the Automatic and Transparent attributes
			// to exclude those too.
			if ( selectedColor.Equals( Colors.Undefined ) )
			{
				return CreateLocalizedResult( validationContext, LocalizationKeys.UndefinedNotValid, "Undefined color is not allowed." );
			}
			return ValidationResult.Success;
		}
	}
}
