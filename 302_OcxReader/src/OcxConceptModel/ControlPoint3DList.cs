/*
 * Weighted control points, each pairing a position with a weight that defaults to 0.0. ControlPt2D
 * and ControlPt3D have identical members, and both store a 3D point; the list type holds only
 * ControlPt3D.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OcxReader.OcxConceptModel;

public class ControlPoint3DList
{
    public List<ControlPt3D> ControlPoints3D { get; set; }              // ControlPt3D 1..loads
}

public class ControlPt2D
{
    public double Weight { get; set; } = 0.0;                    // double
    public Point3D Point { get; set; }                           // Point3D 1..1
}

public class ControlPt3D
{
    public double Weight { get; set; } = 0.0;                    // double
    public Point3D Point { get; set; }                           // Point3D 1..1
}
