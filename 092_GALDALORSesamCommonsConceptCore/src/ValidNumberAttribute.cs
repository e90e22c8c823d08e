using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Attribute that validates a value is not NaN.
	/// </summary>
	[NotDocumented]
	[AttributeUsage( AttributeTargets.Property )]
	public class ValidNumberAttribute : LocalizedValidationAttribute
	{
		private enum LocalizationKeys
		{
			ValueMustBeDefined
		}

		/// <summary>
		/// Validates the value is not NaN.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="validationContext">Additional information about the validation operation.</param>
		/// <returns>A generic success instance if validation was successful; otherwise, a generic failure instance. If the value conforms to the constraints imposed by this attribute, this method returns <see cref="ValidationResult.Success" />.</returns>
		private readonly bool acceptNull = true;

		private readonly object messageKey;

		public ValidNumberAttribute()
		{
		}

		/// <summary>
		/// With <paramref name="acceptNull"/> false a missing value fails too; the message is the validated object's own
		/// text under <paramref name="messageKey"/>.
		/// </summary>
		public ValidNumberAttribute( bool acceptNull, object messageKey )
		{
			this.acceptNull = acceptNull;
			this.messageKey = messageKey;
		}

		protected override ValidationResult IsValid( object value, ValidationContext validationContext )
		{
			// Null passes, so an unset nullable number is not flagged as undefined.
			if ( value == null )
			{
				return acceptNull ? ValidationResult.Success : CreateContextLocalizedResult( validationContext, messageKey, "The value must be defined.", validationContext.MemberName );
			}

			double val;
			// For a quantity only its numeric Value is tested.
			var quantity = value as IQuantity;
			if ( quantity != null )
			{
				val = quantity.Value;
			}
			else
			{
				val = Convert.ToDouble( value );
			}

			// Only NaN fails here; infinities count as defined.
			if ( Double.IsNaN( val ) && messageKey != null )
			{
				return CreateContextLocalizedResult( validationContext, messageKey, "The value must be defined.", validationContext.MemberName );
			}

			if ( Double.IsNaN( val ) )
			{
				return CreateLocalizedResult( validationContext, LocalizationKeys.ValueMustBeDefined, "The value must be defined.", validationContext.MemberName );
			}
			return ValidationResult.Success;
		}
	}
}
