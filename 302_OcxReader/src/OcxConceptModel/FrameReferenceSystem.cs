/*
 * A group of reference planes sharing one origin point; any group can be flagged as the main
 * system, which defaults to false. XRefPlanes adds an optional distance in metres and a reversal
 * flag.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class RefPlanes
{
    public List<RefPlane> RefPlane { get; set; }       // 1..loads
    public Point3D Origin { get; set; }        // 1..1
    public bool IsMainSystem { get; set; } = false;   // 0..1
}

public class XRefPlanes : RefPlanes
{
    public double DistanceToApInM { get; set; }    // 0..1
    public bool IsReversed { get; set; } = false;    // 0..1
}
