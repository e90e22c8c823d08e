/*
 * Sweep given as a direction vector and a length in metres.
 */
using OBBEBEX.One.Geometry;

namespace OcxReader.OcxConceptModel;

public class Sweep
{
    public Vector3D Vector3D { get; set; }       // Vector3D 1..1
    public double LengthInM { get; set; }       // double 1..1
}
