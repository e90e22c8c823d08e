/*
 * Circle curve described by a diameter, a centre point and a normal vector; Diameter starts at 0.0
 * until assigned.
 */
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class Circle3D : Curve3DBase
{
    public double Diameter { get; set; } = 0.0;                  // double 1..1
    public Point3D Center { get; set; }                          // Point3D 1..1
    public Vector3D Normal { get; set; }                         // Vector3D 1..1
}
