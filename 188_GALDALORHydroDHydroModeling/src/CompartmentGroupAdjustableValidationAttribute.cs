/*
 * Rejects an adjustable filling fraction on a compartment group when the container adjusts by
 * group and any member content is damaged or lacks free surface. Members are found by matching
 * each content's Group to the group's Name, so a content whose Group string differs is not
 * checked. Objects that are not groups fall through to the loading-condition check inherited from
 * LoadingConditionValidationAttribute.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public class CompartmentGroupAdjustableValidationAttribute : LoadingConditionValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var group = validationContext.ObjectInstance as CompartmentGroup;
            if (group == null)
            {
                return base.IsValid(value, validationContext);
            }

            var compartmentContents = group.GetCompartmentContents();
            if (compartmentContents == null)
            {
                return ValidationResult.Success;
            }

            // Individual adjustment is validated per content by
            // CompartmentContentAdjustableValidationAttribute, so the group rules apply only here.
            if (compartmentContents.AdjustmentMethod != CompartmentContentAdjustmentMethod.ByGroup)
            {
                return ValidationResult.Success;
            }

            // Built once so both scans below reuse the same member list; an empty group passes
            // both checks.
            var groupContents = compartmentContents.Contents.Where(c => c.Group == group.Name).ToList();

            if (group.IsAdjustable)
            {
                if (groupContents.Any(c => c.IsDamaged))
                {
                    return CreateLocalizedResult(validationContext,
                        LocalizationKeys.CompartmentGroupContainsDamagedContents,
                        "Compartment group {0} cannot have adjustable filling fraction because it contains damaged compartment contents.", group.Name);
                }
            }

            // Reached only when no member is damaged, so the damage message takes priority over
            // the free-surface one.
            if (group.IsAdjustable)
            {
                if (groupContents.Any(c => !c.HasFreeSurfaceEffect()))
                {
                    return CreateLocalizedResult(validationContext,
                        LocalizationKeys.CompartmentGroupContainsCompartmentContentsWithoutFreeSurface,
                        "Compartment group {0} cannot have adjustable filling fraction because it contains compartment contents which do not have free surface.", group.Name);
                }
            }

            return ValidationResult.Success;
        }

        private enum LocalizationKeys
        {
            CompartmentGroupContainsDamagedContents,
            CompartmentGroupContainsCompartmentContentsWithoutFreeSurface
        }
    }
}
