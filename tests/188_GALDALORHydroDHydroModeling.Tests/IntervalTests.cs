/*
 * Tests Interval.GenerateDistinctValues, which steps each interval from its start, merges the
 * values into one sorted list that includes the ends, skips unusable intervals, accepts null and
 * collapses values lying closer together than the epsilon.
 */
using System.Collections.Generic;
using GALDALOR.HydroD.HydroModeling;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    public class IntervalTests
    {
        [Fact]
        public void OverlappingIntervalsGiveSortedDistinctValuesIncludingTheEnds()
        {
            // (0, 2, 1) gives 0, 1, 2 and (2, 3, 0.5) gives 2, 2.5, 3; the shared 2 appears only
            // once.
            var values = Interval.GenerateDistinctValues(new List<Interval> { new Interval(2, 3, 0.5), new Interval(0, 2, 1) }, 1e-6);

            Assert.Equal(new List<double> { 0, 1, 2, 2.5, 3 }, values);
        }

        [Fact]
        public void TenthStepsKeepTheEndDespiteRounding()
        {
            // Eleven values from 0 to 1 in 0.1 steps, the last one exactly 1.0 even though
            // repeated tenths drift, with 10 passed as the third argument.
            var values = Interval.GenerateDistinctValues(new List<Interval> { new Interval(0, 1, 0.1) }, 1e-6, 10);

            Assert.Equal(11, values.Count);
            Assert.Equal(1.0, values[10]);
        }

        [Fact]
        public void TinyStepsAddOnlyFromAndBadIntervalsAreSkipped()
        {
            // A zero step adds only its start of 5, while a negative step and an infinite end add
            // nothing.
            var values = Interval.GenerateDistinctValues(new List<Interval>
            {
                new Interval(5, 9, 0),
                new Interval(1, 4, -1),
                new Interval(0, double.PositiveInfinity, 1),
            }, 1e-6);

            Assert.Equal(new List<double> { 5 }, values);
            Assert.Empty(Interval.GenerateDistinctValues(null, 1e-6));
        }

        [Fact]
        public void ValuesCloserThanEpsilonCollapseToTheLastOne()
        {
            var values = Interval.GenerateDistinctValues(new List<Interval> { new Interval(1, 1, 1), new Interval(1.05, 1.05, 1), new Interval(3, 3, 1) }, 0.1);

            // 1 and 1.05 are within 0.1 of each other, so only the later 1.05 is kept.
            Assert.Equal(new List<double> { 1.05, 3 }, values);
        }
    }
}
