using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Solver
{
    /// <summary>
    /// Input of one aft stern tube bearing span for the lubrication criteria: speed (rpm),
    /// clearance (mm), span (mm), viscosity, shaft diameter (mm), viscosity parameter, oil type,
    /// load (N) with its limits, and the bearing alignment.
    /// </summary>
    public class LubricationAnalysisData
    {
        public double N { get; set; }
        public double C { get; set; }
        public double L { get; set; }
        public double V { get; set; }
        public double D { get; set; }
        public double Cvisc { get; set; }
        public string OilType { get; set; }
        public double W { get; set; }
        public double Wmax { get; set; }
        public double Wmin { get; set; }
        public double A { get; set; }
    }

    /// <summary>
    /// Stand-in for the lubrication criteria analysis of the aft stern tube bearing (the required
    /// minimum shaft speed), whose rule formulas no part holds: it keeps the spans it is given and
    /// reports that the criteria were not evaluated, with a required minimum speed of 0.
    /// </summary>
    public class LubricationAnalysis
    {
        /// <summary>
        /// Mineral oil, and environmentally acceptable lubricants (viscosity parameter 0.75).
        /// </summary>
        public static readonly string[] OilType = { "Mineral oil", "Environmentally acceptable lubricant" };

        private readonly List<LubricationAnalysisData> _data = new List<LubricationAnalysisData>();

        public double MaxN0 { get; private set; }

        public void AddData(LubricationAnalysisData data)
        {
            _data.Add(data);
        }

        public void Run()
        {
            MaxN0 = 0;
        }

        public string GetTextResult(bool minNLocatedMiddlePosition, double middleBearingPosition)
        {
            return "Lubrication criteria of the aft stern tube bearing were not evaluated for " + _data.Count
                   + " span(s): the analysis is not available in this installation.\r\n";
        }
    }
}
