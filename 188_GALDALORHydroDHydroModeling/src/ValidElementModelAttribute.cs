/*
 * Validates an element-model reference in stages. An unset reference passes, a model that is still
 * loading fails, and a concept without a built superelement model fails. Two switches add checks:
 * RequireLoadCase1 demands load case 1, and CompartmentModel demands a load case above 1 and at
 * least one compartment geometry. Either switch also demands a dummy hydro pressure, and the first
 * failing check returns its localized message.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Validation attribute for ElementModel reference.
    /// </summary>
    public class ValidElementModelAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            InvalidElementModel,
            InvalidElementModelModelWithoutLoadCase1,
            InvalidCompartmentModelNoValidLoadCases,
            InvalidCompartmentModelNoValidCompartmentGeometry,
            NoDummyHydroPressureDefined
        }

        /// <summary>
        /// If true checks if load case 1 is defined in the element model. 
        /// </summary>
        public bool RequireLoadCase1 { get; set; }

        /// <summary>
        /// When true, the model must have a load case greater than 1 and at least one computable
        /// compartment geometry.
        /// </summary>
        public bool CompartmentModel { get; set; }
        
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Taking any IReference lets the attribute serve references with different target
            // types.
            GALDALOR.Commons.ModelCore.IReference referenceToElementModel = (GALDALOR.Commons.ModelCore.IReference)value;

            // Optional check that refers to the model itself
            if (referenceToElementModel == null || referenceToElementModel.Value == null)
            {
                return ValidationResult.Success;
            }

            // A model that is still loading fails at once, before its superelement model is
            // requested.
            if (referenceToElementModel.Value is ElementModel elementModel)
            {
                if (elementModel.IsLoading())
                {
                    return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidElementModel, "Invalid element model.");
                }
            }

            // Targets that are not an IElementModelConcept pass without further checks.
            if (referenceToElementModel.Value is IElementModelConcept elementModelConcept)
            {
                SuperElementModel superElementModel = elementModelConcept.GetModel();
                if (superElementModel == null)
                {
                    return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidElementModel, "Invalid element model.");
                }

                if (this.RequireLoadCase1)
                {
                    var loadCases = superElementModel.GetLoadCases();
                    // For example, load cases {1, 2} pass this check and {2, 3} fail it.
                    if (loadCases == null || !loadCases.Contains(1))
                    {
                        return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidElementModelModelWithoutLoadCase1, "Invalid element model. Load case 1 not defined.");
                    }
                }

                if (this.CompartmentModel)
                {
                    var loadCases = superElementModel.GetLoadCases();
                    // For example, {1} alone fails, while {1, 5} passes.
                    if (loadCases == null || !loadCases.Any(lc => lc > 1))
                    {
                        return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidCompartmentModelNoValidLoadCases, "Invalid compartment model. No load cases greater than 1 are defined.");
                    }

                    var compartmentGeometries = elementModelConcept.GetCompartmentGeometries();
                    // A count of zero fails, so the geometry list must come back non-null.
                    if (compartmentGeometries.Count == 0)
                    {
                        return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidCompartmentModelNoValidCompartmentGeometry, "Unable to calculate compartment geometries.");
                    }
                }

                // The dummy hydro pressure is checked last and only when a switch is on, so plain
                // references skip this check.
                if (this.RequireLoadCase1 || this.CompartmentModel)
                {
                    if (!superElementModel.HasDummyHydroPressure())
                    {
                        return CreateLocalizedResult(validationContext, LocalizationKeys.NoDummyHydroPressureDefined, "No dummy hydro pressure defined.");
                    }
                }

                return ValidationResult.Success;
            }

            return ValidationResult.Success;
        }
    }
}
