using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Solver
{
    /// <summary>
    /// Stand-in for the oil-film (hydrodynamic pressure) analysis of a bearing, a Reynolds equation
    /// solver that no part holds: Run reports no converged solution, so no oil film summary or
    /// pressure surface is written; the pressure grid (180 by 31) stays zero.
    /// </summary>
    public class OilFilmAnalysis
    {
        /// <summary>
        /// The ISO viscosity grades offered for a bearing's oil.
        /// </summary>
        public static readonly string[] ViscosityGrade = { "68", "100", "150", "220", "320", "460", "680" };

        public static double[,] Pressures { get; private set; } = new double[180, 31];

        public static double BearingLength { get; private set; }

        public OilFilmAnalysis(double innerDiameter, double length, double shaftSpeed, double load, double clearance,
            double shaftSlopeAft, double shaftSlopeFwd, double lengthAftSlope, double shaftBow, string viscosityGrade,
            double oilTemperatureInlet, double maxOilFilmTemperature, double oilHeadPressure, bool reIterate,
            int numberOfOilGrooves, double[] oilwayStart, double[] oilwayEnd, string shaftSlopeDefinition,
            string bearingSlopeDefinition, bool defineSlope, double bearingDeformRatio,
            Dictionary<double, double> shaftDisplacementFromBearings, Dictionary<double, double> shaftUndeformedPosition)
        {
            BearingLength = length;
            Pressures = new double[180, 31];
        }

        public bool Run()
        {
            return false;
        }

        public string TextResult()
        {
            return string.Empty;
        }
    }
}
