using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Graphics;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Attribute that validates the a list is not null or empty.
	/// </summary>
	[NotDocumented]
	[AttributeUsage( AttributeTargets.Property )]
	public class NotEmptyListAttribute : LocalizedValidationAttribute
	{
		private enum LocalizationKeys
		{
			ListCannotBeEmpty
		}

		/// <summary>
		/// Validates the list is not empty.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="validationContext">Additional information about the validation operation.</param>
		/// <returns>A generic success instance if validation was successful; otherwise, a generic failure instance. If the value conforms to the constraints imposed by this attribute, this method returns <see cref="ValidationResult.Success" />.</returns>
		protected override ValidationResult IsValid( object value, ValidationContext validationContext )
		{
			// Null passes, so this attribute only rejects a list that exists but holds nothing.
			if ( value == null )
			{
				return ValidationResult.Success;
			}

			// Values that do not implement the non-generic IList, such as a bare IEnumerable, are
			// not checked and always pass.
			var list = value as System.Collections.IList;
			if ( list != null )
			{
				if( list.Count == 0 )
				{
					// The member name is passed as an extra argument so the localized message can
					// name the property.
					return CreateLocalizedResult( validationContext, LocalizationKeys.ListCannotBeEmpty, "The list cannot be empty.", validationContext.MemberName );
				}
			}
			return ValidationResult.Success;
		}
	}
}
