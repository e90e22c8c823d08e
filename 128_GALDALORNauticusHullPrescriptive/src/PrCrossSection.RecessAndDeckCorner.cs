/*
 * Finds recess decks, deck corners, deck heights and the inner-side flag for a prescriptive cross
 * section. Most results come from querying cross-section segments through CrossSectionUtils, with
 * ship main dimensions multiplied by 1000 to match node coordinates. InitializeRecessData calls
 * HasRecessUpperDeck and then HasRecessLowerDeck. For each deck found, it flags the plates' EPPs,
 * the longitudinal stiffeners, the transverse stiffeners and their spans, first on the deck panel
 * and then, through GetMirrorPanel, on the panel at negated Y. Deck corner, highest deck corner,
 * freeboard height, forecastle height and inner side are computed once and then served from
 * private fields guarded by calculated flags. SetDeckCorner fills both corner caches directly, so
 * later getters return its values.
 */
namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

/// <summary>
/// This class represents a cross section as used by the prescriptive calcs.
/// </summary>
public partial class PrCrossSection : MAnalysisObject, IPcStructurePart
{
    /// <summary>
    /// Looks for a lower recess deck beneath the upper recess deck and returns its extent as
    /// minNode and maxNode, where maxNode is the end with the larger Y. If HasRecessUpperDeck
    /// fails, it returns false at once with both nodes null, and panel keeps whatever that call
    /// set.
    /// </summary>
    public bool HasRecessLowerDeck(out MNode minNode, out MNode maxNode, out MPanel panel)
    {
        minNode = null;
        maxNode = null;
        if (!HasRecessUpperDeck(out MNode upperMinNode, out _, out panel))
            return false;
        // Dll is multiplied by 1000 so it can be compared with node Z; segments that dip below
        // this height are dropped by the filter below.
        double buoyancyMat = HullModelShip.MainDimensions.Dll * 1000d;
        List<MSegment> deckSegments = new List<MSegment>();
        List<MSegment> recessSegements = new List<MSegment>();
        // Segments from several deck-like level positions are gathered into one list; only the
        // filter in the loop decides which of them count as recess deck.
        CrossSectionUtils.GetCrossSectionSegments(CrossSection, MEnumLevel1.CROSSDECK, MEnumLevel2.Undefined, deckSegments);
        CrossSectionUtils.GetCrossSectionSegments(CrossSection, MEnumLevel1.INNERBOTT, MEnumLevel2.Undefined, deckSegments);
        CrossSectionUtils.GetCrossSectionSegments(CrossSection, MEnumLevel1.INTERMEDIATEDECKTOP, MEnumLevel2.Undefined, deckSegments);
        CrossSectionUtils.GetCrossSectionSegments(CrossSection, MEnumLevel1.INNERBOTT, MEnumLevel2.Undefined, deckSegments);
        CrossSectionUtils.GetCrossSectionSegments(CrossSection, MEnumLevel1.TWEENDECK, MEnumLevel2.Undefined, deckSegments);
        CrossSectionUtils.GetCrossSectionSegments(CrossSection, MEnumLevel1.OUTERSIDERECESS, MEnumLevel2.Undefined, deckSegments);
        CrossSectionUtils.GetCrossSectionSegments(CrossSection, MEnumLevel1.INNERHULLTOP, MEnumLevel2.Undefined, deckSegments);
        
        // Example: with the upper recess deck's min node at Z 18000 and Dll 12 (limit 12000), a
        // segment from (5000, 14000) to (9000, 14000) passes. A segment at Z 11000 is dropped, and
        // so is one lying wholly at Y ≤ 0. A segment that crosses the centreline still passes,
        // because the test uses its larger Y.
        foreach (MSegment s in deckSegments)
        {
            // Find deck segments below the upper recess deck, on the positive side and not lower than the buoyancy margin
            if (Math.Max(s.StartNode.Z,s.EndNode.Z) < upperMinNode.Z && 
                Math.Max(s.StartNode.Y, s.EndNode.Y) > 0 && 
                Math.Min(s.StartNode.Z, s.EndNode.Z) >= buoyancyMat)
                recessSegements.Add(s);
        }

        // With no candidates, both nodes stay null and the method returns false.
        if (recessSegements.Count > 0)
        {
            List<MSegment> longestLine = new List<MSegment>();
            // The chain filled in by GetLongestChainOfSegments gives the deck extent; its first
            // start node and last end node are taken as the two ends.
            CrossSectionUtils.GetLongestChainOfSegments(recessSegements, longestLine);
            // Example: a chain starting at Y 3000 and ending at Y 8000 takes the else branch, so
            // maxNode is the end node at 8000 and minNode is the start node at 3000.
            if(longestLine[0].StartNode.Y >= longestLine[longestLine.Count - 1].EndNode.Y)
            {
                maxNode = longestLine[0].StartNode;
                minNode = longestLine[longestLine.Count - 1].EndNode;
            } 
            else
            {
                maxNode = longestLine[longestLine.Count - 1].EndNode;
                minNode = longestLine[0].StartNode;
            }
            // The returned panel comes from the first filtered segment, not from the chain.
            panel = recessSegements[0].Panel;
        }
        return minNode != null && maxNode != null;
    }

