/*
 * Validates a boolean flag on a LoadingCondition. A false value always passes; true requires the
 * chain loading condition, hydro model, Morison model and inner model, and returns a localized
 * error at the first missing link.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling;

public class IncludeBeamBuoyancyValidationAttribute : LocalizedValidationAttribute
{
    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        // The value is unboxed directly, so it must be a boxed bool.
        if (!(bool)value) return ValidationResult.Success;
        var loadingCondition = validationContext.ObjectInstance as LoadingCondition;
        if (loadingCondition == null) return CreateLocalizedResult(validationContext, LocalizationKeys.MorisonModelNotSpecified, "Morison model not specified.");
        var hydroModel = loadingCondition.GetHydroModel();
        if (hydroModel == null) return CreateLocalizedResult(validationContext, LocalizationKeys.MorisonModelNotSpecified, "Morison model not specified.");
        var morisonModel = hydroModel.GetMorisonModel();
        if (morisonModel == null) return CreateLocalizedResult(validationContext, LocalizationKeys.MorisonModelNotSpecified, "Morison model not specified.");
        // A Morison model that exists but has no inner model gets the separate invalid-model key,
        // not the not-specified key.
        if (morisonModel.GetModel() == null) return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidMorisonModel, "Invalid Morison model.");

        return ValidationResult.Success;
    }

    private enum LocalizationKeys
    {
        MorisonModelNotSpecified,
        InvalidMorisonModel
    }
}
