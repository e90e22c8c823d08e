/*
 * Web directions, flange directions and positions, each kept as a list that the notes mark as
 * holding at least one entry.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class Inclination
{
    public List<Vector3D> WebDirection { get; set; }         // Vector3D 1..loads
    public List<Vector3D> FlangeDirection { get; set; }      // Vector3D 1..loads
    public List<Point3D> Position { get; set; }            // Point3D  1..loads
}
