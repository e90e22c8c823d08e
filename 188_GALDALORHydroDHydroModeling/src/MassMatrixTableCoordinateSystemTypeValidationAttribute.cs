/*
 * Rejects a mass model whose user-specified mass matrix table coordinate system type is Global
 * while GetLoadingCondition returns null. A missing object instance, or any other combination,
 * yields ValidationResult.Success.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
	public class MassMatrixTableCoordinateSystemTypeValidationAttribute : LocalizedValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			if (validationContext.ObjectInstance != null)
			{
				var massModel = (MassModel)validationContext.ObjectInstance;

				if (massModel.UserSpecifiedMassMatrixTableCoordinateSystemType == MassModelMassMatrixTableCoordinateSystemType.Global && massModel.GetLoadingCondition() == null)
				{
					return CreateLocalizedResult(validationContext, LocalizationKeys.CoordinateSystemTypeNotSupported, "Coordinate system type not supported");
				}
			}

			return ValidationResult.Success;
		}

		#region Localization
		/// <summary>
		/// This single key is passed to CreateLocalizedResult together with the literal message
		/// text to build the failure result.
		/// </summary>
		private enum LocalizationKeys
		{
			CoordinateSystemTypeNotSupported
		}
		#endregion
	}
}
