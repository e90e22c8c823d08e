/*
 * Ellipse curve fixed by an origin, major and minor diameters, and three vectors: the normal and
 * the two axis directions. Both diameters start at 0.0 until assigned.
 */
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class Ellipse3D : Curve3DBase
{
    public Point3D Origin { get; set; }                          // Point3D 1..1
    public double MajorDiameter { get; set; } = 0.0;             // double 1..1
    public double MinorDiameter { get; set; } = 0.0;             // double 1..1
    public Vector3D Normal { get; set; }                         // Vector3D 1..1
    public Vector3D MajorAxis { get; set; }                      // Vector3D 1..1
    public Vector3D MinorAxis { get; set; }                      // Vector3D 1..1
}
