/*
 * Carries mutable state describing a stretch from a start node to an end node: the nodes and their
 * plates, curve distances, restriction and damage flags, an optional special segment, and
 * stiffener, segment and plate indexes and counts. There is no logic or validation here; outside
 * code sets and reads every property.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.CSRH;

public class FromToCorners
{

    public MNode StartNode { get; set; }
    public CSRHNodeType StartNodeType { get; set; }
    public MPlate StartNodePlate { get; set; }
    public double CurveDistanceStartNode { get; set; }
    public double StartRestriction { get; set; }
    public double EndRestriction { get; set; }
    public bool IsRestrictionDamage { get; set; }
    public bool IsStartOfRestrictionDamage { get; set; }
    public bool IsEndOfRestrictionDamage { get; set; }
    
    public MNode EndNode { get; set; }
    public CSRHNodeType EndNodeType { get; set; }
    public MPlate EndNodePlate { get; set; }
    public double CurveDistanceEndNode { get; set; }
    public bool IsStartNodeInVicinity { get; set; }
    public bool IsEndNodeInVicinity { get; set; }
    public bool IsSpecialSegmentBetween { get; set; }
    public double SpecialSegmentStartCurveDistance { get; set; }
    public double SpecialSegmentEndCurveDistance { get; set; }
    public bool IsStiffenersBetween { get; set; }
    /// <summary>
    /// Integer indexes and counts start at 0, so an unassigned index cannot be told apart from one
    /// pointing at the first element; set them explicitly.
    /// </summary>
    public int IndexFirstStiffener { get; set; }
    public int NStiffeners { get; set; }
    public int IndexFirstStiffenerRestriction { get; set; }
    public int NStiffenersRestriction { get; set; }
    public int IndexSegmentStartNode { get; set; }
    public int IndexSegmentEndNode { get; set; }
    public int IndexPlateStartNode { get; set; }
    public int IndexPlateEndNode { get; set; }
    public int NPlates { get; set; }

    public MEnumLevel1 SpecialSegmentType { get; set; }
    /// <summary>
    /// Both stiffener lists start as null and no constructor creates them, so a caller must assign
    /// a list before adding to it.
    /// </summary>
    public List<MStiffener> StiffenersOnStartHardCorner { get; set; }
    public List<MStiffener> StiffenersOnEndHardCorner { get; set; }
}
