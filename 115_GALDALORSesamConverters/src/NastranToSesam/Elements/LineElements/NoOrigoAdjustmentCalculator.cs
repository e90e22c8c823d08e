/*
 * Implements IOrigoAdjustmentCalculator by ignoring its inputs and returning a default-constructed
 * Vector3D for every beam and section.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements
{
    class NoOrigoAdjustmentCalculator : IOrigoAdjustmentCalculator
    {
        public virtual Vector3D GetOrigoAdjustment(Vector3D beamVector, Vector3D beamOrientation, Gbeamg gbeamg)
        {
            return new Vector3D();
        }
    }
}
