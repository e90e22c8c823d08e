/*
 * Arc given by a start, an end and an intermediate point, all stored as 3D points.
 */
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class CircumArc2D : Curve3DBase
{
    public Point3D Start { get; set; }       // Point3D 1..1 
    public Point3D End { get; set; }         // Point3D 1..1 
    public Point3D Intermediate { get; set; } // Point3D 1..1
}
