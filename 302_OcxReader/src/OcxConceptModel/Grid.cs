/*
 * Grid model in which VesselGrid holds a list of XGrid plus plain Y and Z Grid lists, and each
 * grid carries spacing groups. XGrid adds reversal and main-system flags and a distance in metres.
 */
using System.Collections.Generic;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class Grid : DescriptionBase
{
    public List<GridSpacingSystem> SpacingGroup { get; set; }   // 0..loads
}

public class VesselGrid
{
    public List<XGrid> XGrid { get; set; }   // 1..1
    public List<Grid> YGrid { get; set; }   // 0..1
    public List<Grid> ZGrid { get; set; }   // 0..1
}

public class XGrid : DescriptionBase
{
    public bool IsReversed { get; set; }   // O..1
    public bool IsMainSystem { get; set; }   // O..1
    public double DistanceToAPInM { get; set; }   // 0..1
    public List<GridSpacingSystem> XSpacingGroup { get; set; }   // 0..loads
}

/// <summary>
/// Each spacing group stores a first grid number, a count, an optional position and a spacing, both
/// in metres. None of these values is checked here.
/// </summary>
public class GridSpacingSystem : DescriptionBase
{
    public int FirstGridNumber { get; set; }     // 1..1
    public int Count { get; set; }     // 1..1
    public double GridPositionInM { get; set; }     // 0..1
    public double SpacingInM { get; set; }     // 1..1
} // J: GridSpacing
