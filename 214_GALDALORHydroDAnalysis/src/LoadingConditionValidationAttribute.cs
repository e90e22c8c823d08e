/*
 * Validates a single LoadingCondition against its collection and the analyses above it, running a
 * fixed sequence of checks and returning the localized message of the first check that fails. Each
 * check reads either the condition's own settings or the collection's ancestors that implement
 * Analysis or IExceptionTestable, so the result can change when those owners change even if the
 * condition itself does not.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    public class LoadingConditionValidationAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            ConflictsWithHydroModel,
            OffbodyPointsRequiresPanelModel,
            WadamLoadingConditionShouldHaveMassModel,
            NonZeroTrimHeelNotAllowedWithFixedLidOrDampingSheet,
            UserDefinedOrMassMatrixMassModelIsNotAllowedWithLoadCrossSections
        }

        protected override System.ComponentModel.DataAnnotations.ValidationResult IsValid(object value, System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            var loadingCondition = value as LoadingCondition;

            // Null, a value that is not a LoadingCondition, or a condition whose user-defined
            // parent is not a LoadingConditionsCollection skips every check and returns Success.
            if (loadingCondition?.GetUserDefinedParent() is LoadingConditionsCollection loadingConditions)
            {
                if (loadingCondition.ConditionType == LoadingConditionType.WadamWind && loadingCondition.MassModel is AllNone)
                {
                    return new ValidationResult(
                        Localize(LocalizationKeys.WadamLoadingConditionShouldHaveMassModel));
                }

                if (loadingCondition.ConditionType == LoadingConditionType.OffbodyPoints
                    && loadingCondition.PanelModel is AllNone)
                {
                    return new ValidationResult(
                        Localize(LocalizationKeys.OffbodyPointsRequiresPanelModel));
                }

                // Fails when this condition uses a user-defined mass while any ancestor Analysis
                // takes its mass from the mass model and has at least one load cross section.
                if (loadingCondition.MassModel is UserDefinedMass &&
                    loadingConditions.GetAncestors().ImplementationsOf<Analysis>()
                        .Any(item => item.Mass.Selection == MassSelection.MassFromMassModel && item.LoadCrossSections.Any()))
                {
                    return new ValidationResult(
                        Localize(LocalizationKeys.UserDefinedOrMassMatrixMassModelIsNotAllowedWithLoadCrossSections));
                }

                // This repeats the ancestor test above, triggered by the mass-matrix flag; the ==
                // true comparison lets only a true value through.
                if (loadingCondition.FormFeature_IsMassMatrixMassModel == true
                    && loadingConditions.GetAncestors().ImplementationsOf<Analysis>()
                        .Any(item => item.Mass.Selection == MassSelection.MassFromMassModel && item.LoadCrossSections.Any()))
                {
                    return new ValidationResult(
                        Localize(LocalizationKeys.UserDefinedOrMassMatrixMassModelIsNotAllowedWithLoadCrossSections));
                }

                // With a FixedPanelModel trim/heel dependency, a single Lid or DampingSheet among
                // the panels is enough to fail.
                if (loadingCondition.TrimHeelDependency == TrimHeelDependency.FixedPanelModel &&
                    (loadingCondition.Panels.Any(p => p is Lid) || loadingCondition.Panels.Any(p => p is DampingSheet)))
                {
                    return new ValidationResult(Localize(LocalizationKeys.NonZeroTrimHeelNotAllowedWithFixedLidOrDampingSheet));
                }

                // As the last check, any ancestor whose exception test results name this exact
                // condition makes it fail as a hydro model conflict.
                if (loadingConditions.GetAncestors()
                    .ImplementationsOf<IExceptionTestable>()
                    .Any(item => item.ExceptionTestResults.ExceptionResults.Any(exceptionResult => exceptionResult.LoadingCondition == loadingCondition)))
                {
                    return new ValidationResult(Localize(LocalizationKeys.ConflictsWithHydroModel));
                }
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }
    }
}