    /// <summary>
    /// This function is used to detect if recess upper and lower decks exist in the cross section
    /// and if so flags the plates, stiffeners and stiffener spans on them, also on the mirrored panel.
    /// </summary>
    public void InitializeRecessData()
    {
        MNode minNode, maxNode;
        MPanel panel;
        // Nothing is flagged when there is no upper recess deck, and the lower deck is only
        // searched after the upper one has been found.
        if(!HasRecessUpperDeck(out minNode, out maxNode, out panel))
        {
            return;
        }

        // this is one side
        PrPanel prPanel = (PrPanel)panel.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc);
        // Plates between minNode and maxNode on the upper deck panel are collected, and every EPP
        // on them is flagged and given maxNode.Y; no compartment test applies to the upper deck.
        // The direct cast of the analysis object above throws if it is not a PrPanel.
        List<MPlate> EPPs = new List<MPlate>();
        prPanel.GetPlates(minNode, maxNode, EPPs);

        foreach (MPlate p in EPPs)
        {
            PrPlate scPlate = prPanel.GetPrPlate(p);
            foreach (PrEPP ePP in scPlate.EPPs)
            {
                ePP.IsRecessUppDeck = true;
                ePP.YRecessUppDeck = maxNode.Y;
            }
        }

        //Set longitudinal stiffeners
        List<MStiffener> Stiffeners = new List<MStiffener>();
        // Every longitudinal stiffener in the same node range gets the same flag and Y.
        prPanel.GetLongitudinalStiffeners(minNode, maxNode, Stiffeners);
        foreach (MStiffener stiffener in Stiffeners)
        {
            PrStiffener prStiffener = prPanel.GetPrStiffener(stiffener);
            prStiffener.IsRecessUppDeck = true;
            prStiffener.YRecessUppDeck = maxNode.Y;
        }

        //Set transverse stiffeners
        List<MTransverseStiffener> transverseStiffeners = new List<MTransverseStiffener>();
        // Transverse stiffeners in the range are flagged along with each of their spans, all with
        // the same Y.
        prPanel.GetTransverseStiffeners(minNode, maxNode, transverseStiffeners);
        foreach (MTransverseStiffener transv in transverseStiffeners)
        {
            PrTransverseStiffener prTransv = prPanel.GetPrTransverseStiffener(transv);
            // A null PrTransverseStiffener is skipped, together with its spans.
            if(prTransv != null)
            {
                prTransv.IsRecessUppDeck = true;
                prTransv.YRecessUppDeck = maxNode.Y;
                foreach (PrStiffenerSpan span in prTransv.StiffenerSpans)
                {
                    span.IsRecessUppDeck = true;
                    span.YRecessUppDeck = maxNode.Y;
                }
            }
        }

