/*
 * Holds six settable double values (X, Y, Z and Ax, AY, AZ) as a mutable object implementing
 * IAccelerationEntry, with no logic or checks.
 */
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    public class AccelerationEntry : IAccelerationEntry
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public double Ax { get; set; }

        public double AY { get; set; }

        public double AZ { get; set; }
    }
}
