/*
 * Rejects an adjustable filling fraction on a single compartment content when its container
 * adjusts contents one by one rather than by group. The checks run in a fixed order. Objects that
 * are not contents go to the base check, and a missing container or by-group adjustment passes.
 * Damage is tested before free surface, so a content that is both damaged and without free surface
 * reports only the damage message.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public class CompartmentContentAdjustableValidationAttribute : LocalizedValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var compartmentContent = validationContext.ObjectInstance as CompartmentContent;
            if (compartmentContent == null)
            {
                return base.IsValid(value, validationContext);
            }

            var parent = compartmentContent.GetCompartmentContents();
            if (parent == null)
            {
                return ValidationResult.Success;
            }

            // Under by-group adjustment the group's flag is what matters, and
            // CompartmentGroupAdjustableValidationAttribute checks it, so the per-content rules
            // are skipped here.
            if (parent.AdjustmentMethod == CompartmentContentAdjustmentMethod.ByGroup)
            {
                return ValidationResult.Success;
            }

            if (compartmentContent.IsAdjustable && compartmentContent.IsDamaged)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.CompartmentContentIsDamaged,
                    "Damaged compartment {0} cannot have adjustable filling fraction.", compartmentContent.CompartmentName);
            }

            if (compartmentContent.IsAdjustable && !compartmentContent.HasFreeSurfaceEffect())
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.CompartmentContentHasNoFreeSurface,
                    "Compartment {0} cannot have adjustable filling fraction because it has no free surface.", compartmentContent.CompartmentName);
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Each key picks the localized message for one failure and is passed together with the
        /// English text and the compartment name.
        /// </summary>
        private enum LocalizationKeys
        {
            CompartmentContentIsDamaged,
            CompartmentContentHasNoFreeSurface
        }
    }
}
