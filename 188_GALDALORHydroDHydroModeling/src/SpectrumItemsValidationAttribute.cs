/*
 * Validates a SeaState's spectrum items, and only when the sea state's NotUseWaveHeightSurface is
 * set. The checks run in order: the list is not null or empty, no item has errors, and
 * StartHeading strictly increases between neighbours. The first failing check returns its
 * localized message and skips the rest; otherwise the result is success.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace GALDALOR.HydroD.HydroModeling
{
    public class SpectrumItemsValidationAttribute : LocalizedValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The value is cast to RelationalList<SpectrumItem>, and the owning object is read as
            // a SeaState.
            var spectrumItems = (RelationalList<SpectrumItem>)value;
            var seaState = validationContext.ObjectInstance as SeaState;

            if (seaState.NotUseWaveHeightSurface)
            {
                if (spectrumItems.IsNullOrEmpty())
                {
                    return CreateLocalizedResult(validationContext,
                    LocalizationKeys.Empty, "No spectrum items defined.");
                }
                if (spectrumItems.Any((x) => x.HasErrors()))
                {
                    return CreateLocalizedResult(validationContext,
                        LocalizationKeys.InvalidSpectrumItem, "Invalid spectrum items found.");
                }

                // Compares adjacent pairs: headings 0, 90, 90 fail as duplicates at the last pair,
                // and 0, 180, 90 fail as not ascending. A single item never enters the loop.
                for (int i = 0; i < spectrumItems.Count - 1; i++)
                {
                    SpectrumItem currentItem = spectrumItems[i];
                    SpectrumItem nextItem = spectrumItems[i + 1];

                    if (nextItem.StartHeading < currentItem.StartHeading)
                    {
                        return CreateLocalizedResult(validationContext,
                            LocalizationKeys.StartHeadingNotAscending, "Starting headings " +
                            "must be in ascending order.");
                    }
                    else if (nextItem.StartHeading == currentItem.StartHeading)
                    {
                        return CreateLocalizedResult(validationContext,
                            LocalizationKeys.DuplicateStartHeadings, "Duplicate start headings found.");
                    }
                }
            }
            // Also returned whenever NotUseWaveHeightSurface is false, whatever the list holds.
            return ValidationResult.Success;
        }

        private enum LocalizationKeys
        {
            Empty,
            InvalidSpectrumItem,
            DuplicateStartHeadings,
            StartHeadingNotAscending
        }
    }
}
