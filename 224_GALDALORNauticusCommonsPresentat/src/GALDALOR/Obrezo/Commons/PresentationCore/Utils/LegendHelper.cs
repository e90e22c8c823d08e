/*
 * Thins a sorted set of values down to a few legend limits, and formats single values, printing
 * the largest and smallest double as infinity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Obrezo.Commons.PresentationCore.Utils
{
    /// <summary>
    ///     Helper methods when polishing the legend.
    ///     Creates human friendly limits for the legend.
    /// </summary>
    public static class LegendHelper
    {
        public static bool CompressUsedValues(ref SortedSet<double> usedValues, int maxSteps, int accuracy, bool equalSteps = false)
        {
            // A set that already fits is left alone and false is returned; otherwise the caller's
            // variable is replaced by a new set. A maxSteps of zero or less empties a non-empty
            // set.
            if (usedValues.Count <= maxSteps)
            {
                return false;
            }

            var minMaxSteps = new SortedSet<double>();

            // Values 0 to 10, maxSteps 4 and accuracy 1 give a step of 2.5 and picks 0, 2.5, 5,
            // then the maximum, 10.
            if (equalSteps)
            {
                var currentValue = usedValues.First();
                var steps = (usedValues.Last() - usedValues.First()) / maxSteps;
                for (var step = 1; step <= maxSteps; step++)
                {
                    minMaxSteps.Add(Math.Round(currentValue, accuracy));
                    currentValue += steps;
                    if (step == maxSteps - 1)
                    {
                        currentValue = usedValues.Last();
                    }
                }
            }
            else
            {
                // Picks by position: 11 values and maxSteps 4 give a stride of 2.75 and indices 0,
                // 2, 5, then 10. Values that round alike merge, so fewer than maxSteps may remain.
                var usedAsList = usedValues.ToList();
                var steps = (double)usedAsList.Count / maxSteps;
                double currentValue = 0;
                for (var step = 1; step <= maxSteps; step++)
                {
                    minMaxSteps.Add(Math.Round(usedAsList[(int)currentValue], accuracy));
                    currentValue += steps;
                    if (step == maxSteps - 1)
                    {
                        currentValue = usedAsList.Count - 1;
                    }
                }
            }

            usedValues = minMaxSteps;

            return true;
        }

        public static string DisplayString(string displayFormat, double value)
        {
            if (value >= double.MaxValue)
            {
                return double.PositiveInfinity.ToString(displayFormat);
            }

            if (value <= double.MinValue)
            {
                return double.NegativeInfinity.ToString(displayFormat);
            }

            return value.ToString(displayFormat);
        }
    }
}
