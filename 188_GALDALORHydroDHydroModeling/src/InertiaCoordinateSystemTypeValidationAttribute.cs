/*
 * Rejects a mass model whose user-specified inertia coordinate system type is Global while
 * GetLoadingCondition returns null. Every other combination passes, and so does a validation
 * context without an object instance.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
	public class InertiaCoordinateSystemTypeValidationAttribute : LocalizedValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			if (validationContext.ObjectInstance != null)
			{
				// The cast throws if this attribute sits on a property of any class other than
				// MassModel.
				var massModel = (MassModel)validationContext.ObjectInstance;

				if (massModel.UserSpecifiedInertiaCoordinateSystemType == MassModelInertiaCoordinateSystemType.Global && massModel.GetLoadingCondition() == null)
				{
					return CreateLocalizedResult(validationContext, LocalizationKeys.CoordinateSystemTypeNotSupported, "Coordinate system type not supported");
				}
			}

			return ValidationResult.Success;
		}

		#region Localization
		private enum LocalizationKeys
		{
			CoordinateSystemTypeNotSupported
		}
		#endregion
	}
}
