using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis.Helpers
{
    /// <summary>
    /// Floats a loading condition's hydro model at a waterline, heel and trim and keeps its cross-curve values.
    /// </summary>
    public class ResultProvider
    {
        public class HydrostaticResults
        {
            public Length GMTransverse { get; set; }

            /// <summary>
            /// The cross-curve lever: the horizontal distance from the origin of the model (the keel point) to the
            /// line of buoyancy, positive where the buoyancy rights the heel.
            /// </summary>
            public Length KNTransverse { get; set; }
        }

        public HydrostaticResults hResults { get; private set; }

        /// <summary>
        /// False where the loading condition has no hydro model or location, or the hull gives no results.
        /// </summary>
        public bool GetCrossCurvesResult(LoadingCondition loadingCondition, Length waterlineZ, double heelDegrees, double trimDegrees)
        {
            var results = loadingCondition?.GetHydroModel()?.CreateLoadCase(loadingCondition.Location.Value, waterlineZ,
                heelDegrees * Angle.Degree, trimDegrees * Angle.Degree, 0.1 * Fraction.Percent, false, loadingCondition)?.GetResults();
            if (results == null)
                return false;
            hResults = new HydrostaticResults { GMTransverse = results.TransverseMetacentricHeight, KNTransverse = GetKN(results) };
            return true;
        }

        /// <summary>
        /// The centre of buoyancy (model axes) turned by the heel: KN = zB sin(heel) - yB cos(heel).
        /// </summary>
        internal static Length GetKN(LoadCaseResults results)
        {
            var heel = results.Heel.ConvertTo(Angle.Radian);
            return results.CenterOfBuoyancy.Z * Math.Sin(heel) - results.CenterOfBuoyancy.Y * Math.Cos(heel);
        }
    }
}
