/*
 * Adds evenly spaced ruler ticks along one axis, one per unit of the generator's current unit
 * size. It starts at 0 and makes floor(totalLength / size) ticks, so the far end gets no tick. An
 * axis with no elements, or with zero total length, gets none. For example, length 10.5 and size 2
 * give ticks at 0, 2, 4, 6 and 8.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    public class RulerTickMarksGenerator : ITickMarksGenerator
    {
        public void Generate(AxisGenerator axisGenerator, IAxisGeneratorSource axisGeneratorSource,
                             IProfilePictureUnitAdapter profilePictureUnitAdapter, ICollection<AxisEntry> resultList)
        {
            // This returns early when the element list is empty as well as when no element lies on
            // this adapter's axis.
            if (axisGeneratorSource.ListObserver.ElementList.All(element => element.AxisType != profilePictureUnitAdapter.AxisType))
            {
                return;
            }

            var totalLength = axisGeneratorSource.GetTotalLength(profilePictureUnitAdapter.AxisType);
            if (GALDALOR.Nauticus.Commons.PresentationCore.FloatingPointUtils.IsZero(totalLength))
            {
                return;
            }

            var size = axisGenerator.CurrentSizeOfUnit;
            var numberOfTicks = (int)System.Math.Floor(totalLength /size);

            for (int i = 0; i < numberOfTicks; i++)
            {
                var axisScale = profilePictureUnitAdapter.RescaleDistance(i*size);

                // The duplicate check compares the rescaled whole-pixel values exactly. Ticks that
                // round to a pixel already in the shared result list, including entries from other
                // generators, are skipped.
                if (resultList.Any(x => x.Distance == axisScale))
                {
                    continue;
                }

                resultList.Add(new AxisEntry {Distance = axisScale});
            }
        }
    }
}
