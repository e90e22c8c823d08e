using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// Represent the interface method PrCrossSection.
    /// </summary>
    public partial class PrCrossSection : MAnalysisObject, IPcStructurePart
    {
        #region Properties

        public List<PrPlate> IndependentTankPrPlates
        {
            get { return prPanels.SelectMany(prPanel => prPanel.IndependentTankPrPlates).ToList(); }
        }

        /// <returns>All the stiffeners (including bracket stiffeners) within this cross section</returns>
        public List<PrStiffener> AllPrStiffeners
        {
            get
            {
                //cached, as this may be computationally expensive
                if (_allStiffener == null)
                {
                    _allStiffener = new List<PrStiffener>();
                    _allStiffener = prPanels.SelectMany(prPanel => prPanel.AllPrStiffeners).ToList();
                }

                return _allStiffener;
            }
        }

        public List<PrStiffener> prStiffeners => prPanels.SelectMany(prPanel => prPanel.prStiffeners).ToList();

        public List<PrStiffener> IndependentTankPrStiffeners
        {
            get { return prPanels.SelectMany(prPanel => prPanel.IndependentTankPrStiffeners).ToList(); }
        }

        /// <returns>All the transverse stiffeners (including stiffeners between two collinear panels) within this cross section</returns>
        public List<PrTransverseStiffener> AllPrTransverseStiffeners
        {
            get
            {
                return prPanels.SelectMany(prPanel => prPanel.AllPrTransverseStiffeners).ToList();
            }
        }

        public List<PrTransverseStiffener> prTransverseStiffeners => prPanels.SelectMany(prPanel => prPanel.prTransverseStiffeners).ToList();

        public List<PrTransverseStiffener> IndependentTankPrTransverseStiffeners
        {
            get { return prPanels.SelectMany(prPanel => prPanel.IndependentTankPrTransverseStiffeners).ToList(); }
        }

        /// <summary>
        /// Computes and Stores Calculation values to avoid recalculation
        /// <para> eg. CrossSection >GroupSegmentsByPositionCode</para>
        /// </summary>
        public void PrecomputeAndStoreCalculationValues()
        {
            // This does nothing when no cross section is attached.
            if (_crossSection != null)
                _crossSection.GroupSegmentsByPositionCode();
        }

        /// <summary>
        /// Check whether if cross section is within midship.
        /// This region is defined based on ship lengths Lbp and L.
        /// Back = Lbp - 0.7 * L;
        /// Front = Lbp - 0.3 * L;
        /// </summary>
        public bool IsWithinMidshipArea()
        {
            // The window runs from Lbp - 0.7L to Lbp - 0.3L, scaled to mm so it compares with the
            // frame positions used below.
            var midShipAreaBack =
                (_hullModelShip.MainDimensions.Lbp - 0.7 * _hullModelShip.MainDimensions.L) * 1000; //meters to mm
            var midShipAreaFront =
                (_hullModelShip.MainDimensions.Lbp - 0.3 * _hullModelShip.MainDimensions.L) * 1000; //meters to mm

            // Any single extent that overlaps the window is enough to return true.
            foreach (var extent in _crossSection.Extents)
            {
                var xStart = HullModelShip.FrameTable.GetPosOfFrameNo(extent.FromFrameNo);
                var xEnd = HullModelShip.FrameTable.GetPosOfFrameNo(extent.ToFrameNo);

                // The frame range counts as midship only if it overlaps the window by a positive
                // length, so a range that only touches an end does not count. Example: Lbp 200 m
                // and L 190 m give a window from 67000 to 143000 mm.
                if (Math.Min(midShipAreaFront, xEnd) - Math.Max(midShipAreaBack, xStart) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns whether the cross section has an inner bottom or not
        /// </summary>
        public bool HasInnerBottom
        {
            get { return CrossSectionUtils.GetCrossSectionInnerBottom(CrossSection); }
        }

        /// <summary>
        /// Gets the cross sectional area of the cross section
        /// </summary>
        public double CrossSectionalArea
        {
            get
            {
                // Returns 0 when there is no cross section or no hull girder analysis object for
                // it.
                if (_crossSection == null)
                    return 0.0;
                var hgCrossSection = _crossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
                if (hgCrossSection == null)
                    return 0.0;
                return hgCrossSection.Area;
            }
        }

        /// <summary>
        /// The number of continuous decks within the cross  section
        /// </summary>
        public int NumberOfContinuousDecks
        {
            get
            {
                // The deck count is computed once on first read and then reused.
                if (!_numberOfContinuousDecks.HasValue)
                {
                    _numberOfContinuousDecks = CrossSectionUtils.GetCrossSectionNumberOfContinuousDecks(_crossSection,
                        _hullModelShip.GeneralShipData.gt3ContDecks);
                }

                return _numberOfContinuousDecks.Value;
            }
        }

        #endregion

        #region Input properties overridden by the user

        /// <summary>
        /// Indicates wether the default  value se se shuld be used, or the overridden.
        /// </summary>
        public bool IsTierNumberOverridden
        {
            get { return _isTierNumberOverridden; }
            set { _isTierNumberOverridden = value; }
        }

        /// <summary>
        /// The tier number overridden.
        /// </summary>
        public int TierNumberOverridden
        {
            get { return _tierNumberOverridden; }
            set { _tierNumberOverridden = value; }
        }

        /// <summary>
        /// Indicates wether the default  value se se shuld be used, or the overridden.
        /// </summary>
        public bool IsDeckHouseBreadthOverridden
        {
            get { return _isDeckHouseBreadthOverridden; }
            set { _isDeckHouseBreadthOverridden = value; }
        }

        /// <summary>
        /// The deckhous breadth been overridden.
        /// </summary>
        public double DeckHouseBreadthOverridden
        {
            get { return _deckHouseBreadthOverridden; }
            set { _deckHouseBreadthOverridden = value; }
        }

        /// <summary>
        /// Indicates wether the default  value se se shuld be used, or the overridden.
        /// </summary>
        public bool IsHatchCoamingBreadthOverridden
        {
            get { return _isHatchCoamingBreadthOverridden; }
            set { _isHatchCoamingBreadthOverridden = value; }
        }

        /// <summary>
        /// The Hatch coaming breadth been overridden.
        /// </summary>
        public double HatchCoamingBreadthOverridden
        {
            get { return _hatchCoamingBreadthOverridden; }
            set { _hatchCoamingBreadthOverridden = value; }
        }

        /// <summary>
        /// Indicates wether the default  value se se shuld be used, or the overridden.
        /// </summary>
        public bool IsBreadthOverridden
        {
            get { return _isBreadthOverridden; }
            set { _isBreadthOverridden = value; }
        }

        /// <summary>
        /// The breadth been overridden.
        /// </summary>
        public double BreadthOverridden
        {
            get { return _breadthOverridden; }
            set { _breadthOverridden = value; }
        }

        /// <summary>
        /// Should the shear flow be set to zero
        /// </summary>
        public bool SetShearFlowToZero
        {
            get { return _setShearFlowToZero; }
            set { _setShearFlowToZero = value; }
        }

        #endregion

        /// <summary>
        /// get the Level 3 segment which is on the highest Z position.
        /// </summary>
        /// <returns>The location of highest z</returns>
        public double PolarClassBottomRegionUpperZ
        {
            get
            {
                // 0.01 is the floor for the result when no segment qualifies, and is also returned
                // as-is when there is no cross section.
                var upperZ = 0.01;

                if (_crossSection == null)
                    return upperZ;

                var highZ = 0.01;

                var segments = new List<MSegment>();
                // Keel, outer bottom and bilge segments all go into one list, so the scan below
                // looks at them together rather than by type.
                CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.Keel, MEnumLevel2.Undefined, segments);
                var lowestPlateZ = 0.01;
                CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.GBOTTOM, MEnumLevel2.Undefined, segments);
                CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.BILGE, MEnumLevel2.Undefined, segments);

                // Only segments fully on the non-negative Y side are used, taken from the lowest
                // start Z up, with ties broken by Y.
                var orderedSegments = segments
                    .Where(segm => segm.StartPoint.Y >= 0 && segm.EndPoint.Y >= 0)
                    .OrderBy(segm => segm.StartPoint.Z)
                    .ThenBy(segm => segm.StartPoint.Y);

                // The first segment whose slope passes 7 degrees ends the scan, so segment order
                // decides the result.
                foreach (MSegment segm in orderedSegments)
                {
                    var orientationAtStart = segm.OrientationAtStart();
                    var orientationAtEnd = segm.OrientationAtEnd();

                    // Both ends are steeper than 7 degrees, so the limit is taken at the segment's
                    // lower end.
                    if (orientationAtStart > 7 * Math.PI / 180 && orientationAtEnd > 7 * Math.PI / 180)
                    {
                        highZ = Math.Min(segm.StartPoint.Z, segm.EndPoint.Z);
                        // 0.4 is added on top of the height where the 7-degree slope is reached.
                        return (Math.Max(lowestPlateZ, highZ)) + 0.4;

                    }
                    else if (orientationAtStart <= 7 * Math.PI / 180 && orientationAtEnd > 7 * Math.PI / 180)
                    {
                        var radisu = segm.Radius;
                        var angle = 7 * Math.PI / 180 - orientationAtStart;
                        highZ = segm.StartPoint.Z + radisu * (1 - Math.Cos(angle));
                        return (Math.Max(lowestPlateZ, highZ)) + 0.4;
                    }
                    else if (orientationAtEnd <= 7 * Math.PI / 180 && orientationAtStart > 7 * Math.PI / 180)
                    {
                        var radisu = segm.Radius;
                        var angle = 7 * Math.PI / 180 - orientationAtEnd;
                        highZ = segm.EndPoint.Z + radisu * (1 - Math.Cos(angle));
                        return (Math.Max(lowestPlateZ, highZ)) + 0.4;
                    }
                }

                // If no segment reaches 7 degrees, the result is the 0.01 floor plus 0.4.
                return (Math.Max(lowestPlateZ, highZ)) + 0.4;

            }
        }

        public bool IsWithinCylindricalPartOfShip { get; set; }
        public bool IsMidshipCrossSection { get; set; }
        public bool IcreasedPermHGStressOutsideMidshipRegion { get; set; }

        List<IPcStiffener> IPcStructurePart.PcStiffeners
        {
            //This is defined abstract in MStructurePart, but not used.
            get { throw new NotSupportedException(); }
        }

        List<IPcPlate> IPcStructurePart.PcPlates
        {
            get
            {
                var list = new List<IPcPlate>();
                foreach (PrPlate prPlate in AllPrPlates)
                    list.Add(prPlate);
                return list;
            }
        }

        /// <summary>
        /// True if this is a transvers bulkhead - specifies if transvers bulkheads are treaded taken into account when calculating EPPClass
        /// </summary>
        public bool IsTranverseBulkHead => false;

        public List<IPcWeightSummary> PcWeightSummaries
        {
            //This is defined abstract in MStructurePart, but not used.
            get { throw new NotSupportedException(); }
        }

        public double WeightTotal
        {
            //This is defined abstract in MStructurePart, but not used.
            get { throw new NotSupportedException(); }
        }
        public void CalculateWeightSummary()
        {
            //This is defined abstract in MStructurePart, but not used.
            throw new NotSupportedException();
        }

        public void CreateCapacityModels()
        {
            if (_crossSection == null)
                return;

            // Panels that fail validation are dropped. IsValid is given Messages as it checks each
            // panel.
            _prPanles = _crossSection.Panels.Select(panel => new PrPanel(panel, this, true)).Where(prPanel => prPanel.IsValid(Messages)).ToList();
        }

        /// <summary>
        /// Calculates, returns and stores the required thickness of a special bilge adjacent plate. It's thickness is set according to the biggest of the two adjacent plates.
        /// </summary>
        public void GetBilgeAdjacentPlateRequiredThickness(double positionY, out double requiredThickness, out string thicknessSource)
        {
            // The two thicknesses and their sources are worked out on the first call only. Later
            // calls reuse them, whatever positionY is passed.
            if (!_isBilgeAdjacentPlateReqThickenssCalculated)
            {
                PrPlate portSideBottomPlate, SideAtPortSide, SeaSideBottomPlate, SideAtSeaSide;
                //Get the special bilge adjacent plate thicknesses
                GetBilgeAdjacentPlates(out portSideBottomPlate, out SideAtPortSide, out SeaSideBottomPlate, out SideAtSeaSide);

                //set the thickness values to be the biggest of the two values
                if (portSideBottomPlate != null && SideAtPortSide != null)
                {
                    // On a tie, the bottom plate is used as the source.
                    if (portSideBottomPlate.RequiredThicknessYielding >= SideAtPortSide.RequiredThicknessYielding)
                    {
                        _thicknessAtPortSide = portSideBottomPlate.RequiredThicknessYielding;
                        _sourceAtPortSide = "Bottom";
                    }
                    else
                    {
                        _thicknessAtPortSide = SideAtPortSide.RequiredThicknessYielding;
                        _sourceAtPortSide = "Side";
                    }
                }

                // A symmetric section copies the port-side result to the sea side, so the sea-side
                // plates are never looked up.
                if (!_crossSection.IsSymmetric)
                {
                    if (SeaSideBottomPlate != null && SideAtSeaSide != null)
                    {
                        if (SeaSideBottomPlate.RequiredThicknessYielding >= SideAtSeaSide.RequiredThicknessYielding)
                        {
                            _thicknessAtSeaSide = SeaSideBottomPlate.RequiredThicknessYielding;
                            _sourceAtSeaSide = "Bottom";
                        }
                        else
                        {
                            _thicknessAtSeaSide = SideAtSeaSide.RequiredThicknessYielding;
                            _sourceAtSeaSide = "Side";
                        }
                    }
                }
                else
                {
                    _thicknessAtSeaSide = _thicknessAtPortSide;
                    _sourceAtSeaSide = _sourceAtPortSide;
                }

                _isBilgeAdjacentPlateReqThickenssCalculated = true;
            }

            //give back the thickness and source strings
            if (positionY < 0 && !_crossSection.IsSymmetric)
            {
                requiredThickness = _thicknessAtSeaSide;
                thicknessSource = _sourceAtSeaSide;
            }
            else
            {
                requiredThickness = _thicknessAtPortSide;
                thicknessSource = _sourceAtPortSide;
            }
        }

        /// <summary>
        /// returns the bottom and side plates as the specialBilge adjcacent plate thickness is drived from the smaller of them, which is in higher valued positions.
        /// </summary>
        public void GetBilgeAdjacentPlates(out PrPlate BottomAtPortSide, out PrPlate SideAtPortSide, out PrPlate BottomAtSeaSide, out PrPlate SideAtSeaSide)
        {
            BottomAtPortSide = null;
            SideAtPortSide = null;
            BottomAtSeaSide = null;
            SideAtSeaSide = null;
            // Each plate is offered to both the port and the sea choosers, and each chooser keeps
            // the plate that best matches its own side.
            foreach (PrPanel prPanel in prPanels)
            {
                foreach (PrPlate prPlate in prPanel.prPlates)
                {
                    if (PrUtils.IsBottom(prPlate.Level1Position, prPlate.Level2Position))
                    {
                        BottomAtPortSide = ChooseBottomPlate(BottomAtPortSide, prPlate, true);
                        if (!_crossSection.IsSymmetric)
                        {
                            BottomAtSeaSide = ChooseBottomPlate(BottomAtSeaSide, prPlate, false);
                        }
                    }
                    else if (PrUtils.IsSide(prPlate.Level1Position, prPlate.Level2Position))
                    {
                        SideAtPortSide = ChooseSidePlate(SideAtPortSide, prPlate, true);
                        if (!_crossSection.IsSymmetric)
                        {
                            SideAtSeaSide = ChooseSidePlate(SideAtSeaSide, prPlate, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// it chooses between actual and candidate based on the beginning and end positions to mach the part of the cross section.
        /// </summary>
        /// <returns>The plate that is located to the higher Y postion</returns>
        private PrPlate ChooseBottomPlate(PrPlate actual, PrPlate candidate, bool positive)
        {
            if (actual == null)
            {
                return candidate;
            }

            // Port side keeps the bottom plate that reaches furthest to positive Y. On a tie, the
            // plate already held wins.
            if (positive)
            {
                double actualMinY = Math.Max(actual.Plate.StartPoint.Y, actual.Plate.EndPoint.Y);
                double candidateMinY = Math.Max(candidate.Plate.StartPoint.Y, candidate.Plate.EndPoint.Y);
                return actualMinY >= candidateMinY ? actual : candidate;
            }
            else
            {
                double actualMaxY = Math.Min(actual.Plate.StartPoint.Y, actual.Plate.EndPoint.Y);
                double candidateMaxY = Math.Min(candidate.Plate.StartPoint.Y, candidate.Plate.EndPoint.Y);
                return actualMaxY <= candidateMaxY ? actual : candidate;
            }
        }

        /// <summary>
        /// it chooses between actual and candidate based on the beginning and end positions to mach the part of the cross section.
        /// </summary>
        /// <returns>The plate that is located to the higher Y postion</returns>
        private PrPlate ChooseSidePlate(PrPlate actual, PrPlate candidate, bool positive)
        {
            // A side plate counts only if it lies wholly on the requested side of the centreline.
            // Y = 0 belongs to the port side.
            if ((positive && candidate.Plate.StartPoint.Y >= 0 && candidate.Plate.EndPoint.Y >= 0) || (!positive && candidate.Plate.StartPoint.Y < 0 && candidate.Plate.EndPoint.Y < 0))
            {
                if (actual == null)
                {
                    return candidate;
                }

                // Among matching side plates, the one reaching lowest in Z is kept. On a tie, the
                // plate already held wins.
                double actualMinZ = Math.Min(actual.Plate.StartPoint.Z, actual.Plate.EndPoint.Z);
                double candidateMinZ = Math.Min(candidate.Plate.StartPoint.Z, candidate.Plate.EndPoint.Z);
                return actualMinZ <= candidateMinZ ? actual : candidate;
            }

            return actual;
        }

        public void GetLowerTurnOfBilgeCoords(bool isPortSide, out double y, out double z)
        {
            var outerBottomSegments = new List<MSegment>();
            CrossSectionUtils.GetCrossSectionSegments(CrossSection, MEnumLevel1.GBOTTOM, MEnumLevel2.Undefined, outerBottomSegments);
            var outerBottomPoints = new List<MPoint>();
            foreach (var segment in outerBottomSegments)
            {
                outerBottomPoints.Add(segment.StartPoint);
                outerBottomPoints.Add(segment.EndPoint);
            }

            MPoint lowestOuterBottomPoint;
            if (isPortSide || CrossSection.IsSymmetric)
            {
                // The lowest outer bottom point with Y > 0 is taken. If there is none, it falls
                // back to the point (B/2 in mm, 0).
                lowestOuterBottomPoint = outerBottomPoints.Where(point => point.Y > 0)
                                                          .DefaultIfEmpty(new MPoint(1000.0 * HullModelShip.MainDimensions.B / 2.0, 0))
                                                          .OrderBy(point => point.Z)
                                                          .ThenBy(point => point.Y)
                                                          .First();
                // A symmetric section answers the sea side by mirroring the port-side Y.
                y = isPortSide ? lowestOuterBottomPoint.Y : -lowestOuterBottomPoint.Y;
            }
            else // in this case, the port and sea side cross sections differ
            {
                // Here the sea side is searched directly, falling back to (-B/2 in mm, 0). Among
                // equally low points, the one nearest the centreline wins.
                lowestOuterBottomPoint = outerBottomPoints.Where(point => point.Y < 0)
                                                          .DefaultIfEmpty(new MPoint(-1000.0 * HullModelShip.MainDimensions.B / 2.0, 0))
                                                          .OrderBy(point => point.Z)
                                                          .ThenBy(point => -point.Y) // the closest to center line
                                                          .First();
                y = lowestOuterBottomPoint.Y;
            }
            z = lowestOuterBottomPoint.Z;
        }

        public int IncrementEPPCount()
        {
            _EPPCount ++;
            return _EPPCount;
        }

        /// <summary>
        /// Check if upper deck has recess.
        /// </summary>
        public bool HasRecessUpperDeck(out MNode deckNode, out MNode recessNode, out MPanel panel)
        {
            deckNode = null;
            recessNode = null;
            panel = null;

            double deckY, deckZ;
            // The search starts at the node within 0.0001 of the deck corner. If no node is there,
            // there is no recess.
            GetDeckCorner(out deckY, out deckZ);

            MNode startNode = null;
            foreach (MNode node in CrossSection.Nodes)
            {
                if (node.Distance(deckY, deckZ) < 0.0001)
                {
                    startNode = node;
                    break;
                }
            }

            if (startNode == null)
                return false;

            deckNode = startNode;

            MNode prevNode = null;
            bool isHorizontal = true;
            MSegment prevSegment = null;

            List<MEnumLevel1> deckPos = new List<MEnumLevel1>
            {
                MEnumLevel1.UPPERDECK,
                MEnumLevel1.WEATHERDECK,
                MEnumLevel1.CentralDeckAfter,
                MEnumLevel1.CentralDeckFwd,
                MEnumLevel1.Tunnel,
                MEnumLevel1.LowerDeck,
                MEnumLevel1.STRDECK

            };

            // The walk runs toward the centreline while Y > 0 and is capped at 1000 steps, so a
            // looping topology cannot hang the call.
            int maxLoops = 1000;
            int avoidInfinity = 0;
            while (startNode.Y > 0 && avoidInfinity < maxLoops)
            {
                avoidInfinity++;

                List<MSegment> segmentDeck = new List<MSegment>();
                foreach (MEnumLevel1 position in deckPos)
                {
                    // prevSegment is passed in so the walk does not step back along the segment it
                    // just came from.
                    CrossSectionUtils.GetCrossSectionSegments(startNode, position, MEnumLevel2.Undefined, prevSegment,
                        segmentDeck);
                    if (segmentDeck.Any())
                    {
                        // Once a deck level matches, the list is cut down to that level only, so
                        // the rest of the walk stays on the same deck type.
                        deckPos.RemoveAll(pos => pos != position);
                        break;
                    }
                }

                if (!segmentDeck.Any())
                {
                    // Running out of deck before any inward step means the deck stayed horizontal,
                    // so there is no recess.
                    if (isHorizontal)
                        return false;
                    else
                    {
                        if (Math.Abs(startNode.Y) < 0.0001)
                            return false;

                        List<MSegment> segments = new List<MSegment>();
                        foreach (MSegment segment in startNode.Segments)
                            if (segment != prevSegment)
                                segments.Add(segment);

                        // A dead end off the centreline, after a step that ran neither up nor
                        // down, counts as a recess.
                        if (!segments.Any() && (Math.Abs(startNode.Y) > 0.0001))
                            return true;

                        foreach (MSegment segment in segments)
                        {
                            MNode node = segment.StartNode;
                            if (segment.StartNode == startNode)
                                node = segment.EndNode;

                            // Every branch leaving this node must drop down to count as a recess.
                            if (!IsRecess(startNode, node))
                                return false;
                        }

                        return true;

                    }
                }
                else
                {
                    prevSegment = segmentDeck[0];
                    // The panel of the last deck segment walked is what the caller gets back.
                    panel = prevSegment.Panel;
                    prevNode = startNode;

                    if (prevSegment.StartNode == startNode)
                    {
                        startNode = prevSegment.EndNode;
                    }
                    else
                    {
                        startNode = prevSegment.StartNode;
                    }


                    if (IsRecess(prevNode, startNode))
                    {
                        return true;
                    }
                    else
                    {
                        // Rising while not moving toward the centreline, or any drop that is not a
                        // recess, ends the search with no recess.
                        if (startNode.Z > prevNode.Z && Math.Abs(startNode.Y) >= Math.Abs(prevNode.Y))
                        {
                            return false;
                        }
                        else if (startNode.Z < prevNode.Z)
                        {
                            return false;
                        }
                        else
                        {
                            // A step that is level, or that rises toward the centreline, is
                            // remembered as the possible recess start.
                            isHorizontal = false;
                            recessNode = startNode;
                        }
                    }

                }


            }

            return false;
        }

        private static bool IsRecess(MNode nodePrev, MNode nodeNext)
        {
            // A recess step must drop in Z by at least 0.0001 and must not move closer to the
            // centreline.
            if (nodeNext.Z > nodePrev.Z ||
                Math.Abs(nodeNext.Z - nodePrev.Z) < 0.0001)
            {
                return false;
            }
            else if (Math.Abs(nodeNext.Y) < Math.Abs(nodePrev.Y))
            {
                return false;
            }

            return true;
        }
    }
}
