/*
 * Rejects a mass model whose user-specified mass coordinate system type is Global while
 * GetLoadingCondition returns null. Every other combination passes, and so does a context without
 * an object instance.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
	public class MassCoordinateSystemTypeValidationAttribute : LocalizedValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			if (validationContext.ObjectInstance != null)
			{
				var massModel = (MassModel)validationContext.ObjectInstance;

				// Both conditions must hold to fail, so Global with a loading condition present,
				// or a non-Global type with none, passes.
				if (massModel.UserSpecifiedMassCoordinateSystemType == MassModelMassCoordinateSystemType.Global && massModel.GetLoadingCondition() == null)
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
