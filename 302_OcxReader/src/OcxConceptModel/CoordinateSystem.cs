/*
 * Coordinate system entity with a required transformation, optional frame tables and an optional
 * vessel grid; IsGlobal defaults to false. FrameTables groups reference planes per axis, and the X
 * planes use the XRefPlanes subtype with its extra distance and reversal flag.
 */
using System.Collections.Generic;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class CoordinateSystem : EntityBase
{
    public Transformation Transformation { get; set; }           // 1..1
    public bool IsGlobal { get; set; } = false;                  // 0..1
    public FrameTables FrameTables { get; set; }                 // O..1
    public VesselGrid VesselGrid { get; set; }                     // O..1
}

public class FrameTables
{
    public List<XRefPlanes> XRefPlanes { get; set; }             // 1..1
    public List<RefPlanes> YRefPlanes { get; set; }              // 0..1
    public List<RefPlanes> ZRefPlanes { get; set; }              // 0..1
}
