using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Attribute that validates a quantity is within a specified range.
	/// </summary>
	[NotDocumented]
	[AttributeUsage( AttributeTargets.Property )]
	public class QuantityRangeAttribute : LocalizedValidationAttribute
	{
		private enum LocalizationKeys
		{
			ValueMustBeBetween
		}

		/// <summary>
		/// Initializes a new instance of the QuantityRangeAttribute class.
		/// </summary>
		public QuantityRangeAttribute( Type quantityType, string minimum, string maximum )
		{
			IQuantity min;
			// Bounds are parsed with the invariant culture, so attribute strings must use '.' as
			// the decimal mark whatever the user locale.
			if( !UnitProvider.Default.TryParse( quantityType, minimum, CultureInfo.InvariantCulture, out min ) )
			{
				// A bound that does not parse throws as soon as the attribute is built, usually
				// when its attributes are read by reflection, not during validation.
				throw new ArgumentException("Could not parse minimum value.", "minimum");
			}

			IQuantity max;
			if( !UnitProvider.Default.TryParse( quantityType, maximum, CultureInfo.InvariantCulture, out max ) )
			{
				throw new ArgumentException("Could not parse maximum value.", "maximum");
			}

			Minimum = min;
			Maximum = max;
		}

		/// <summary>
		/// Quantity, maximum allowed value.
		/// </summary>
		public IQuantity Maximum { get; set; }

		/// <summary>
		/// Quantity, minimum allowed value.
		/// </summary>
		public IQuantity Minimum { get; set; }

		/// <summary>
		/// Validates the range of a quantity.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="validationContext">Additional information about the validation operation.</param>
		/// <returns>A generic success instance if validation was successful; otherwise, a generic failure instance. If the value conforms to the constraints imposed by this attribute, this method returns <see cref="ValidationResult.Success" />.</returns>
		protected override ValidationResult IsValid( object value, ValidationContext validationContext )
		{
			// Null passes, as do non-quantity values, which fall through to the final success.
			if ( value == null )
			{
				return ValidationResult.Success;
			}

			var val = value as IQuantity;
			if ( val != null )
			{
				// Both bounds are inclusive: a value equal to Minimum or Maximum passes. The
				// comparison relies on the quantity's IComparable, so value and bounds must be the
				// same quantity type.
				if ( ( (IComparable)val ).CompareTo( Minimum ) < 0 || ( (IComparable)val ).CompareTo( Maximum ) > 0 )
				{
					// Message slot {0} is the member name, and {1} and {2} are the bounds.
					return CreateLocalizedResult( validationContext, LocalizationKeys.ValueMustBeBetween, "The value must be between {1} and {2}.", validationContext.MemberName, Minimum, Maximum);
				}
				return ValidationResult.Success;
			}
			return ValidationResult.Success;
		}
	}
}
