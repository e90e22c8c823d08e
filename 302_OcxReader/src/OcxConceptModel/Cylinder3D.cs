/*
 * Cylinder surface given by an origin point, an axis vector, a radius and a height; radius and
 * height start at 0.0 until set.
 */
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class Cylinder3D : SurfaceBase
{
    public Point3D Origin { get; set; }                          // Point3D 1..1
    public Vector3D Axis { get; set; }                       // Vector3D 1..1
    public double Radius { get; set; } = 0.0;                    // double 1..1
    public double Height { get; set; } = 0.0;                    // double 1..1
}
