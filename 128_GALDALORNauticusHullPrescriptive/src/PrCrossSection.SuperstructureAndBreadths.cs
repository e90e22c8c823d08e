/*
 * Finds the superstructure tier levels of the cross section, decides which segments and plates
 * count as superstructure or as part of the shell, and measures breadths at given heights.
 * CalculateSuperstructure fills _superstructureTierLevel, _hasSuperstruture and
 * _isSuperstructureCalculated, and SuperstructureTier runs it on first use. The tier height
 * lookups only read the list and return -1 while it is still null. The two plate checks walk from
 * plate to plate through shared end points, passing the plate just left as prevPlate. The
 * deckhouse, hatch and superstructure breadths measure their own segments and fall back to
 * GetBreadthAt when that gives no positive breadth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Obrezo.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

/// <summary>
/// Provides access to prescriptive relevant information of a cross section.
/// This class is created to hide methods from rule engine that would otherwise be used in prescriptive script.
/// </summary>
public partial class PrCrossSection : MAnalysisObject, IPcStructurePart
{
    /// <summary>
    /// Calculates the superstructure information.
    /// </summary>
    public void CalculateSuperstructure()
    {
        // Reset first so that a recalculation with a non-positive Dll reports no superstructure.
        _hasSuperstruture = false;

        // Dll is scaled by 1000 to compare with node Z coordinates; when Dll is not positive the
        // tier list is left as it was.
        if (HullModelShip!.MainDimensions.Dll > 0)
        {
            // Only decks that are not inner decks separate tiers.
            bool isDeck(MSegment segment)
            {
                return PrUtils.IsDeck(segment.Level1Position, segment.Level2Position) &&
                       !PrUtils.IsInnerDeck(segment.Level1Position, segment.Level2Position);
            }

            bool IsStringer(MSegment segment)
            {
                return PrUtils.IsStringer(segment.Level1Position, segment.Level2Position);
            }

            // Stringers also separate tiers, but only for car carriers under either of the two
            // rule flags checked here.
            var isCarCarrier = (HullModelShip.ApplicableRules.IsGALRETO || HullModelShip.ApplicableRules.IsOBBEBEX_Offshore) &&
                               HullModelShip.ApplicableRules.IsCarCarrier;

            bool IsTierSegregation(MSegment segment)
            {
                return isDeck(segment) || (isCarCarrier && IsStringer(segment));
            }

            // Each panel contributes at most one level: the highest Z of its tier-separating
            // segments, and only if its lowest such segment lies above Dll*1000 plus tolerance.
            // Levels are rounded, duplicates merged and the result sorted ascending. Example with
            // Dll 20: panels topping at 22799.8 and 22800.4 both become 22800, another gives
            // 25600, so the list is [22800, 25600]. A panel with one deck at 19000 and another at
            // 23000 is dropped because its lowest deck is below 20000.
            _superstructureTierLevel = CrossSection.Panels
                .Select(panel => panel.Segments.Where(IsTierSegregation).ToList())
                .Where(segments => segments.Any() && segments.Min(segment => Math.Min(segment.StartNode.Z, segment.EndNode.Z)) > HullModelShip.MainDimensions.Dll * 1000 + MConst.TOLERANCE)
                .Select(segments => segments.Max(segment => Math.Max(segment.StartNode.Z, segment.EndNode.Z)))
                .Select(z => Math.Round(z))
                .GroupBy(group => group)
                .Select(group => @group.Key)
                .OrderBy(height => height)
                .ToList();

            // The flag is true only when at least one level survived the filter.
            _hasSuperstruture = _superstructureTierLevel.Any();
        }

        _isSuperstructureCalculated = true;
    }

    /// <summary>
    /// Returns 0 at or below Dll, otherwise 1 plus the number of levels strictly below z. With
    /// [22800, 25600]: z 21000 gives 1, z 24000 gives 2, z 26000 gives 3, and z 22800 gives 1
    /// because the comparison is strict. An override is returned before any calculation.
    /// </summary>
    public int SuperstructureTier(double z)
    {
        if (_isTierNumberOverridden)
        {
            return TierNumberOverridden;
        }

        // The calculation runs once; later calls reuse the stored levels until
        // CalculateSuperstructure is called again.
        if (!_isSuperstructureCalculated)
        {
            CalculateSuperstructure();
        }

        if (_hasSuperstruture && z > HullModelShip!.MainDimensions.Dll * 1000 + MConst.TOLERANCE)
        {
            int tierNo = 1;

            foreach (var tierLevel in _superstructureTierLevel)
            {
                if (z > tierLevel)
                {
                    tierNo++;
                }
            }

            return tierNo;
        }

        return 0;
    }

    /// <summary>
    /// tierLevelNo is 1-based into the ascending list: with [22800, 25600], 2 gives 25600, while 0
    /// or 3 gives -1. This does not trigger the calculation, so before it has run the result is -1.
    /// </summary>
    public double GetSuperstructureTierHeight(int tierLevelNo)
    {
        if (_superstructureTierLevel != null && tierLevelNo >= 1 && _superstructureTierLevel.Count >= tierLevelNo)
        {
            return _superstructureTierLevel[tierLevelNo - 1];
        }

        return -1.0;
    }

    /// <summary>
    /// Returns the lowest level strictly above aboveZ, because the list is ascending. With [22800,
    /// 25600], aboveZ 22800 gives 25600 and aboveZ 26000 gives -1.
    /// </summary>
    public double GetSuperstructureTierHeight(double aboveZ)
    {
        if (_superstructureTierLevel == null)
        {
            return -1.0;
        }

        double height = -1.0;
        var isFound = false;

        // isFound ends the loop at the first match.
        for (var i = 0; i < _superstructureTierLevel.Count && !isFound; i++)
        {
            if (_superstructureTierLevel[i] > aboveZ)
            {
                height = _superstructureTierLevel[i];
                isFound = true;
            }
        }

        return height;
    }

    /// <summary>
    /// Determines whether the cross-section has superstructure members.
    /// </summary>
    /// <remarks>Returns true also if there are inner deck members at "sheerstrake above top side" level.</remarks>
    public bool HasSuperstructureMembers => _hasSuperstructureMembers ??= GetHasSuperstructureMembers();

    /// <summary>
    /// Called once through the ??= in HasSuperstructureMembers, so the answer is cached for the
    /// life of the object.
    /// </summary>
    private bool GetHasSuperstructureMembers()
    {
        return CrossSection!.Panels
            .SelectMany(panel => panel.Segments)
            .Any(isSegmentSuperstructureMember);
    }

    /// <summary>
    /// Determine if a segment is a member of possible superstructure (deckhouse), or similar for topside structure.
    /// Topside structure is included if the top is 500 mm above upper deck.
    /// </summary>
    /// <returns>True if the point is considered to belong to superstructure or deckhouse.</returns>
    private bool isSegmentSuperstructureMember(MSegment? segment)
    {
        // Segments already classed as superstructure or deckhouse count without further checks.
        if (PrUtils.IsSuperstructureOrDeckhouse(segment!.Level1Position, segment.Level2Position))
        {
            return true;
        }

        // Side segments count only when their top rises above a reference level, the higher of the
        // deck corner Z and Dll*1000. Example: corner Z 20300 and Dll 20 give a reference of
        // 20300. A segment topping at 21000 is 700 above and counts. One topping at 20600 is 300
        // above and goes to the short-segment check below.
        if (PrUtils.IsSide(segment.Level1Position, segment.Level2Position)
            && NumberOfContinuousDecks > 0)
        {
            var billwarkPortX_mm = 0.0;
            var billwarkPortZ_mm = 0.0;
            GetDeckCorner(out billwarkPortX_mm, out billwarkPortZ_mm);
            var billwarkZ_mm = Math.Max(billwarkPortZ_mm, HullModelShip!.MainDimensions.Dll * 1000);
            var heightAboveBillwark = Math.Max(segment.StartNode.Z, segment.EndNode.Z) - billwarkZ_mm;

            if (heightAboveBillwark > MConst.TOLERANCE)
            {
                // A segment less than 500 above the reference is excluded when its lower node sits
                // on the deck corner and its upper node belongs to this segment only, a
                // free-standing upstand at the corner; otherwise it counts.
                if (heightAboveBillwark < 500)
                {
                    // The nodes are swapped only when the start is lower than the end by more than
                    // the tolerance, so nearly level segments keep their order.
                    var upperNode = segment.StartNode;
                    var lowerNode = segment.EndNode;
                    if (upperNode.Z + MConst.TOLERANCE < lowerNode.Z)
                    {
                        upperNode = segment.EndNode;
                        lowerNode = segment.StartNode;
                    }

                    // The corner's out value named X is compared with the node's Y, the transverse
                    // coordinate of section nodes.
                    if (Math.Abs(billwarkPortX_mm - lowerNode.Y) < MConst.TOLERANCE
                        && Math.Abs(billwarkPortZ_mm - lowerNode.Z) < MConst.TOLERANCE
                        && upperNode.Segments.Count == 1)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Determine whether a side shell plate should be considered as part of superstructure of deckhouse to side entry
    /// </summary>
    /// <param name="prPlate">A side shell plate</param>
    /// <param name="prevPlate">Remeber the previously visit plate to avoid self endless recursive</param>
    public bool IsSuperstructureSidePartOfSideShell(PrPlate prPlate, PrPlate? prevPlate = null)
    {
        // Only superstructure-level plates can qualify; this also ends recursion branches that
        // reach other plates.
        if (prPlate.Level1Position != MEnumLevel1.Superstructure)
        {
            return false;
        }

        List<PrPlate> allAdjacentPlates;
        // A superstructure side plate is linked only at its lower end, and only to superstructure
        // side, side or sheer strake plates that start or end at that point. Other superstructure
        // plates use general end-point adjacency.
        if (prPlate.IsSuperstructureSide)
        {
            var startPointPlate = prPlate.StartPoint.Z < prPlate.EndPoint.Z ? prPlate.StartPoint : prPlate.EndPoint;
            allAdjacentPlates = AllPrPlates.Select(plate => plate)
                .Where(plate => plate != prPlate && plate != prevPlate &&
                                (plate.IsSuperstructureSide || plate.IsSide || plate.IsSheerStrake) &&
                                ((Math.Abs(plate.StartPoint.Z - startPointPlate.Z) < MConst.TOLERANCE &&
                                  Math.Abs(plate.StartPoint.Y - startPointPlate.Y) < MConst.TOLERANCE) ||
                                 (Math.Abs(plate.EndPoint.Z - startPointPlate.Z) < MConst.TOLERANCE &&
                                  Math.Abs(plate.EndPoint.Y - startPointPlate.Y) < MConst.TOLERANCE)))
                .ToList();
        }
        else
        {
            allAdjacentPlates = GetAllAdjacentPlates(prPlate, prevPlate);
        }

        if (allAdjacentPlates == null || allAdjacentPlates.Count == 0)
        {
            return false;
        }

        // Touching a side or sheer strake plate directly is enough.
        if (allAdjacentPlates.Any(plate => plate.IsSide || plate.IsSheerStrake))
        {
            return true;
        }

        // Otherwise the search continues from each neighbour, passing this plate as prevPlate so
        // the neighbour does not step straight back to it.
        return allAdjacentPlates.Any(plate => IsSuperstructureSidePartOfSideShell(plate, prPlate));
    }


    /// <summary>
    /// Determine whether a NarrowStiffenedDeck plate should be considered as part of shell plate to side entry
    /// </summary>
    /// <param name="prPlate">A NarrowStiffenedDeck plate</param>
    /// <param name="prevPlate">Remeber the previously visit plate to avoid self endless recursive</param>
    public bool IsSuperstructureExposedDeckPartOfShell(PrPlate prPlate, PrPlate? prevPlate = null)
    {
        // Only NarrowStiffenedDeck plates can qualify.
        if (prPlate.Level1Position != MEnumLevel1.NarrowStiffenedDeck)
        {
            return false;
        }

        List<PrPlate> allAdjacentPlates;
        // A superstructure top plate is linked only at its outboard end, the end point with the
        // larger Y, to superstructure top or side plates meeting there.
        if (prPlate.IsSuperstructureTop)
        {
            var startPointPlate = prPlate.StartPoint.Y > prPlate.EndPoint.Y ? prPlate.StartPoint : prPlate.EndPoint;
            allAdjacentPlates = AllPrPlates.Select(plate => plate)
                .Where(plate => plate != prPlate && plate != prevPlate &&
                                (plate.IsSuperstructureTop || plate.IsSuperstructureSide) &&
                                ((Math.Abs(plate.StartPoint.Z - startPointPlate.Z) < MConst.TOLERANCE &&
                                  Math.Abs(plate.StartPoint.Y - startPointPlate.Y) < MConst.TOLERANCE) ||
                                 (Math.Abs(plate.EndPoint.Z - startPointPlate.Z) < MConst.TOLERANCE &&
                                  Math.Abs(plate.EndPoint.Y - startPointPlate.Y) < MConst.TOLERANCE)))
                .ToList();
        }
        else
        {
            allAdjacentPlates = GetAllAdjacentPlates(prPlate, prevPlate);
        }

        if (allAdjacentPlates == null || allAdjacentPlates.Count == 0)
        {
            return false;
        }

        // The deck counts as shell when any neighbour leads to the side shell through the
        // side-plate check; otherwise the search continues along neighbouring deck plates.
        if (allAdjacentPlates.Any(plate => IsSuperstructureSidePartOfSideShell(plate, prPlate)))
        {
            return true;
        }

        return allAdjacentPlates.Any(plate => IsSuperstructureExposedDeckPartOfShell(plate, prPlate));
    }

    /// <summary>
    /// Compares every EPP start and end point of each other plate with every EPP start and end
    /// point of prPlate in Y and Z within tolerance. A plate is added once per matching pair, so it
    /// can appear several times, which does not change the Any checks made on the result.
    /// </summary>
    private List<PrPlate> GetAllAdjacentPlates(PrPlate prPlate, PrPlate? prevPlate = null)
    {
        var allAdjacentPlates = new List<PrPlate>();
        foreach (var plate in AllPrPlates)
        {
            if (plate != prPlate && plate != prevPlate)
            {
                foreach (var mPoint in plate.EPPs)
                {
                    foreach (var mPoint1 in prPlate.EPPs)
                    {
                        if ((Math.Abs(mPoint.StartPoint.Z - mPoint1.StartPoint.Z) < MConst.TOLERANCE &&
                             Math.Abs(mPoint.StartPoint.Y - mPoint1.StartPoint.Y) < MConst.TOLERANCE) ||
                            (Math.Abs(mPoint.StartPoint.Z - mPoint1.EndPoint.Z) < MConst.TOLERANCE &&
                             Math.Abs(mPoint.StartPoint.Y - mPoint1.EndPoint.Y) < MConst.TOLERANCE) ||
                            (Math.Abs(mPoint.EndPoint.Z - mPoint1.StartPoint.Z) < MConst.TOLERANCE &&
                             Math.Abs(mPoint.EndPoint.Y - mPoint1.StartPoint.Y) < MConst.TOLERANCE) ||
                            (Math.Abs(mPoint.EndPoint.Z - mPoint1.EndPoint.Z) < MConst.TOLERANCE &&
                             Math.Abs(mPoint.EndPoint.Y - mPoint1.EndPoint.Y) < MConst.TOLERANCE))
                        {
                            allAdjacentPlates.Add(plate);
                        }
                    }
                }
            }
        }

        return allAdjacentPlates;
    }


    /// <summary>
    /// Panel results are always cleared, and the shared results container only when this is not an
    /// iteration pass.
    /// </summary>
    public void ClearResults()
    {
        foreach (var prePanel in _prPanles)
        {
            prePanel.ClearResults();
        }

        if (!IsIteration)
        {
            ResultsContainer.ClearResults();
        }
    }

    /// <summary>
    /// The property returns the field itself, so callers see results added later and can change the
    /// list.
    /// </summary>
    public List<object> HullGirderReqResults => _hullGirderReqResults;

    public void AddHullGirderReqResults(object result)
    {
        _hullGirderReqResults.Add(result);
    }

    /// <summary>
    /// Return breadth of tank corresponding to supported internal y coordinate.
    /// </summary>
    /// <param name="y"> A internal coordinate to calculate the breadth.</param>
    public double GetBreadthOfTankAtInnerBottom(double y)
    {
        // The y coordinate is in the same scale as node coordinates, which the utilities' metre
        // values are multiplied by 1000 to match.
        if (_crossSection == null)
        {
            return 0.0;
        }

        // Points outboard of half the inner bottom breadth have no tank: a breadth of 30 gives
        // 30000, so y 16000 returns 0.
        var innerBottomBreadth = CrossSectionUtils.GetCrossSectionInnerBottomBreadth(_crossSection) * 1000;
        if (y > innerBottomBreadth / 2.0)
        {
            return 0.0;
        }

        // The probe point is 10 above the inner bottom at y so that it lies inside the cell above
        // it rather than on its boundary.
        var point = new MPoint(y, CrossSectionUtils.GetCrossSectionInnerBottomHeight(_crossSection, y / 1000.0) * 1000 + 10);

        MCompartment tank = null;
        // The first compartment with a cell containing the point is taken, and both loops stop
        // there.
        foreach (var compartment in _crossSection.Compartments)
        {
            foreach (var cell in compartment.Cells)
            {
                if (cell.PointInside(point))
                {
                    tank = compartment;
                    break;
                }
            }

            if (tank != null)
            {
                break;
            }
        }

        if (tank == null)
        {
            return 0.0;
        }
        else
        {
            // top collects the smallest and bottom the largest Y among the tank's inner bottom
            // segment nodes, so their difference is the tank's transverse extent on the inner
            // bottom. Example: nodes from 3000 to 9000 give 6000, doubled to 12000 for a symmetric
            // compartment.
            var top = 9.999E+100;
            var bottom = -9.999E+100;
            foreach (var cell in tank.Cells)
            {
                foreach (var segment in cell.Segments)
                {
                    if (PrUtils.IsInnerBottom(segment.Level1Position, segment.Level2Position))
                    {
                        top = Math.Min(top, segment.StartNode.Y);
                        top = Math.Min(top, segment.EndNode.Y);
                        bottom = Math.Max(bottom, segment.StartNode.Y);
                        bottom = Math.Max(bottom, segment.EndNode.Y);
                    }
                }
            }

            var breadth = bottom - top;
            if (tank.SymmetricCompartment)
            {
                breadth *= 2;
            }
            return breadth;
        }
    }

    /// <summary>
    /// Returns tunnel breadth at level z
    /// </summary>
    public double GetTunnelBreadth(double z)
    {
        if (!_tunnelBreadthCalculated)
        {
            _tunnelBreadth = CrossSectionUtils.GetTunnelBreadth(_crossSection, z);
            _tunnelBreadthCalculated = true;
        }

        return _tunnelBreadth;
    }

    /// <summary>
    /// Returns the deadrise angle of cell wall or segment.
    /// </summary>
    public double GetDeadriseAngleSeg(MSegment segment, double T, double z)
    {
        if (!_deadriseAngleCalculated)
        {
            _deadriseAngle = CrossSectionUtils.GetDeadriseAngleSeg(_crossSection, segment, T, z);
            _deadriseAngleCalculated = false;
        }

        return _deadriseAngle;
    }

    /// <summary>
    /// Returns the vertical extent of cell wall or segment.
    /// </summary>
    public double GetVerticalExtente(MSegment segment, double z, double spacing)
    {
        if (!_verticalExtenteCalculated)
        {
            _verticalExtente = CrossSectionUtils.GetVerticalExtente(_crossSection, segment, z, spacing);
            _verticalExtenteCalculated = false;
        }

        return _verticalExtente;
    }

    /// <summary>
    /// Return breadth of section at exact height.
    /// </summary>
    public double GetBreadthAt(double Tw)
    {
        // An overridden breadth is returned before the cross section is checked.
        if (IsBreadthOverridden)
        {
            return BreadthOverridden;
        }

        if (_crossSection == null)
        {
            return 0.0;
        }

        // Shell, bulkhead, platform, trunk deck, superstructure and deckhouse segments are
        // gathered into one list, and GetBreadth measures the section across them at Tw.
        List<MSegment> wallSegments = new List<MSegment>();
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.ShellPlating, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.TRANSVBHD, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.LONGBHD, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.PLATFORM, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.TRUNKDECK, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.Superstructure, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.Deckhouse, MEnumLevel2.Undefined, wallSegments);
        return GetBreadth(Tw, wallSegments);
    }

    public double GetBreadthAtWithGunwhaleModification(double Tw)
    {
        if (IsBreadthOverridden)
        {
            return BreadthOverridden;
        }

        if (_crossSection == null)
        {
            return 0.0;
        }

        // The plain breadth is the lower bound; the gunwale breadth below can only raise it.
        var breadth = GetBreadthAt(Tw);

        List<MSegment> wallSegments = new List<MSegment>();
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.ShellPlating, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.TRANSVBHD, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.LONGBHD, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.PLATFORM, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.TRUNKDECK, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.Superstructure, MEnumLevel2.Undefined, wallSegments);
        CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.Deckhouse, MEnumLevel2.Undefined, wallSegments);

        // Keeps only the wall segments that GetCrossSectionSegmentIntersectionZ reports as
        // crossing height Tw.
        List<MSegment> segment_intersect_i9_sect = new List<MSegment>();
        foreach (MSegment mSegment in wallSegments)
        {
            if (CrossSectionUtils.GetCrossSectionSegmentIntersectionZ(mSegment, Tw) != null)
            {
                segment_intersect_i9_sect.Add(mSegment);
            }
        }

        var gunwaleBreadthXPlus = 0.0;
        if (segment_intersect_i9_sect.Any())
        {
            var xMax = double.NegativeInfinity;
            var xMin = double.PositiveInfinity;
            var isGunwhale = false;
            foreach (var segment in segment_intersect_i9_sect)
            {
                // Only segments with a radius beyond tolerance take part. Their full end-point Y
                // extent is used, not the point where they cross Tw.
                if (Math.Abs(CrossSectionUtils.GetCrossSectionSegmentRadius(segment)) > MConst.TOLERANCE)
                {
                    xMax = Math.Max(xMax, segment.StartNode.Y);
                    xMax = Math.Max(xMax, segment.EndNode.Y);
                    xMin = Math.Min(xMin, segment.StartNode.Y);
                    xMin = Math.Min(xMin, segment.EndNode.Y);
                    isGunwhale = true;
                }
            }

            if (isGunwhale)
            {
                // The result is divided by 1000 to match the plain breadth's scale. Example:
                // symmetric with xMax 16000 gives 32. Asymmetric with xMin -16000 and xMax 15500
                // gives 31.5.
                gunwaleBreadthXPlus = (_crossSection.IsSymmetric ? 2 * xMax : xMax - xMin) / 1000;
            }
        }

        return Math.Max(breadth, gunwaleBreadthXPlus);
    }

    /// <summary>
    /// Return the breadth at deck level of deck house.
    /// </summary>
    /// <param name="z">The horizontal height where the breadth is checked.</param>
    /// <returns>The breadth of the deck house at z.</returns>
    public double GetDeckhouseBreadthAt(double z)
    {
        // The override wins; with no deckhouse segments giving a positive breadth at z, the
        // overall section breadth is used instead.
        if (_isDeckHouseBreadthOverridden)
        {
            return _deckHouseBreadthOverridden;
        }
        else
        {
            if (_crossSection == null)
            {
                return 0.0;
            }

            List<MSegment> wallSegments = new List<MSegment>();
            CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.Deckhouse, MEnumLevel2.Undefined, wallSegments);
            var deckhouseBreadth = GetBreadth(z, wallSegments);
            if (deckhouseBreadth <= 0)
            {
                return GetBreadthAt(z);
            }
            else
            {
                return deckhouseBreadth;
            }
        }
    }

    /// <summary>
    /// Return the breadth at deck level of hatch coaming.
    /// </summary>
    /// <param name="z">The horizontal height where the breadth is checked.</param>
    /// <returns>The breadth of the hatch coaming at z.</returns>
    public double GetHatchCoamingBreadthAt(double z)
    {
        // The override wins; when hatch segments give no positive breadth at z, the overall
        // section breadth is used instead.
        if (_isHatchCoamingBreadthOverridden)
        {
            return _hatchCoamingBreadthOverridden;
        }
        else
        {
            if (_crossSection == null)
            {
                return 0.0;
            }

            List<MSegment> segments = new List<MSegment>();
            CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.Hatch, MEnumLevel2.Undefined, segments);
            var hatchBreadth = GetBreadth(z, segments);
            if (hatchBreadth <= 0)
            {
                return GetBreadthAt(z);
            }
            else
            {
                return hatchBreadth;
            }
        }
    }

    /// <summary>
    /// Return the breadth at deck level of superstructure.
    /// </summary>
    /// <param name="z">The horizontal height where the breadth is checked.</param>
    /// <returns>The breadth of the superstructure at z.</returns>
    public double GetSuperstructureBreadthAt(double z)
    {
        // This reads the same override fields as GetDeckhouseBreadthAt; otherwise only
        // superstructure segments are measured, falling back to the overall breadth when they give
        // no positive breadth at z.
        if (_isDeckHouseBreadthOverridden)
        {
            return _deckHouseBreadthOverridden;
        }
        else
        {
            if (_crossSection == null)
            {
                return 0.0;
            }

            List<MSegment> wallSegments = new List<MSegment>();
            CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.Superstructure, MEnumLevel2.Undefined, wallSegments);
            var deckhouseBreadth = GetBreadth(z, wallSegments);
            if (deckhouseBreadth <= 0)
            {
                return GetBreadthAt(z);
            }
            else
            {
                return deckhouseBreadth;
            }
        }
    }
}
