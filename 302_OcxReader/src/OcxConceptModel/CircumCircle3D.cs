/*
 * Circle curve described only by a list of positions, with at least one expected.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class CircumCircle3D : Curve3DBase
{
    public List<Point3D> Positions { get; set; }          // Point3D 1..loads
}
