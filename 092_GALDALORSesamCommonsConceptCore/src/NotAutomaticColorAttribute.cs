using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Graphics;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Attribute that validates a nullable color is not Color.Auto.
	/// </summary>
	[NotDocumented]
	[AttributeUsage( AttributeTargets.Property )]
	public class NotAutomaticColorAttribute : LocalizedValidationAttribute
	{
		private enum LocalizationKeys
		{
			AutomaticNotValid
		}

		/// <summary>
		/// Validates the color is not Color.Auto.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="validationContext">Additional information about the validation operation.</param>
		/// <returns>A generic success instance if validation was successful; otherwise, a generic failure instance. If the value conforms to the constraints imposed by this attribute, this method returns <see cref="ValidationResult.Success" />.</returns>
		protected override ValidationResult IsValid( object value, ValidationContext validationContext )
		{
			// Null counts as valid, so a nullable color with no value set passes; pairing with a
			// required check is how a value is forced.
			if ( value == null )
			{
				return ValidationResult.Success;
			}

			// Any non-null value must unbox as Color, or the cast throws InvalidCastException
			// rather than failing validation.
			var selectedColor = (Color)value;
			// Only the exact Automatic value is rejected; every other color, including Transparent
			// and Undefined, passes here.
			if ( selectedColor.Equals( Colors.Automatic ) )
			{
				return CreateLocalizedResult( validationContext, LocalizationKeys.AutomaticNotValid, "Automatic color is not allowed." );
			}
			return ValidationResult.Success;
		}
	}
}
