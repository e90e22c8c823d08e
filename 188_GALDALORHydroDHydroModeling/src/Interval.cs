using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// A class that represents the intervals of some arbitrary values defined by
    /// their the lower boundary, the upper boundary and the step between the boundaries.
    /// </summary>
    public class Interval
    {
        public Interval(double from, double to, double step)
        {
            From = from;
            To = to;
            Step = step;
        }

        /// <summary>
        /// Lower boundary of the interval
        /// </summary>
        public double From { get; set; }
        
        /// <summary>
        /// Upper boundary of the interval
        /// </summary>
        public double To { get; set; }
        
        /// <summary>
        /// Step between the lower and upper boundaries of the interval
        /// </summary>
        public double Step { get; set; }

        /// <summary>
        /// Takes the list of the intervals and returns the sorted list of distinct values.
        /// If the step is equal or smaller than the epsilon, only From value of the interval is taken.
        /// The result is rounded to the desired precision.
        /// </summary>
        /// <param name="intervalList"></param>
        /// <param name="epsilon"></param>
        /// <param name="numberOfDecimals"></param>
        /// <returns>A list of sorted distinct values composed of intervals</returns>
        public static List<double> GenerateDistinctValues(List<Interval> intervalList, double epsilon, int numberOfDecimals = 15)
        {
            // A null list gives an empty list.
            var ret = new List<double>();
            if (intervalList == null)
            {
                return ret;
            }

            var sortedPeriods = GetSortedItems(intervalList, epsilon, ret, numberOfDecimals);
            RemoveDuplicates(epsilon, sortedPeriods);
            return sortedPeriods;
        }

        /// <summary>
        /// Builds the list of all the values defined by intervals in intervalList
        /// </summary>
        /// <param name="intervalList"></param>
        /// <param name="epsilon"></param>
        /// <param name="ret"></param>
        /// <param name="numberOfDecimals"></param>
        /// <returns></returns>
        private static List<double> GetSortedItems(List<Interval> intervalList, double epsilon, List<double> ret, int numberOfDecimals)
        {
            foreach (var interval in intervalList)
            {
                // IsInfinity covers both infinities; NaN is not filtered, and a negative step
                // skips the interval.
                if (double.IsInfinity(interval.From) || double.IsNegativeInfinity(interval.From)
                    || double.IsInfinity(interval.To) || double.IsNegativeInfinity(interval.To)
                    || double.IsInfinity(interval.Step) || double.IsNegativeInfinity(interval.Step)
                    || interval.Step < 0)
                {
                    continue;
                }
                
                // A step below epsilon adds only From, which also stops the loop below from
                // running forever with a zero step.
                if (interval.Step < epsilon)
                {
                    ret.Add(interval.From);
                }
                else if (Math.Abs(interval.From - interval.To) < 10E-9)
                {
                    ret.Add(interval.From);
                }
                else
                {
                    // The 1e-8 tolerance keeps To despite rounding: for example 0 to 1 step 0.1
                    // gives eleven values, including 1.
                    for (var k = interval.From; k < interval.To + 10E-9; k+= interval.Step)
                    {
                        // Only the added value is rounded; the loop variable keeps the exact
                        // steps.
                        ret.Add(Math.Round(k, numberOfDecimals));
                    }
                }
            }

            return ret.OrderBy(a=> a).ToList();
        }
        /// <summary>
        /// Make sure that the values in the list are not too close (accounting epsilon),
        /// in this case remove from the list the value with higher index.
        /// </summary>
        /// <param name="epsilon"></param>
        /// <param name="sortedPeriods"></param>
        private static void RemoveDuplicates(double epsilon, List<double> sortedPeriods)
        {
            // Compares neighbours in a sorted list and drops the lower one of a close pair; i--
            // checks the new pair again, so a run of close values shrinks to its last value.
            for (var i = 0; i + 1 < sortedPeriods.Count; i++)
            {
                if (Math.Abs(sortedPeriods[i] - sortedPeriods[i + 1]) < epsilon)
                {
                    sortedPeriods.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
