/*
 * Maps a loading condition's distributed deck loads and wheel loads onto the panels and local
 * scantlings of a prescriptive cross-section at one longitudinal position, and adds helpers for
 * section breadth, vehicles, messages and rule-calculator state. UpdateDeckLoads and
 * UpdateWheelLoads first clear earlier results and filter load areas by x. They then pick panel
 * segments through IsSegmentInDeckLoadAreaZ and IsSegmentInDeckLoadAreaY, clip those segments to
 * the load's y limits, and measure the covered stretch along the panel with curLen. Deck loads are
 * created per panel, and each local scantling then keeps only the strongest one covering it; wheel
 * loads are added straight to EPPs, stiffeners, transverse stiffeners and spans.
 * SetCorrugatedBhdEffectiveThickness changes plate thickness and shear efficiency in place and
 * ResetCorrugatedBhdEffectiveThickness restores the saved values, so the two calls must be paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{

    public partial class PrCrossSection : MAnalysisObject, IPcStructurePart
    {
        /// <summary>
        /// Returns the section width at height z from the Y values where the given segments cross
        /// that height, or 0.0 when none cross. For an asymmetric section the width is max minus
        /// min, e.g. crossings at -8.5 and 8.4 give 16.9; for a symmetric section it is twice the
        /// largest Y, e.g. crossings at 3.2 and 8.5 give 17.0.
        /// </summary>
        private double GetBreadth(double z, IEnumerable<MSegment> segments)
        {
            // Segments that do not reach height z give a null intersection and are dropped before
            // their Y values are read.
            double[] ysOnSection = segments.Select(segment => CrossSectionUtils.GetCrossSectionSegmentIntersectionZ(segment, z))
                .Where(intersectionPoint => intersectionPoint != null).Select(intersectionPoint => intersectionPoint.Y)
                .ToArray();
            if (!ysOnSection.Any())
            {
                return 0.0;
            }
            if (!this._crossSection.IsSymmetric)
            {
                return ysOnSection.Max() - ysOnSection.Min();
            }
            return 2.0 * ysOnSection.Max();
        }

        /// <summary>
        /// In rule-calculator mode the stored YAtShellSideAtLCPZ is returned and z is ignored;
        /// otherwise the result is half of GetBreadthAt(z).
        /// </summary>
        public double GetYAtSideShell(double z)
        {
            double yInmm = 0.0;
            if (IsRunningFromRuleCalculator)
            {
                yInmm = RuleCalculatorSettings.YAtShellSideAtLCPZ;
            }
            else
            {
                yInmm = GetBreadthAt(z) / 2.0;
            }
            return yInmm;
        }
        /// <summary>
        /// Linear search over the cross-section vehicles that returns the first one with a matching
        /// VehicleNo, or null when none matches, so callers must check for null.
        /// </summary>
        public MVehicle GetVehicle(int vehicleNo)
        {
            foreach (MVehicle v in CrossSection.Vehicles)
            {
                if (v.VehicleNo == vehicleNo)
                {
                    return v;
                }
            }
            return null;
        }

        /// <summary>
        /// Created lazily on first read, so the property never returns null and every later reader
        /// shares the same log.
        /// </summary>
        public MessageLog Messages
        {
            get
            {
                if (_messages == null)
                {
                    _messages = new MessageLog();
                }

                return _messages;
            }
        }

        /// <summary>
        /// Settable only inside the class; GetYAtSideShell reads it to choose between the
        /// rule-calculator value and the geometric breadth.
        /// </summary>
        public bool IsRunningFromRuleCalculator { get; private set; }

        /// <summary>
        /// Each call replaces any earlier settings object with a new one that has
        /// UseRuleCalculatorSettings switched on, and returns it so the caller can fill it in. It
        /// does not itself set IsRunningFromRuleCalculator.
        /// </summary>
        public PrRuleCalculatorSettings InitializeRuleCalculatorSettings()
        {
            _ruleCalculatorSettings = new PrRuleCalculatorSettings();
            _ruleCalculatorSettings.UseRuleCalculatorSettings = true;
            return _ruleCalculatorSettings;
        }

        public bool IsRunningFromNEO { get; private set; }
        public bool Has3DGeometry { get; set; }
        public bool CalculatingMultiplePositions { get; set; }
        public bool CalculatingAdditionalPosition { get; set; }

        /// <summary>
        /// Scales the thickness of every plate in a corrugated bulkhead panel by (flangeWidth +
        /// panelWidth) / (flangeWidth + webHeight) and sets the plate shear efficiency to 100,
        /// after saving the previous values on the PrPlate. For example, flange 800, panel width
        /// 600 and web 1000 give 1400 / 1800 ≈ 0.778, so a 15 mm plate becomes about 11.67 mm.
        /// Calling it twice without a reset in between saves the already scaled values as
        /// originals, and the first scaling can then no longer be undone.
        /// </summary>
        public void SetCorrugatedBhdEffectiveThickness()
        {
            foreach (PrPanel pP in _prPanles)
            {
                // The horizontal test runs only when the vertical one fails, and its out values
                // then overwrite the vertical ones, so the factor always uses the geometry of
                // whichever test matched.
                if (pP.IsVerticallyCorrugatedBhd(pP.Panel.StartPoint, pP.Panel.EndPoint, out double flangeWidth, out double webHeight, out double panelWidth)
                    || pP.IsHorizontallyCorrugatedBhd(pP.Panel.StartPoint, pP.Panel.EndPoint, out flangeWidth, out webHeight, out panelWidth))
                {
                    double shearEfficiency = (flangeWidth + panelWidth) / (flangeWidth + webHeight);
                    foreach (PrPlate p in pP.prPlates)
                    {
                        p.OriginalShearEfficiency = p.ShearEfficiency;
                        p.Plate.ShearEfficiency = 100.0;
                        p.OriginalThickness = p.Plate.Thickness;
                        p.Plate.Thickness *= shearEfficiency;
                    }
                }
            }
        }
        /// <summary>
        /// Restores the values saved by SetCorrugatedBhdEffectiveThickness. The panels are found
        /// again with the same corrugation tests, so panel geometry must not change between the two
        /// calls or some plates would keep their scaled thickness.
        /// </summary>
        public void ResetCorrugatedBhdEffectiveThickness()
        {
            foreach (PrPanel pP in _prPanles)
            {
                if (pP.IsVerticallyCorrugatedBhd(pP.Panel.StartPoint, pP.Panel.EndPoint, out double flangeWidth, out double webHeight, out double panelWidth)
                    || pP.IsHorizontallyCorrugatedBhd(pP.Panel.StartPoint, pP.Panel.EndPoint, out flangeWidth, out webHeight, out panelWidth))
                {
                    foreach (PrPlate p in pP.prPlates)
                    {
                        p.Plate.ShearEfficiency = p.OriginalShearEfficiency;
                        p.Plate.Thickness = p.OriginalThickness;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the deck-load list of every cross-section panel and unlinks the chosen deck load
        /// from every local scantling; with no cross-section nothing is touched.
        /// </summary>
        private void ClearDeckLoads()
        {
            if (_crossSection == null)
            {
                return;
            }

            foreach (MPanel panel in this._crossSection.Panels)
            {
                panel.DeckLoads.Clear();
            }

            foreach (PrPanel p in this.prPanels)
            {
                foreach (PrLocalScantling ps in p.LocalScantlings)
                {
                    ps.DeckLoad = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds deck loads for the section at longitudinal position xPosInmm. Earlier results
        /// are cleared first, so a null condition, an unresolved master condition or a condition
        /// with no distributed loads leaves the section with no deck loads. Each distributed load
        /// row becomes at most one MDeckLoad per panel; afterwards every local scantling is linked
        /// to the strongest load covering it.
        /// </summary>
        public void UpdateDeckLoads(CsisModel.CompAndLoadsDS.CLoadCondition loadingCondition, double xPosInmm)
        {
            this.ClearDeckLoads();
            if (loadingCondition == null)
            {
                return;
            }

            if (loadingCondition.IsmMasterC_OIDNull() == false && loadingCondition.mMasterC_OID != "")
            {
                //in case condition is copy of master condition, use master as the new starting point
                loadingCondition = CsisModel.LoadConditionDSF.GetLoadConditionByOID(HullModelShip.CsisShip.CompAndLoads.DataSet.CLoadConditionTable, loadingCondition.mMasterC_OID);
                // If the master OID does not resolve to a condition the method stops here, leaving
                // all deck loads cleared.
                if (loadingCondition == null)
                {
                    return;
                }
            }
            CsisModel.CompAndLoadsDS.CDistributedLoadRow[] deckLoadRows = loadingCondition.GetCDistributedLoadRows();
            if (deckLoadRows == null || deckLoadRows.Length == 0)
            {
                return;
            }
            foreach (CsisModel.CompAndLoadsDS.CDistributedLoadRow drow in deckLoadRows)
            {
                // Z position and tolerance are in mm, the same units as the segment coordinates
                // compared in IsSegmentInDeckLoadAreaZ.
                double deckLoadZPos = CsisModel.csisCompAndLoadsDSF.GetDeckLoadZPosInmm(drow);
                double deckLoadZPosTolerance = CsisModel.csisCompAndLoadsDSF.GetDeckLoadZPosToleranceInmm(drow);
                double intensity = CsisModel.csisCompAndLoadsDSF.GetDeckLoadIntensity(drow);
                bool horizontalApplicationAreaSpecified = true;
                double xMin, xMax, yMin, yMax;
                // Without a horizontal area the limits fall back to ±1e9 mm, which lets every x
                // pass and leaves y so wide that only the deck-type rules in
                // IsSegmentInDeckLoadAreaY limit the area, signalled by the cleared flag.
                if (!CsisModel.csisCompAndLoadsDSF.GetDeckLoadHorizontalApplicationArea(drow,
                                                                                  out xMin,
                                                                                  out xMax,
                                                                                  out yMin,
                                                                                  out yMax))
                {
                    xMin = -1000000000.0;
                    xMax = 1000000000.0;
                    yMin = -1000000000.0;
                    yMax = 1000000000.0;
                    horizontalApplicationAreaSpecified = false;
                }
                // Rows whose x range excludes the analysed section are skipped; both ends of the
                // range count as inside.
                if (xPosInmm < xMin || xPosInmm > xMax)
                {
                    continue;
                }

                // Points are gathered per panel: each qualifying segment contributes its two ends,
                // or the points where it crosses yMin or yMax when it reaches beyond them.
                foreach (MPanel p in this._crossSection.Panels)
                {
                    List<MPoint> deckLoadPoints = new List<MPoint>();
                    foreach (MSegment ps in p.Segments)
                    {
                        // A segment counts only if its Level2Position is DECK, it is horizontal at
                        // the load's height within tolerance, and it overlaps the load's y range.
                        if (ps.Level2Position != GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2.DECK
                            || IsSegmentInDeckLoadAreaZ(ps, deckLoadZPos, deckLoadZPosTolerance) == false
                            || IsSegmentInDeckLoadAreaY(ps, yMin, yMax, horizontalApplicationAreaSpecified) == false)
                        {
                            continue;
                        }

                        MPoint startPoint = ps.StartPoint;
                        MPoint endPoint = ps.EndPoint;
                        //segment start is the one with minimum Y 
                        if (ps.StartPoint.Y > ps.EndPoint.Y)
                        {
                            endPoint = ps.StartPoint;
                            startPoint = ps.EndPoint;
                        }

                        if (startPoint.Y >= yMin)
                        {
                            deckLoadPoints.Add(startPoint);
                        }
                        else
                        {
                            // The intersection helper works in metres, so yMin is divided by 1000
                            // and the returned point is scaled back to mm in place; a null result
                            // adds no point for that end. Example: yMin 2500 mm is passed as 2.5,
                            // and a hit at Y 2.5, Z 20.0 becomes 2500, 20000.
                            startPoint = CrossSectionUtils.GetCrossSectionSegmentIntersectionY(ps, yMin / 1000.0);
                            if (startPoint != null)
                            {
                                startPoint.Y *= 1000.0;
                                startPoint.Z *= 1000.0;
                                deckLoadPoints.Add(startPoint);
                            }
                        }
                        if (endPoint.Y <= yMax)
                        {
                            deckLoadPoints.Add(endPoint);
                        }
                        else
                        {
                            endPoint = CrossSectionUtils.GetCrossSectionSegmentIntersectionY(ps, yMax / 1000.0);
                            if (endPoint != null)
                            {
                                endPoint.Y *= 1000.0;
                                endPoint.Z *= 1000.0;
                                deckLoadPoints.Add(endPoint);
                            }
                        }
                    }
                    // At least two points are needed to span a length along the panel, so a panel
                    // with none or one gets no load from this row.
                    if (deckLoadPoints.Count <= 1)
                    {
                        continue;
                    }

                    // The load is stretched between the points with the smallest and largest
                    // curLen along the panel, so separate segments still give one continuous load.
                    // Example: points at curLen 1200, 3400 and 5100 give a load from 1200 to 5100.
                    MPoint minPoint = null;
                    MPoint maxPoint = null;
                    double minPsi = 9.999E+100;
                    double maxPsi = -9.999E+100;
                    foreach (MPoint point in deckLoadPoints)
                    {
                        double psi = p.curLen(point);
                        if (psi < minPsi)
                        {
                            minPsi = psi;
                            minPoint = point;
                        }
                        if (psi > maxPsi)
                        {
                            maxPsi = psi;
                            maxPoint = point;
                        }
                    }
                    if (minPoint == null || maxPoint == null)
                    {
                        continue;
                    }

                    // The new MDeckLoad is not kept in a variable; the selection below finds deck
                    // loads only through each panel's DeckLoads list.
                    new MDeckLoad(p, intensity, 1000.0, MEnumSegmentSide.DECK, minPoint, maxPoint);
                }
            }
            //
            //find the highest deck load for local scantlngs
            //
            double deckLoadInCalc = 0.0;
            foreach (PrPanel ppnl in this.prPanels)
            {
                foreach (PrLocalScantling ls in ppnl.LocalScantlings)
                {
                    ls.DeckLoad = null;
                    double lcp = ppnl.Panel.curLen(ls.LCP.Position);
                    // Reset for each scantling, so every search starts from zero and a load whose
                    // StowageHeight * StowageRate is zero or negative is never chosen.
                    deckLoadInCalc = 0.0;
                    for (int i = 0; i < ppnl.Panel.DeckLoads.Count; i++)
                    {
                        MDeckLoad dl = ppnl.Panel.DeckLoads[i];

                        double deckLoadStartPoint = ppnl.Panel.curLen(dl.StartPoint);
                        double deckLoadEndPoint = ppnl.Panel.curLen(dl.EndPoint);
                        bool isInDeckLoadArea = false;

                        // The coverage test depends on the scantling type. EPPs, transverse
                        // stiffeners and stiffener spans need at least half their own length along
                        // the panel inside the load, while a PrStiffener only needs its position
                        // point inside, ends included. Example: an EPP from 1000 to 1800
                        // overlapping a load from 1400 to 3000 has 400 / 800 = 0.5 and is covered.
                        if (ls is PrEPP)
                        {
                            PrEPP prEPP = ls as PrEPP;
                            double startPoint = ppnl.Panel.curLen(prEPP.StartPoint);
                            double endPoint = ppnl.Panel.curLen(prEPP.EndPoint);
                            //if 50% of EPP is in the deckload area, the deckload applies
                            if (((PrUtils.GetOverlapLength(startPoint, endPoint, deckLoadStartPoint, deckLoadEndPoint) / (endPoint - startPoint)) >= 0.5))
                            {
                                isInDeckLoadArea = true;
                            }
                        }
                        else if (ls is PrStiffener)
                        {
                            PrStiffener stiffener = ls as PrStiffener;
                            double lcpPos = ppnl.Panel.curLen(stiffener.Stiffener.Position);
                            isInDeckLoadArea = lcpPos >= deckLoadStartPoint && lcpPos <= deckLoadEndPoint;
                        }
                        else if (ls is PrTransverseStiffener)
                        {
                            PrTransverseStiffener trStiffener = ls as PrTransverseStiffener;
                            double startPoint = ppnl.Panel.curLen(trStiffener.StartPoint);
                            double endPoint = ppnl.Panel.curLen(trStiffener.EndPoint);
                            if (((PrUtils.GetOverlapLength(startPoint, endPoint, deckLoadStartPoint, deckLoadEndPoint) / (endPoint - startPoint)) >= 0.5))
                            {
                                isInDeckLoadArea = true;
                            }
                        }
                        else if (ls is PrStiffenerSpan)
                        {
                            PrStiffenerSpan stiffenerSpan = ls as PrStiffenerSpan;
                            double startPoint = ppnl.Panel.curLen(stiffenerSpan.StartPoint);
                            double endPoint = ppnl.Panel.curLen(stiffenerSpan.EndPoint);
                            if (((PrUtils.GetOverlapLength(startPoint, endPoint, deckLoadStartPoint, deckLoadEndPoint) / (endPoint - startPoint)) >= 0.5))
                            {
                                isInDeckLoadArea = true;
                            }
                        }
                        // The strict comparison keeps the first of two equally strong loads.
                        // Example: loads of 2.0 × 1.0 = 2.0 and 1.5 × 1.6 = 2.4 that both cover a
                        // scantling link it to the second. A scantling covered by no load keeps
                        // DeckLoad null.
                        if (isInDeckLoadArea && dl.StowageHeight * dl.StowageRate > deckLoadInCalc)
                        {
                            deckLoadInCalc = dl.StowageHeight * dl.StowageRate;
                            ls.DeckLoad = dl;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a segment lies in the load's transverse area. The limits are in mm, and
        /// the changes to yMin and yMax below stay local to this call.
        /// </summary>
        private bool IsSegmentInDeckLoadAreaY(MSegment segment, double yMin, double yMax, bool horizontalApplicationAreaSpecified)
        {
            if (segment == null)
            {
                return false;
            }

            //no need to continue the application area limitation if segment is outside the given area
            if (PrUtils.GetOverlapLength(segment.StartPoint.Y, segment.EndPoint.Y, yMin, yMax) < 0.001)
            {
                return false;
            }

            //if the application area is specified, no need to do further checks
            if (horizontalApplicationAreaSpecified == true)
            {
                return true;
            }

            // Without a user area only exposed decks, internal decks and inner bottom can qualify;
            // any other segment returns false.
            bool isInDeckLoadArea = false;
            //for exposed decks
            if (PrUtils.IsExposedDeck(segment.Level1Position, segment.Level2Position) == true)
            {
                isInDeckLoadArea = true;
            }
            //for internal decks and inner bottom
            else if (PrUtils.IsInternalDeck(segment.Level1Position, segment.Level2Position) == true
                || PrUtils.IsInnerBottom(segment.Level1Position, segment.Level2Position) == true)
            {
                // The segment's mid-height is converted from mm to metres (the sum of both Z
                // values divided by 2 and by 1000) for the inner-side lookup, e.g. Z 20000 and
                // 20200 give 20.1.
                double z = (segment.StartPoint.Z + segment.EndPoint.Z) / 2000.0;
                // When an inner side width is found the area becomes ±that width in mm; otherwise
                // the caller's limits stay, which for unspecified areas are the wide fallback
                // values.
                if (CrossSectionUtils.GetCrossSectionInnerSideY(this._crossSection, z, out double yInM) == true)
                {
                    yMin = -yInM * 1000.0;
                    yMax = yInM * 1000.0;
                }
                isInDeckLoadArea = PrUtils.GetOverlapLength(segment.StartPoint.Y, segment.EndPoint.Y, yMin, yMax) > 0.001;
            }
            return isInDeckLoadArea;
        }

        /// <summary>
        /// Accepts only horizontal segments whose mid-height lies within deckLoadZ ± tolerance,
        /// ends included, all in mm.
        /// </summary>
        private bool IsSegmentInDeckLoadAreaZ(MSegment segment, double deckLoadZ, double toleranceZ)
        {
            if (PrUtils.IsHorizontalSegment(segment, 5.0) == false)
            {
                return false;
            }
            // A supplied tolerance is used only when strictly between 0.1 and 100000 mm. Otherwise
            // it defaults to 50 mm, replaced for weather, strength, poop and forecastle decks by
            // half the ship breadth times tan 5°. With B = 32 m this gives 16 × 1000 × 0.0875 ≈
            // 1400 mm.
            double toleranceZInmm = 50.0;
            if (toleranceZ > 0.1 && toleranceZ < 100000.0)
            {
                toleranceZInmm = toleranceZ;
            }
            else
            {
                if (segment != null)
                {
                    if (PrUtils.IsWeatherDeck(segment.Level1Position, segment.Level2Position) == true ||
                        PrUtils.IsStrengthDeck(segment.Level1Position, segment.Level2Position) == true ||
                        PrUtils.IsPoopDeck(segment.Level1Position, segment.Level2Position) == true ||
                        PrUtils.IsForcastleDeck(segment.Level1Position, segment.Level2Position) == true)
                    {
                        toleranceZInmm = (HullModelShip.MainDimensions.B / 2.0) * 1000.0 * Math.Tan(5.0 * Math.PI / 180.0);
                    }
                }
            }
            double z = (segment.StartPoint.Z + segment.EndPoint.Z) / 2.0;

            return z >= deckLoadZ - toleranceZInmm && z <= deckLoadZ + toleranceZInmm;
        }

        /// <summary>
        /// Empties the wheel-load list of every local scantling; with no cross-section nothing is
        /// touched.
        /// </summary>
        private void ClearWheelLoads()
        {
            if (_crossSection == null)
            {
                return;
            }
            foreach (PrPanel p in this.prPanels)
            {
                foreach (PrLocalScantling ps in p.LocalScantlings)
                {
                    ps.WheelLoads.Clear();
                }
            }
        }

        /// <summary>
        /// Rebuilds wheel loads for longitudinal position xPosInmm. Each application area of each
        /// wheel load is matched against panel segments in the same way as deck loads, and a
        /// PrWheelLoad is added to every EPP, stiffener, transverse stiffener and stiffener span
        /// whose LCP lies in the covered stretch. Entries accumulate, so one scantling can hold
        /// several from different loads or areas.
        /// </summary>
        public void UpdateWheelLoads(CsisModel.CompAndLoadsDS.CLoadCondition loadingCondition, double xPosInmm)
        {
            this.ClearWheelLoads();
            if (loadingCondition == null)
            {
                return;
            }

            // The wheel loads come from the prescriptive rule loads for this condition; an empty
            // list adds nothing and leaves the cleared state.
            List<Model.WheelLoad> wheelLoads = HullModelShip.Loads.DNVRV5Prescriptive.GetWheelLoads(loadingCondition);

            foreach (Model.WheelLoad wheelLoad in wheelLoads)
            {
                foreach (Model.WheelLoadApplicationArea wheelLoadArea in wheelLoad.LoadApplicationAreas)
                {
                    double xMin, xMax, yMin, yMax;
                    bool horizontalApplicationAreaSpecified = true;
                    // Without a user-specified area the limits fall back to ±1e6 mm and the flag
                    // is cleared, so only the deck-type rules in IsSegmentInDeckLoadAreaY limit
                    // the transverse extent.
                    if (wheelLoadArea.IsHorizontalLoadAreaSpecifiedByUser)
                    {
                        xMin = wheelLoadArea.LoadAreaXAft;
                        xMax = wheelLoadArea.LoadAreaXFwd;
                        yMin = wheelLoadArea.LoadAreaYSb;
                        yMax = wheelLoadArea.LoadAreaYPo;
                    }
                    else
                    {
                        xMin = -1000000.0;
                        xMax = 1000000.0;
                        yMin = -1000000.0;
                        yMax = 1000000.0;
                        horizontalApplicationAreaSpecified = false;
                    }

                    if (xPosInmm < xMin || xPosInmm > xMax)
                    {
                        continue;
                    }

                    foreach (PrPanel p in prPanels)
                    {
                        List<MPoint> wheelLoadPoints = new List<MPoint>();
                        foreach (MSegment ps in p.Panel.Segments)
                        {
                            // Unlike deck loads, segments are not filtered by Level2Position here;
                            // the height test against DeckHeight and the transverse test decide
                            // alone.
                            if (IsSegmentInDeckLoadAreaZ(ps, wheelLoadArea.DeckHeight, wheelLoadArea.DeckHeightTolerance) == false
                                 || IsSegmentInDeckLoadAreaY(ps, yMin, yMax, horizontalApplicationAreaSpecified) == false)
                            {
                                continue;
                            }

                            MPoint startPoint = ps.StartPoint;
                            MPoint endPoint = ps.EndPoint;
                            //segment start is the one with minimum Y 
                            if (ps.StartPoint.Y > ps.EndPoint.Y)
                            {
                                endPoint = ps.StartPoint;
                                startPoint = ps.EndPoint;
                            }

                            if (startPoint.Y >= yMin)
                            {
                                wheelLoadPoints.Add(startPoint);
                            }
                            else
                            {
                                // Same clipping as for deck loads: the helper is called with
                                // metres and the returned point is scaled back to mm in place.
                                startPoint = CrossSectionUtils.GetCrossSectionSegmentIntersectionY(ps, yMin / 1000.0);
                                if (startPoint != null)
                                {
                                    startPoint.Y *= 1000.0;
                                    startPoint.Z *= 1000.0;
                                    wheelLoadPoints.Add(startPoint);
                                }
                            }
                            if (endPoint.Y <= yMax)
                            {
                                wheelLoadPoints.Add(endPoint);
                            }
                            else
                            {
                                endPoint = CrossSectionUtils.GetCrossSectionSegmentIntersectionY(ps, yMax / 1000.0);
                                if (endPoint != null)
                                {
                                    endPoint.Y *= 1000.0;
                                    endPoint.Z *= 1000.0;
                                    wheelLoadPoints.Add(endPoint);
                                }
                            }
                        }
                        if (wheelLoadPoints.Count <= 1)
                        {
                            continue;
                        }
                        // minPsi and maxPsi end up bounding the covered stretch along the panel;
                        // every scantling whose LCP curLen lies in that range, ends included,
                        // receives the load.
                        MPoint minPoint = null;
                        MPoint maxPoint = null;
                        double minPsi = 9.999E+100;
                        double maxPsi = -9.999E+100;
                        foreach (MPoint point in wheelLoadPoints)
                        {
                            double psi = p.Panel.curLen(point);
                            if (psi < minPsi)
                            {
                                minPsi = psi;
                                minPoint = point;
                            }
                            if (psi > maxPsi)
                            {
                                maxPsi = psi;
                                maxPoint = point;
                            }
                        }
                        if (minPoint != null && maxPoint != null)
                        {

                            //
                            //associate Wheelloads to local scantlngs
                            //
                            foreach (PrPlate plate in p.AllPrPlates)
                            {
                                foreach (PrEPP epp in plate.EPPs)
                                {
                                    double lcp = p.Panel.curLen(epp.LCP.Position);
                                    if (lcp >= minPsi && lcp <= maxPsi)
                                    {
                                        // The third and fourth PrWheelLoad arguments fix the
                                        // footprint orientation, and Free movement adds both
                                        // orientations as two entries. For EPPs, AlongShip gives
                                        // (across, along) on transversely stiffened plating and
                                        // (along, across) otherwise, and AcrossShip gives the
                                        // reverse; any other direction adds nothing.
                                        switch (wheelLoad.MovingDirection)
                                        {
                                            case CsisModel.Enums.WheelLoadMovingDirectionEnum.Free:
                                                epp.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAcrossVehicle, wheelLoad.LoadAreaAlongVehicle));
                                                epp.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAlongVehicle, wheelLoad.LoadAreaAcrossVehicle));
                                                break;
                                            case CsisModel.Enums.WheelLoadMovingDirectionEnum.AlongShip:
                                                if (epp.IsTransverselyStiffened == true)
                                                {
                                                    epp.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAcrossVehicle, wheelLoad.LoadAreaAlongVehicle));
                                                }
                                                else
                                                {
                                                    epp.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAlongVehicle, wheelLoad.LoadAreaAcrossVehicle));
                                                }
                                                break;
                                            case CsisModel.Enums.WheelLoadMovingDirectionEnum.AcrossShip:
                                                if (epp.IsTransverselyStiffened == true)
                                                {
                                                    epp.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAlongVehicle, wheelLoad.LoadAreaAcrossVehicle));
                                                }
                                                else
                                                {
                                                    epp.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAcrossVehicle, wheelLoad.LoadAreaAlongVehicle));
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                            // For stiffeners AlongShip uses (along, across) and AcrossShip uses
                            // (across, along), whatever the plate's stiffening direction.
                            foreach (PrStiffener stiffener in p.AllPrStiffeners)
                            {
                                double lcp = p.Panel.curLen(stiffener.LCP.Position);
                                if (lcp >= minPsi && lcp <= maxPsi)
                                {
                                    switch (wheelLoad.MovingDirection)
                                    {
                                        case CsisModel.Enums.WheelLoadMovingDirectionEnum.Free:
                                            stiffener.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAcrossVehicle, wheelLoad.LoadAreaAlongVehicle));
                                            stiffener.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAlongVehicle, wheelLoad.LoadAreaAcrossVehicle));
                                            break;
                                        case CsisModel.Enums.WheelLoadMovingDirectionEnum.AlongShip:
                                            stiffener.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAlongVehicle, wheelLoad.LoadAreaAcrossVehicle));
                                            break;
                                        case CsisModel.Enums.WheelLoadMovingDirectionEnum.AcrossShip:
                                            stiffener.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAcrossVehicle, wheelLoad.LoadAreaAlongVehicle));
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }

                            // Transverse stiffeners and their spans use the opposite order to
                            // stiffeners: AlongShip gives (across, along) and AcrossShip gives
                            // (along, across).
                            foreach (PrTransverseStiffener trStiffener in p.AllPrTransverseStiffeners)
                            {
                                double lcp = p.Panel.curLen(trStiffener.LCP.Position);
                                if (lcp >= minPsi && lcp <= maxPsi)
                                {
                                    switch (wheelLoad.MovingDirection)
                                    {
                                        case CsisModel.Enums.WheelLoadMovingDirectionEnum.Free:
                                            trStiffener.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAcrossVehicle, wheelLoad.LoadAreaAlongVehicle));
                                            trStiffener.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAlongVehicle, wheelLoad.LoadAreaAcrossVehicle));
                                            break;
                                        case CsisModel.Enums.WheelLoadMovingDirectionEnum.AlongShip:
                                            trStiffener.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAcrossVehicle, wheelLoad.LoadAreaAlongVehicle));
                                            break;
                                        case CsisModel.Enums.WheelLoadMovingDirectionEnum.AcrossShip:
                                            trStiffener.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAlongVehicle, wheelLoad.LoadAreaAcrossVehicle));
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                // Spans are tested on their own LCP, so a span can receive the
                                // load even when its transverse stiffener's LCP lies outside the
                                // stretch.
                                foreach (PrStiffenerSpan span in trStiffener.StiffenerSpans)
                                {
                                    lcp = p.Panel.curLen(span.LCP.Position);
                                    if (lcp >= minPsi && lcp <= maxPsi)
                                    {
                                        switch (wheelLoad.MovingDirection)
                                        {
                                            case CsisModel.Enums.WheelLoadMovingDirectionEnum.Free:
                                                span.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAcrossVehicle, wheelLoad.LoadAreaAlongVehicle));
                                                span.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAlongVehicle, wheelLoad.LoadAreaAcrossVehicle));
                                                break;
                                            case CsisModel.Enums.WheelLoadMovingDirectionEnum.AlongShip:
                                                span.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAcrossVehicle, wheelLoad.LoadAreaAlongVehicle));
                                                break;
                                            case CsisModel.Enums.WheelLoadMovingDirectionEnum.AcrossShip:
                                                span.WheelLoads.Add(new PrWheelLoad(wheelLoad, wheelLoadArea, wheelLoad.LoadAreaAlongVehicle, wheelLoad.LoadAreaAcrossVehicle));
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
