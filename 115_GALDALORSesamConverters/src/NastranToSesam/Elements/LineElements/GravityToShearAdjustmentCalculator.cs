/*
 * Implements IOrigoAdjustmentCalculator by returning the Gbeamg section's center-of-gravity to
 * shear-center vector for the given beam axis and orientation.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements
{
    class GravityToShearAdjustmentCalculator : IOrigoAdjustmentCalculator
    {
        public virtual Vector3D GetOrigoAdjustment(Vector3D beamVector, Vector3D beamOrientation, Gbeamg gbeamg)
        {
            return gbeamg.GetCenterOfGravityToShearCenterVector(beamVector, beamOrientation);
        }
    }
}
