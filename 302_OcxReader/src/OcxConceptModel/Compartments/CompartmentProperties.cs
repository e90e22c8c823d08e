/*
 * Compartment physical data whose units follow the property names: metres for positions and
 * heights, MPa for relief pressure, Quantity for volume.
 */
using OBBEBEX.One.Geometry;

namespace OcxReader.OcxConceptModel.Compartments
{
    public class CompartmentProperties
    {
        public Point3D CenterOfGravityInMeters { get; set; }
        public Quantity Volume { get; set; }
        public double AirPipeTopInMeters { get; set; }
        public double FillingHeightInM { get; set; }
        public double ReliefValvePressureInMPa { get; set; }
    }
}
