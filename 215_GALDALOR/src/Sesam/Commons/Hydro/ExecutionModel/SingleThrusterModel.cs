/*
 * Models one thruster by a force centre and a force cap. It sizes the thrust from the wind force,
 * scaled by the centre's local position and capped at MaximumForce. It also gives the vertical
 * lever between the centre of lateral resistance and the thruster in input coordinates.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Describes a simple thruster.
    /// </summary>
    public class SingleThrusterModel : ThrusterModel
    {
        /// <summary>
        /// Gets or sets the origin of the thruster's coordinate system.
        /// </summary>
        public Point3D CenterOfForce { get; set; }

        /// <summary>
        /// Gets or sets the maximum force of the motor.
        /// </summary>
        public double MaximumForce { get; set; }

        /// <inheritdoc />
        public override double GetThrusterForce(Matrix3D inputToGlobalTransform, double windForce)
        {
            var globalOrigin = inputToGlobalTransform.Transform(new Point3D(0.0, 0.0, 0.0));
            var localOrigin = CenterOfForce.ReverseTransformNormal(globalOrigin, inputToGlobalTransform);
            // Example: a local Y of 3, a local Z of -6 and a wind force of 1000 give 2*3*1000/6 =
            // 1000, which is cut to 800 if MaximumForce is 800. Because Z enters as an absolute
            // value, only Y and the wind force set the sign.
            var magnitude = System.Math.Min(2.0 * localOrigin.Y * windForce / System.Math.Abs(localOrigin.Z), MaximumForce);
            return magnitude;
        }

        /// <inheritdoc />
        public override double GetVerticalLever(Matrix3D inputToGlobalTransform, Point3D centerOfLateralResistance)
        {
            var localCenterOfLateralResistanceTransform = inputToGlobalTransform.Inversed().Transform(centerOfLateralResistance);
            var localZHeight = localCenterOfLateralResistanceTransform.Z;
            var localYHeight = CenterOfForce.Z;
            // Example: a centre of lateral resistance at input z 2.5 and a CenterOfForce.Z of -4
            // give a lever of 6.5.
            return localZHeight - localYHeight;
        }
    }
}
