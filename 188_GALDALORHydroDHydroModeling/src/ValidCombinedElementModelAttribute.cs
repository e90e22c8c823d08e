/*
 * Validates combined element models in two situations. When the validated object is a
 * ModelTransformation, it checks the transformation against its siblings under the parent combined
 * model in three steps: superelement numbers reused by different superelements, clashes with the
 * combined model's top-level number, and differing length or mass units. Validation stops at the
 * first message found. When the value is a reference to a combined model, it only checks that the
 * target yields a built model. Throughout, an empty string means no error.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Commons.ModelCore;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ElementModel;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class ValidCombinedElementModelAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            InvalidCombinedElementModel
        }

        /// <summary>
        /// Compares the current transformation's superelement map with each sibling's map. A key
        /// present in both is an error only when the two entries compare unequal. For example,
        /// current {3: A} against sibling {3: B} reports number 3, while sibling {3: A} passes.
        /// </summary>
        private static string DuplicateSuperElementNumberErrorMessage(CombinedElementModel combinedElementModel, ModelTransformation currentTransformation)
        {
            // Assumes every child of the combined model is a ModelTransformation, because Cast
            // throws InvalidCastException for any other child.
            List<ModelTransformation> modelTransformations = combinedElementModel.GetChildren().Cast<ModelTransformation>().ToList();
            var thisModel = currentTransformation.GetModel();
            // A transformation without a built model has nothing to compare, so it passes.
            if (thisModel == null)
            {
                return string.Empty;
            }

            Dictionary<int, SuperElement> currentTransformationSuperElements = thisModel.SuperElements;
            foreach (var modelTransformation in modelTransformations)
            {
                SuperElementModel modelToCompareTo = modelTransformation.GetModel();
                // Siblings without a model are skipped, and so is the transformation itself, so a
                // model never clashes with its own entries.
                if (modelToCompareTo == null || modelTransformation == currentTransformation)
                {
                    continue;
                }
                
                foreach (KeyValuePair<int, SuperElement> keyValuePair in modelToCompareTo.SuperElements)
                {
                    if (currentTransformationSuperElements.ContainsKey(keyValuePair.Key) &&
                        (currentTransformationSuperElements[keyValuePair.Key] != keyValuePair.Value))
                    {
                        return $"Error in {combinedElementModel.Name}: {currentTransformation.Name} and {modelTransformation.Name} " +
                               $"have duplicated superelement number: {keyValuePair.Key} from different element models.";
                    }
                }       
            }

            return string.Empty;
        }

        /// <summary>
        /// Flags any superelement in the current model whose type number equals the combined
        /// model's top-level number. For example, a top-level number of 10 and a superelement of
        /// type 10 produce this error.
        /// </summary>
        private static string ToplevelSuperElementNumberReusedErrorMessage(CombinedElementModel combinedElementModel, ModelTransformation currentTransformation)
        {
            var thisModel = currentTransformation.GetModel();
            if (thisModel == null)
            {
                return string.Empty;
            }

            foreach (KeyValuePair<int, SuperElement> keyValuePair in thisModel.SuperElements)
            {
                if (keyValuePair.Value.SuperElementTypeNumber == combinedElementModel.TopLevelSuperElementNumber)
                {
                    return $"Error in {combinedElementModel.Name}: {currentTransformation.Name} contains a " +
                           $"superelement number that has the same value as the combined superelement model. " +
                           $"Please use another superelement number for the combined superelement element model than {combinedElementModel.TopLevelSuperElementNumber}.";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Takes the units of the first transformation that has an element model as the reference
        /// and reports the first later one whose length or mass unit differs. Transformations
        /// without a model and non-transformation children are ignored, so zero or one model always
        /// passes.
        /// </summary>
        private static string InconsistenUnitsErrorMessage(CombinedElementModel combinedElementModel)
        {
            Length currentLengthUnit = default;
            Mass currentMassUnit = default;
            bool initialized = false;
            foreach (ModelTransformation modelTransformation in combinedElementModel.Children.OfType<ModelTransformation>())
            {
                if (modelTransformation.ElementModel.HasValue)
                {
                    if (!initialized)
                    {
                        currentLengthUnit = modelTransformation.ElementModel.Value.GetLengthUnit();
                        currentMassUnit = modelTransformation.ElementModel.Value.GetMassUnit();
                        initialized = true;
                    }
                    else
                    {
                        if (modelTransformation.ElementModel.Value.GetLengthUnit() != currentLengthUnit ||
                            modelTransformation.ElementModel.Value.GetMassUnit() != currentMassUnit)
                        {
                            return "Invalid combined element model due to inconsistent units of transformations.";
                        }
                    }
                }
            }

            return string.Empty;
        }

        protected override System.ComponentModel.DataAnnotations.ValidationResult IsValid(object value, System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            if (validationContext.ObjectInstance is ModelTransformation modelTransformation)
            {
                // The direct cast throws for a parent of any other type, while a null parent skips
                // all checks.
                CombinedElementModel combinedElementModel = (CombinedElementModel)modelTransformation.GetParent();
                if (combinedElementModel != null)
                {
                    // Each later check runs only if the earlier ones returned empty, so only the
                    // first problem is reported.
                    string errorMessage = DuplicateSuperElementNumberErrorMessage(combinedElementModel, modelTransformation);
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = ToplevelSuperElementNumberReusedErrorMessage(combinedElementModel, modelTransformation);
                    }

                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = InconsistenUnitsErrorMessage(combinedElementModel);
                    }

                    if(!string.IsNullOrEmpty(errorMessage))
                    { 
                        return new System.ComponentModel.DataAnnotations.ValidationResult(errorMessage);
                    }
                }

                return System.ComponentModel.DataAnnotations.ValidationResult.Success;
            }

            // Outside a transformation, the value must be a combined-model reference, because the
            // cast throws for any other type.
            Reference<CombinedElementModel> referenceToCombinedElementModel = (Reference<CombinedElementModel>)value;
            if (!referenceToCombinedElementModel.HasValue)
            {
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;
            }

            // A set reference whose target yields no built model is invalid.
            if (referenceToCombinedElementModel.Value.GetModel() == null)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidCombinedElementModel, "Invalid combined element model.");
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }
    }
}
