using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// Rounding, pitch corrections, the Mt-factor and the ice class tables the blade solver uses.
    /// </summary>
    public static class SolverUtility
    {
        /// <summary>
        /// Ice torque coefficients m of open and ducted propellers and the tip thickness term x, by
        /// the 1-based ice class index ((int)IceClassEnum + 1): no ice class, Ice C, 1C, 1B, 1A,
        /// 1A*, PC7..PC1. Zero where the ice thickness formulas give no value for the class.
        /// </summary>
        private static readonly double[] IceMOpenTable = { 0, 0, 0, 11.9, 13.4, 15.7, 21.1, 0, 0, 0, 0, 0, 0, 0 };
        private static readonly double[] IceMNozzleTable = { 0, 0, 0, 9.5, 10.0, 12.0, 16.0, 0, 0, 0, 0, 0, 0, 0 };
        private static readonly double[] TipfactorTable = { 0, 0, 0, 13, 15, 17, 20, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// Rounds half away from zero; NaN and infinities pass through.
        /// </summary>
        public static double MathRound(double value, int decimals)
        {
            return double.IsNaN(value) || double.IsInfinity(value) ? value : Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        public static T GetMemberWithHighestValue<T>() where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<T>().OrderBy(v => Convert.ToInt64(v)).Last();
        }

        /// <summary>
        /// Pitch angle correction in degrees from design to MCR: for a controllable pitch propeller
        /// the difference of the 0.7R pitch angles at MCR and as designed, 0 for fixed pitch.
        /// </summary>
        public static double Deltaa(DataModel model)
        {
            double d = model.PropellerDiameter == null ? 0 : model.PropellerDiameter / Length.Meter;
            if (!model.IsControllablePropeller || model.PitchAtMcr == null || model.DesignedPitch == null || d <= 0)
            {
                return 0;
            }

            return 180 / Math.PI * (Math.Atan(model.PitchAtMcr / Length.Meter / (0.7 * Math.PI * d))
                                    - Math.Atan(model.DesignedPitch / Length.Meter / (0.7 * Math.PI * d)));
        }

        /// <summary>
        /// Pitch at 0.7R at MCR in m: the designed 0.7R pitch Hd70 (mm) turned by Deltaa.
        /// </summary>
        public static double H70(DataModel model)
        {
            double d = model.PropellerDiameter == null ? 0 : model.PropellerDiameter / Length.Meter;
            double beta = Math.Atan(model.Hd70 / 1000 / (0.7 * Math.PI * d)) + Deltaa(model) * Math.PI / 180;
            return Math.Tan(beta) * 0.7 * Math.PI * d;
        }

        /// <summary>
        /// Fluctuating load relative to mean load from the effective wake variation:
        /// Z^0.7 Δw V / (10 Kt n D), V in m/s (knots × 0.51444), Kt = T / (ρ n² D⁴), n in rev/s;
        /// kept between 0.5 and 1 and rounded to 3 decimals.
        /// </summary>
        public static double Mtfactor(DataModel model)
        {
            double d = model.PropellerDiameter == null ? 0 : model.PropellerDiameter / Length.Meter;
            double n = model.PropellerSpeed == null ? 0 : model.PropellerSpeed / RotationalSpeed.rpm / 60;
            double t = model.MeanPropellerThrustAtMcr == null ? 0 : model.MeanPropellerThrustAtMcr / Force.Kilonewton;
            double kt = t / (1.025 * n * n * Math.Pow(d, 4));
            double mt = Math.Pow(model.NumberOfBlades, 0.7) * model.EffectiveWakeVariation * model.ShipSpeedAtMcr * 0.51444 / (10 * kt * n * d);
            return MathRound(Math.Min(1, Math.Max(0.5, mt)), 3);
        }

        public static double Tipfactor(int iceIndex)
        {
            return Table(TipfactorTable, iceIndex);
        }

        public static double IceMOpen(int iceIndex)
        {
            return Table(IceMOpenTable, iceIndex);
        }

        /// <summary>
        /// The ducted coefficient applies to every ducted propeller type alike.
        /// </summary>
        public static double IceMNozzle(int iceIndex, DataModel model)
        {
            return Table(IceMNozzleTable, iceIndex);
        }

        /// <summary>
        /// Puts the S-N curve (allowable amplitude) and the Weibull ice stress spectrum of each
        /// critical section into a log-log chart for the report.
        /// </summary>
        public static void SetIceChartResult(CalculationOutput output, bool toolBarVisible)
        {
            output.IceChartResultSec1 = IceChart(1, output.XaxesPointsSec1, output.YaxesAllowableIceStressAmplitudeSec1, output.YaxesActualIceStressAmplitudeSec1, toolBarVisible);
            output.IceChartResultSec2 = IceChart(2, output.XaxesPointsSec2, output.YaxesAllowableIceStressAmplitudeSec2, output.YaxesActualIceStressAmplitudeSec2, toolBarVisible);
            output.IceChartResultSec3 = IceChart(3, output.XaxesPointsSec3, output.YaxesAllowableIceStressAmplitudeSec3, output.YaxesActualIceStressAmplitudeSec3, toolBarVisible);
        }

        private static ChartDataItem IceChart(int section, IList<double> x, IList<double> allowable, IList<double> actual, bool toolBarVisible)
        {
            if (x == null || allowable == null || actual == null)
            {
                return null;
            }

            return new ChartDataItem
            {
                Title = "Section " + section + ": S-N curve and ice stress spectrum",
                XLegend = "Number of load cycles",
                YLegend = "Stress amplitude (MPa)",
                XLogBase = 10,
                YLogBase = 10,
                ToolBarVisible = toolBarVisible,
                Series = new List<Serie>
                {
                    Serie("Allowable ice stress amplitude", x.Take(allowable.Count), allowable),
                    Serie("Actual ice stress amplitude", x.Take(actual.Count), actual)
                }
            };
        }

        private static Serie Serie(string name, IEnumerable<double> x, IEnumerable<double> y)
        {
            return new Serie
            {
                SerieName = name,
                X = x.Select(v => (Quantity)new Fraction(v)).ToArray(),
                Y = y.Select(v => (Quantity)(v * ForcePerUnitArea.Megapascal)).ToArray()
            };
        }

        private static double Table(double[] table, int iceIndex)
        {
            return iceIndex >= 0 && iceIndex < table.Length ? table[iceIndex] : 0;
        }
    }
}
