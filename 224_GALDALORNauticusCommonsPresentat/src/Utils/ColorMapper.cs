/*
 * Maps a numeric value to a normalized position on a color scale. Callers call Clear, then feed
 * values through AddValue to track a min/max range, and may also feed AddUsedValue to collect a
 * sorted set of distinct rounded values. When that set has entries, GetColorValue spaces them
 * evenly from 0 to 1 by rank and places the value among them. Otherwise it scales the value
 * linearly between MinValue and MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public class ColorMapper
    {
        private const double CompareTolerance = 1e-7;

        public double MinValue { get; private set; }
        public double MaxValue { get; private set; }
        /// <summary>
        /// Decimal places used when rounding both stored and looked-up values; with 1, the values
        /// 2.34 and 2.26 both become 2.3.
        /// </summary>
        public int Accuracy = 1;

        public SortedSet<double> UsedValues = new SortedSet<double>();
        public bool ForceDiscreteValues;

        public void Clear()
        {
            // The range starts inverted, so a first AddValue of 5 sets both MinValue and MaxValue
            // to 5.
            MinValue = 1e8;
            MaxValue = -1e8;
            UsedValues.Clear();
        }

        public void AddValue(double value)
        {
            if (value < MinValue)
            {
                MinValue = value;
            }

            if (value > MaxValue)
            {
                MaxValue = value;
            }
        }

        public void AddUsedValue(double value)
        {
            // Values that are equal after rounding collapse to one entry, since SortedSet ignores
            // repeated adds.
            UsedValues.Add(Math.Round(value, Accuracy));
        }

        public double GetColorValue(double value)
        {
            if (UsedValues.Count > 0)
            {
                double roundedValue = Math.Round(value, Accuracy);
                if (roundedValue < UsedValues.First() - CompareTolerance ||
                    roundedValue > UsedValues.Last() + CompareTolerance)
                {
                    // -1 marks a value outside the span of used values and lies outside the normal
                    // 0..1 result range.
                    return -1.0;
                }

                if (UsedValues.Count <= 1)
                {
                    // A single used value leaves nothing to spread across, so it maps to the
                    // bottom of the scale.
                    return 0.0;
                }

                List<double> values = UsedValues.ToList();
                if (ForceDiscreteValues)
                {
                    // Snaps to the nearer neighbouring entry, and ties go to the lower one. With
                    // {1,2,4}, a rounded 3.2 gives index 2, and 4 is nearer, so the result is 2/2
                    // = 1.0. A rounded 2.9 goes to 2 and gives 1/2 = 0.5.
                    var i = values.FindIndex(v => v >= roundedValue - CompareTolerance);
                    if (i <= 0)
                    {
                        return 0.0;
                    }

                    if (Math.Abs(values[i] - roundedValue) < Math.Abs(values[i - 1] - roundedValue))
                    {
                        return (double)i / (UsedValues.Count - 1);
                    }
                    return (double)(i - 1) / (UsedValues.Count - 1);
                }
                else
                {
                    // Interpolates between ranks using the unrounded value. With {1,2,4} and value
                    // 3, i = 2 and s = (3-2)/(4-2) = 0.5, so the result is 0.5 + 0.5*(1-0.5) =
                    // 0.75.
                    var i = values.FindIndex(v => v >= roundedValue);
                    if (i <= 0)
                    {
                        return 0.0;
                    }

                    if (Math.Abs(values[i] - roundedValue) < CompareTolerance)
                    {
                        return (double)i / (UsedValues.Count - 1);
                    }

                    if (Math.Abs(values[i - 1] - roundedValue) < CompareTolerance)
                    {
                        return (double)(i - 1) / (UsedValues.Count - 1);
                    }

                    double s = (value - values[i - 1]) / (values[i] - values[i - 1]);
                    double v1 = (double)(i - 1) / (UsedValues.Count - 1);
                    double v2 = (double)i / (UsedValues.Count - 1);
                    return v1 + s * (v2 - v1);
                }
            }

            // A zero-width range would divide by zero, so it maps to the top of the scale instead.
            if (Math.Abs(MaxValue - MinValue) < CompareTolerance)
            {
                return 1.0;
            }
            // With MinValue 10, MaxValue 30 and value 25 the result is 0.75; there is no clamping,
            // so values outside the range give results outside 0..1.
            return (value - MinValue) / (MaxValue - MinValue);
        }
    }
}
