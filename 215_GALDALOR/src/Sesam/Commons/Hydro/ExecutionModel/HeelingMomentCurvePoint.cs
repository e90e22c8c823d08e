using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A single point on the resulting heeling moment curve.
    /// </summary>
    public class HeelingMomentCurvePoint
    {
        /// <summary>
        /// Gets or sets the angle of inclination (heel) for this point.
        /// </summary>
        public Angle Heel { get; set; }

        /// <summary>
        /// Gets or sets the heeling moment for this point.
        /// </summary>
        public Torque Moment { get; set; }
    }
}