        //Get same panel on other side
        MPanel mPanel = GetMirrorPanel(panel);
        // Mirror flagging runs only when GetMirrorPanel finds a match, and it never does for a
        // symmetric cross section.
        if(mPanel != null)
        {
            PrPanel prMirrorPanel = (PrPanel)mPanel.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc);
            // The range is mirrored by negating Y and keeping Z; for example (6000, 15000) becomes
            // (-6000, 15000). The stored Y is the mirrored max Y, so mirrored items get a negative
            // YRecessUppDeck when maxNode.Y is positive.
            MNode mirrorNodeMin = new MNode(-minNode.Y, minNode.Z);
            MNode mirrorNodeMax = new MNode(-maxNode.Y, maxNode.Z);
            List<MPlate> mirrorPlates = new List<MPlate>();
            prMirrorPanel.GetPlates(mirrorNodeMin, mirrorNodeMax, mirrorPlates);
            foreach (MPlate p in mirrorPlates)
            {
                PrPlate scPlate = prMirrorPanel.GetPrPlate(p);
                foreach (PrEPP ePP in scPlate.EPPs)
                {
                    ePP.IsRecessUppDeck = true;
                    ePP.YRecessUppDeck = mirrorNodeMax.Y;
                }
            }
            List<MStiffener> MirrorStiffeners = new List<MStiffener>();
            prMirrorPanel.GetLongitudinalStiffeners(mirrorNodeMin, mirrorNodeMax, MirrorStiffeners);
            foreach (MStiffener stiffener in MirrorStiffeners)
            {
                PrStiffener prStiffener = prMirrorPanel.GetPrStiffener(stiffener);
                prStiffener.IsRecessUppDeck = true;
                prStiffener.YRecessUppDeck = mirrorNodeMax.Y;
            }
            List<MTransverseStiffener> prMirrorTransverseStiffeners = new List<MTransverseStiffener>();
            prMirrorPanel.GetTransverseStiffeners(mirrorNodeMin, mirrorNodeMax, prMirrorTransverseStiffeners);
            foreach (MTransverseStiffener transv in prMirrorTransverseStiffeners)
            {
                PrTransverseStiffener prTransv = prMirrorPanel.GetPrTransverseStiffener(transv);
                if (prTransv != null)
                {
                    prTransv.IsRecessUppDeck = true;
                    prTransv.YRecessUppDeck = mirrorNodeMax.Y;
                    foreach (PrStiffenerSpan span in prTransv.StiffenerSpans)
                    {
                        span.IsRecessUppDeck = true;
                        span.YRecessUppDeck = mirrorNodeMax.Y;
                    }
                }
            }
        }

        //Get lower deck
        if(!HasRecessLowerDeck(out minNode, out maxNode, out panel))
        {
            // The upper deck flags set above stay in place when no lower recess deck is found.
            return;
        }
        // minNode, maxNode and panel now hold the lower deck's values from HasRecessLowerDeck, so
        // everything below works on the lower deck panel.
        prPanel = (PrPanel)panel.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc);
        EPPs = new List<MPlate>();
        prPanel.GetPlates(minNode, maxNode, EPPs);
        foreach (MPlate p in EPPs)
        {
            PrPlate scPlate = prPanel.GetPrPlate(p);
            foreach (PrEPP ePP in scPlate.EPPs)
            {
                // On the lower deck, an item is flagged only when exactly one of
                // GetAdjacentCsisCompartment and GetCurrentCsisCompartment returns null. Unlike
                // the upper deck, no Y value is stored.
                if((ePP.GetAdjacentCsisCompartment() == null && ePP.GetCurrentCsisCompartment() != null) || 
                    (ePP.GetAdjacentCsisCompartment() != null && ePP.GetCurrentCsisCompartment() == null))
                    ePP.IsRecessLowDeck = true;
            }
        }

        Stiffeners = new List<MStiffener>();
        prPanel.GetLongitudinalStiffeners(minNode, maxNode, Stiffeners);
        foreach (MStiffener stiffener in Stiffeners)
        {
            PrStiffener prStiffener = prPanel.GetPrStiffener(stiffener);
            if ((prStiffener.GetAdjacentCsisCompartment() == null && prStiffener.GetCurrentCsisCompartment() != null) ||
                (prStiffener.GetAdjacentCsisCompartment() != null && prStiffener.GetCurrentCsisCompartment() == null))
                prStiffener.IsRecessLowDeck = true;
        }

        transverseStiffeners = new List<MTransverseStiffener>();
        prPanel.GetTransverseStiffeners(minNode, maxNode, transverseStiffeners);
        foreach (MTransverseStiffener transv in transverseStiffeners)
        {
            PrTransverseStiffener prTransv = prPanel.GetPrTransverseStiffener(transv);
            if (prTransv != null)
            {
                // The transverse stiffener and each of its spans are tested separately against the
                // one-null rule, so a span can be flagged while its stiffener is not.
                if ((prTransv.GetAdjacentCsisCompartment() == null && prTransv.GetCurrentCsisCompartment() != null) ||
                    (prTransv.GetAdjacentCsisCompartment() != null && prTransv.GetCurrentCsisCompartment() == null))
                    prTransv.IsRecessLowDeck = true;

                foreach (PrStiffenerSpan span in prTransv.StiffenerSpans)
                {
                    if ((span.GetAdjacentCsisCompartment() == null && span.GetCurrentCsisCompartment() != null) ||
                        (span.GetAdjacentCsisCompartment() != null && span.GetCurrentCsisCompartment() == null))
                        span.IsRecessLowDeck = true;
                }
            }
        }

        mPanel = GetMirrorPanel(panel);
        if (mPanel != null)
        {
            PrPanel prMirrorPanel = (PrPanel)mPanel.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc);
            // The same Y negation and one-null compartment rule are applied to the mirror panel of
            // the lower deck.
            MNode mirrorNodeMin = new MNode(-minNode.Y, minNode.Z);
            MNode mirrorNodeMax = new MNode(-maxNode.Y, maxNode.Z);
            List<MPlate> mirrorEPPs = new List<MPlate>();
            prMirrorPanel.GetPlates(mirrorNodeMin, mirrorNodeMax, mirrorEPPs);
            foreach (MPlate p in mirrorEPPs)
            {
                PrPlate scPlate = prMirrorPanel.GetPrPlate(p);
                foreach (PrEPP ePP in scPlate.EPPs)
                {
                    if ((ePP.GetAdjacentCsisCompartment() == null && ePP.GetCurrentCsisCompartment() != null) ||
                        (ePP.GetAdjacentCsisCompartment() != null && ePP.GetCurrentCsisCompartment() == null))
                        ePP.IsRecessLowDeck = true;
                }
            }

            List<MStiffener> MirrorStiffeners = new List<MStiffener>();
            prMirrorPanel.GetLongitudinalStiffeners(mirrorNodeMin, mirrorNodeMax, MirrorStiffeners);
            foreach (MStiffener stiffener in MirrorStiffeners)
            {
                PrStiffener prStiffener = prMirrorPanel.GetPrStiffener(stiffener);
                if ((prStiffener.GetAdjacentCsisCompartment() == null && prStiffener.GetCurrentCsisCompartment() != null) ||
                    (prStiffener.GetAdjacentCsisCompartment() != null && prStiffener.GetCurrentCsisCompartment() == null))
                    prStiffener.IsRecessLowDeck = true;
            }

            List<MTransverseStiffener> prMirrorTransverseStiffeners = new List<MTransverseStiffener>();
            prMirrorPanel.GetTransverseStiffeners(mirrorNodeMin, mirrorNodeMax, prMirrorTransverseStiffeners);
            foreach (MTransverseStiffener transv in prMirrorTransverseStiffeners)
            {
                PrTransverseStiffener prTransv = prMirrorPanel.GetPrTransverseStiffener(transv);
                if (prTransv != null)
                {
                    if ((prTransv.GetAdjacentCsisCompartment() == null && prTransv.GetCurrentCsisCompartment() != null) ||
                        (prTransv.GetAdjacentCsisCompartment() != null && prTransv.GetCurrentCsisCompartment() == null))
                        prTransv.IsRecessLowDeck = true;
                    foreach (PrStiffenerSpan span in prTransv.StiffenerSpans)
                    {
                        if ((span.GetAdjacentCsisCompartment() == null && span.GetCurrentCsisCompartment() != null) ||
                        (span.GetAdjacentCsisCompartment() != null && span.GetCurrentCsisCompartment() == null))
                            span.IsRecessLowDeck = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks for another panel whose start and end nodes each lie within 1.0 of this panel's ends
    /// with Y negated. Its curLen at the mirrored end node must also differ by less than 1.0 from
    /// this panel's curLen at its own end node. Returns null for a symmetric cross section or when
    /// nothing matches; the first match wins.
    /// </summary>
    private MPanel GetMirrorPanel(MPanel panel)
    {
        if (_crossSection.IsSymmetric)
            return null;
        // Example: a panel from (4000, 12000) to (9000, 12000) matches one from (-4000, 12000) to
        // (-9000, 12000). A panel running the other way, from (-9000, 12000) to (-4000, 12000),
        // fails the start and end checks.
        MNode mirrorNodeMin = new MNode(
            -panel.StartNode.Y,
            panel.StartNode.Z);
        MNode mirrorNodeMax = new MNode(
            -panel.EndNode.Y,
            panel.EndNode.Z);
        double curLen = panel.curLen(panel.EndNode);
        MPanel mirrorPanel = null;

        for (int i = 0; i < _crossSection.Panels.Count && mirrorPanel == null; i++)
        {
            if (_crossSection.Panels[i] != panel &&
                _crossSection.Panels[i].StartNode.Distance(mirrorNodeMin) < 1.0 &&
                _crossSection.Panels[i].EndNode.Distance(mirrorNodeMax) < 1.0 &&
                Math.Abs(_crossSection.Panels[i].curLen(mirrorNodeMax) - curLen) < 1.0)
            {
                mirrorPanel = _crossSection.Panels[i];
            }
        }

        return mirrorPanel;
    }

    /// <summary>
    /// Returns the deck corner, computed on the first call and then read from the cached fields
    /// until SetDeckCorner overwrites them. When GetCrossSectionDeckCorner succeeds, its result is
    /// multiplied by 1000. Otherwise the corner falls back to half the breadth and the full depth,
    /// so B 32 and D 20 give (16000, 20000).
    /// </summary>
    public void GetDeckCorner(out double y, out double z)
    {
        string marker = null;
        if (!_deckCornerCalculated)
        {
            // The fields are reset before the call because they are passed in by ref.
            _deckCornerY = 0;
            _deckCornerZ = 0;
            if (CrossSectionUtils.GetCrossSectionDeckCorner(
                    _crossSection,
                    _hullModelShip.MainDimensions.D,
                    _hullModelShip.MainDimensions.B,
                    ref _deckCornerY,
                    ref _deckCornerZ,
                    out marker))
            {
                _deckCornerY *= 1000.0;
                _deckCornerZ *= 1000.0;
            }
            else
            {
                _deckCornerY = (_hullModelShip.MainDimensions.B / 2.0) * 1000.0;
                _deckCornerZ = _hullModelShip.MainDimensions.D * 1000.0;
            }
            _deckCornerCalculated = true;
        }
        y = _deckCornerY;
        z = _deckCornerZ;
    }

    /// <summary>
    /// Uses the same caching and fallback as GetDeckCorner, but with
    /// GetHighestCrossSectionDeckCorner. On success the utility's values are kept as returned, with
    /// no multiplication by 1000.
    /// </summary>
    public void GetHighestDeckCorner(out double y, out double z)
    {
        if (!_highestDeckCornerCalculated)
        {
            _highestDeckCornerY = 0;
            _highestDeckCornerZ = 0;
            if (!CrossSectionUtils.GetHighestCrossSectionDeckCorner(
                    _crossSection,
                    _hullModelShip.MainDimensions.D,
                    _hullModelShip.MainDimensions.B,
                    ref _highestDeckCornerY,
                    ref _highestDeckCornerZ))
            {
                _highestDeckCornerY = (_hullModelShip.MainDimensions.B / 2) * 1000.0;
                _highestDeckCornerZ = _hullModelShip.MainDimensions.D * 1000.0;
            }
            _highestDeckCornerCalculated = true;
        }
        y = _highestDeckCornerY;
        z = _highestDeckCornerZ;
    }

    /// <summary>
    /// Sets the deck corner and the highest deck corner to the same point and marks both as
    /// calculated, so later getter calls skip the cross-section search. The values are stored
    /// exactly as given, without the factor of 1000 the getters apply to their own results.
    /// </summary>
    public void SetDeckCorner(double y, double z)
    {
        _deckCornerY = y;
        _deckCornerZ = z;
        _deckCornerCalculated = true;
        _highestDeckCornerY = y;
        _highestDeckCornerZ = z;
        _highestDeckCornerCalculated = true;
    }

    /// <summary>
    /// For the listed rule sets with a positive Dll, the freeboard deck height is Dll; otherwise it
    /// is read from the cross section. Either way it is multiplied by 1000 once and cached, so Dll
    /// 12 gives 12000.
    /// </summary>
    public double GetFreeboardDeckHeightAtSide()
    {
        if (!_freeboardDeckHeightCalculated)
        {
            if ((HullModelShip.ApplicableRules.IsGALRETO ||
                 HullModelShip.ApplicableRules.IsOBBEBEX_Offshore ||
                 HullModelShip.ApplicableRules.IsOBBEBEX_HSLC ||
                 HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV) &&
                HullModelShip.MainDimensions.Dll > 0)
            {
                _freeboardDeckHeight = HullModelShip.MainDimensions.Dll;
            }
            else
            {
                _freeboardDeckHeight = CrossSectionUtils.GetCrossSectionFreeboardDeckHeightAtSide(_crossSection);
            }
            _freeboardDeckHeight *= 1000.0;
            _freeboardDeckHeightCalculated = true;
        }
        return _freeboardDeckHeight;
    }

    /// <summary>
    /// Reads through the cached getter, so repeated access does not recompute.
    /// </summary>
    public double FreeboardHeightAtSide => GetFreeboardDeckHeightAtSide();

    /// <summary>
    /// Takes the TWEENDECK height where that deck meets the outer shell on each side and returns
    /// the larger. A missing side copies the other, so port 15000 with no starboard value returns
    /// 15000. When neither side is found, both stay double.MaxValue and that value is returned. The
    /// per-side values are cached after the first call.
    /// </summary>
    public double GetForeCastleDeckHeightAtSide()
    {
        if (!_foreCastleDeckHeightCalculated)
        {
            TryGetHeightOfDeckIntersectionAtOuterShell(
                MEnumLevel1.TWEENDECK,
                out double? heightPortSide,
                out double? heightStarboardSide);

            _foreCastleDeckHeightPt = 0;
            if (heightPortSide.HasValue)
                _foreCastleDeckHeightPt = heightPortSide.Value;
            else
                _foreCastleDeckHeightPt = double.MaxValue;

            _foreCastleDeckHeightSb = 0;
            if (heightStarboardSide.HasValue)
                _foreCastleDeckHeightSb = heightStarboardSide.Value;
            else
                _foreCastleDeckHeightSb = double.MaxValue;

            if (heightPortSide.HasValue && !heightStarboardSide.HasValue)
                _foreCastleDeckHeightSb = heightPortSide.Value;
            else if (!heightPortSide.HasValue && heightStarboardSide.HasValue)
                _foreCastleDeckHeightPt = heightStarboardSide.Value;

            _foreCastleDeckHeightCalculated = true;
        }
        return Math.Max(_foreCastleDeckHeightPt, _foreCastleDeckHeightSb);
    }

    /// <summary>
    /// Delegates to the cached getter above.
    /// </summary>
    public double ForeCastleDeckHeightAtSide => GetForeCastleDeckHeightAtSide();

    /// <summary>
    /// Gathers the nodes of all segments at the given level. A side height is reported only where
    /// the outermost node on that side touches an OUTERSIDETOP or SHELLTOP segment, and both
    /// outputs stay null when the level has no segments.
    /// </summary>
    public void TryGetHeightOfDeckIntersectionAtOuterShell(
        MEnumLevel1 deckPosition,
        out double? heightPortSide,
        out double? heightStarboardSide)
    {
        List<MSegment> segments = new List<MSegment>();
        CrossSectionUtils.GetCrossSectionSegments(
            CrossSection,
            deckPosition,
            MEnumLevel2.Undefined,
            segments);

        heightPortSide = null;
        heightStarboardSide = null;

        if (!segments.Any())
            return;

        // The set drops the repeated nodes shared by adjoining segments.
        HashSet<MNode> nodes = new HashSet<MNode>();
        foreach (MSegment segment in segments)
        {
            nodes.Add(segment.StartNode);
            nodes.Add(segment.EndNode);
        }

        if (!nodes.Any())
            return;

        // Nodes are sorted by Y from largest to smallest, so the first node lies farthest toward
        // positive Y and the last farthest toward negative Y.
        List<MNode> highestNodes = nodes
            .OrderByDescending(n => n.Y)
            .ToList();

        MNode highestNode = highestNodes.First();
        // The positive-Y end is reported as the port side height.
        if (highestNode.Segments.Any(s => IsOuterShellSide(s)))
        {
            heightPortSide = highestNode.Z;
        }

        MNode lastNode = highestNodes.Last();
        // The negative-Y end counts only when it is more than 1e-3 below zero. A deck that stops
        // at the centreline, or lies wholly at positive Y, therefore gives no starboard height.
        if (lastNode.Y < -1e-3)
        {
            if (lastNode.Segments.Any(s => IsOuterShellSide(s)))
            {
                heightStarboardSide = lastNode.Z;
            }
        }
    }

    private static bool IsOuterShellSide(MSegment segment)
    {
        return
            segment.Level1Position == MEnumLevel1.OUTERSIDETOP ||
            segment.Level1Position == MEnumLevel1.SHELLTOP;
    }

    /// <summary>
    /// Uses the cross section's own ZTopShipSide when it is positive; zero or a negative value
    /// falls back to the depth multiplied by 1000.
    /// </summary>
    public double DistanceToTopOfShipSide
    {
        get
        {
            if (CrossSection.ZTopShipSide > 0)
                return CrossSection.ZTopShipSide;
            else
                return HullModelShip.MainDimensions.D * 1000.0;
        }
    }

    /// <summary>
    /// GetCrossSectionInnerSide is called on the first use only, and its result is cached for all
    /// later calls.
    /// </summary>
    public bool HasInnerSide()
    {
        if (!_hasInnerSideCalculated)
        {
            _hasInnerSide = CrossSectionUtils.GetCrossSectionInnerSide(_crossSection);
            _hasInnerSideCalculated = true;
        }
        return _hasInnerSide;
    }
}
