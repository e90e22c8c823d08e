/*
 * Accepts an unset element-model reference and rejects a set one whose target yields no built
 * model, returning a localized message for the rejection.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public class ValidComposableElementModelAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            InvalidElementModel
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The direct cast requires the property to hold a Reference<IElementModel>, so other
            // types throw.
            GALDALOR.Commons.ModelCore.Reference<IElementModel> referenceToElementModel = (GALDALOR.Commons.ModelCore.Reference<IElementModel>)value;

            // Optional check that refers to the model itself
            if (!referenceToElementModel.HasValue)
            {
                return ValidationResult.Success;
            }

            if (referenceToElementModel.Value.GetModel() == null)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidElementModel, "Invalid element model.");
            }

            return ValidationResult.Success;
        }
    }
}
