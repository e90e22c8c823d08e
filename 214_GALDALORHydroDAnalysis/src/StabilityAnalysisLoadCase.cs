/*
 * Ties a loading condition and a damage case to an execution-model load case, exposing its Id and
 * names. It maps the FreeTrim flag onto the TrimMode string and derives an optional horizontal
 * rotation axis from an azimuth angle. Static helpers build load-case names from the condition,
 * the damage case and the azimuth.
 */
using System.Linq;

using OBBEBEX.One.Geometry;

using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

using QuantityTypes;

using PM = GALDALOR.HydroD.Core.HydroDocumentAccess.PartManagement;
using LoadCase = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.LoadCase;

namespace GALDALOR.HydroD.Analysis
{
    public partial class StabilityAnalysisLoadCase
    {
        #region Private fields

        private LoadingCondition loadingCondition;
        private DamageCase damageCase;

        private Angle? heel = null;

        private bool userSpecifyAngle = false;

        #endregion Private fields

        #region Public properties

        public LoadingCondition LoadingCondition { get { return loadingCondition; } set { loadingCondition = value; } }
        public DamageCase DamageCase { get { return damageCase; } set { damageCase = value; } }

        /// <summary>
        /// Define a direction where the arm moment shall be calculated in the azimuth degree of freedom.
        /// </summary>
        public Angle? RotationAxisAzimuthAngle { get; set; }

        /// <summary>
        /// Reads true when TrimMode is null, blank or the free mode, and false for any other
        /// string; setting false writes the fixed mode.
        /// </summary>
        public bool FreeTrim { get { return string.IsNullOrWhiteSpace(TrimMode) || TrimMode == PM.LoadCase.TrimModeFree; } set { TrimMode = value == true ? PM.LoadCase.TrimModeFree : PM.LoadCase.TrimModeFixed; } }

        /// <summary>
        /// Creates the rotation axis from the azimuth angle, if it is specified
        /// </summary>
        public Vector3D? RotationAxis
        {
            get
            {
                if (RotationAxisAzimuthAngle != null)
                {
                    // Gives a unit vector in the horizontal plane, so an azimuth of 90 degrees
                    // yields about (0, 1, 0).
                    return new Vector3D(1.0 * RotationAxisAzimuthAngle.Value.Cos(), 1.0 * RotationAxisAzimuthAngle.Value.Sin(), 0.0);
                }

                return null;
            }
        }

        public string Id { get { return LoadCase.Id; } }

        public string Name { get { return LoadCase.Name; } }
        public string InformationalName { get { return LoadCase.InformationalName; } }

        #endregion Public properties

        #region Public methods

        public LoadCase GetLoadCase() { return LoadCase; }

        /// <summary>
        /// Falls back to LoadCase itself when Intact does not apply to the load case's vessel
        /// instance.
        /// </summary>
        public LoadCase GetIntactLoadCase() { return Intact.IsApplicableTo(LoadCase.VesselInstance) ? Intact : LoadCase; }

        private static string GetNamePostFix(Angle? azimuth)
        {
            if (azimuth == null)
            {
                // A missing azimuth adds nothing, so the name is just "condition-damage".
                return "";
            }
            double azimuthDeg = azimuth.Value.ConvertTo(Angle.Degree);
            string sign = "";
            // The sign is split from the magnitude, so -30 degrees gives "Azim -30".
            if (azimuthDeg < 0.0)
            {
                sign = "-";
                azimuthDeg = -azimuthDeg;
            }
            return "Azim " + sign + azimuthDeg;
        }

        public static string GetLoadCaseName(string loadingCondtionName, string damageCaseName, Angle? azimuth)
        {
            // No separator comes before the postfix, so ("LC1", "DC2", -30 degrees) gives
            // "LC1-DC2Azim -30".
            return string.Format("{0}-{1}{2}", loadingCondtionName, damageCaseName, GetNamePostFix(azimuth));
        }

        #endregion Public methods
    }
}
