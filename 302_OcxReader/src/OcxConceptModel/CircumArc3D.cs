/*
 * Arc in space given by start, end and intermediate points; the three points together determine
 * its circle.
 */
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class CircumArc3D : Curve3DBase
{
    public Point3D Start { get; set; }       // Point3D 1..1 
    public Point3D End { get; set; }         // Point3D 1..1 
    public Point3D Intermediate { get; set; } // Point3D 1..1
}
