/*
 * Turns the source's elements on the adapter's axis into labelled tick entries, visited in
 * ascending AxisValue order. The first element visited is always emitted. Each later one is
 * emitted only when CheckIfDistanceBigEnough returns false, which happens when its rescaled
 * position lies more than the minimal distance from the last emitted entry. A label that has been
 * emitted is not emitted again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    public class AxisLabelGenerator : ITickMarksGenerator
    {
        private const int DefaultMinimalScaleDistance = 5;

        private readonly Func<IAxisElement, int> _minimalDistanceProvider;

        public AxisLabelGenerator(Func<IAxisElement, int> minimalDistanceProvider = null)
        {
            _minimalDistanceProvider = minimalDistanceProvider;
        }

        public void Generate(AxisGenerator axisGenerator, IAxisGeneratorSource axisGeneratorSource, IProfilePictureUnitAdapter profilePictureUnitAdapter, ICollection<AxisEntry> resultList)
        {
            var values = axisGeneratorSource.ListObserver.ElementList.Where(x => x.AxisType == profilePictureUnitAdapter.AxisType).OrderBy(element => (double) element.AxisValue);
            var processedValues = new List<string>();

            var lastDistance = 0.0;
            bool firstProcessedElement = true;
            foreach (var element in values)
            {
                var elementLabel = element.Label;
                // Only emitted labels are recorded, so a label skipped for being too close can
                // still appear later through another element with the same label.
                if (!processedValues.Contains(elementLabel))
                {
                    var currentPosition = profilePictureUnitAdapter.RescaleDistance(element.AxisValue);
                    var stackedPosition = currentPosition;

                    if (firstProcessedElement || !CheckIfDistanceBigEnough(element, stackedPosition, lastDistance))
                    {
                        AxisEntry tickEntry = new AxisEntry
                            {
                                Distance = currentPosition,
                                Label = elementLabel
                            };
                        resultList.Add(tickEntry);

                        // Spacing is measured from the last emitted entry, not from the last
                        // element visited.
                        lastDistance = stackedPosition;
                        firstProcessedElement = false;
                        processedValues.Add(elementLabel);
                    }
                }
            }
        }

        private bool CheckIfDistanceBigEnough(IAxisElement axisElement, double currentPosition, double prevPosition)
        {
            var label = axisElement.Label;
            // Example: the label "12.5" has 4 characters, giving width 5 and minimal distance 25;
            // positions 100 and 120 differ by 20, so the method returns true and the element is
            // skipped. A null label gives 0, so only an identical position counts as too close. A
            // supplied provider replaces this rule entirely.
            var labelWidth = label == null ? 0 : label.Count() + 1;
            var minimalDistance = _minimalDistanceProvider != null
                                      ? _minimalDistanceProvider(axisElement)
                                      : DefaultMinimalScaleDistance * labelWidth;
            if (Math.Abs(currentPosition - prevPosition) <= minimalDistance)
            {
                return true;
            }

            return false;
        }
    }
}
