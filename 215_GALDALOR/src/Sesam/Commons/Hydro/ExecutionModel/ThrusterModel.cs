using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Specifies a model of thrusters that can be used to calculate a thruster force.
    /// </summary>
    public abstract class ThrusterModel : IThrusterModel
    {
        /// <summary>
        /// Gets the thruster force based on the heeling moment strength difference, as described in G.105.
        /// </summary>
        /// <param name="inputToGlobalTransform">
        /// Transformation matrix that transforms from the input coordinate system to the global coordinate system.
        /// </param>
        /// <param name="windForce">The wind force.</param>
        /// <returns>
        /// Magnitude of thruster force.
        /// </returns>
        public abstract double GetThrusterForce(Matrix3D inputToGlobalTransform, double windForce);

        /// <summary>
        /// Gets the vertical lever, i.e. the vertical distance between the thrust force point of origin and the Lateral
        /// center of lateral resistance.
        /// </summary>
        /// <param name="inputToGlobalTransform">
        /// Transformation matrix that transforms from the input coordinate system to the global coordinate system.
        /// </param>
        /// <param name="centerOfLateralResistance">
        /// The mass-specific point through which the vertical lever of the thruster is calculated.
        /// </param>
        /// <returns>
        /// Vertical lever, i.e. hight difference, between the thruster and the center of mass.
        /// </returns>
        public abstract double GetVerticalLever(Matrix3D inputToGlobalTransform, Point3D centerOfLateralResistance);
    }
}
