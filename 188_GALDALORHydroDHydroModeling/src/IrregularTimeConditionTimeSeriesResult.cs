/*
 * Pairs a Time with a Length elevation, a plain mutable holder for one point of a time-series
 * result.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class IrregularTimeConditionTimeSeriesResult
    {
        public IrregularTimeConditionTimeSeriesResult(Time time, Length elevation)
        {
            this.Time = time;
            this.Elevation = elevation;
        }

        public Time Time { get; set; }

        public Length Elevation { get; set; }
    }
}
