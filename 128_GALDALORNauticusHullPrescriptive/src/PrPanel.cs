/*
 * Wraps one cross-section panel for the prescriptive calculation. It builds plate,
 * longitudinal-stiffener and transverse-stiffener calculation objects for the panel. It also
 * answers geometric queries that map points or curve distances along the panel to segments,
 * plates, stiffeners, cut-outs, vehicle loads and shear-flow results. Most queries turn an MPoint
 * into a curve length with curLen and then scan the panel's collections, so positions are
 * distances along the panel curve in millimetres, as the shear-flow conversions show.
 * CreateCapacityModels must run before the wrapper lists, prPlates, EPP lookups, the bilge
 * stiffener properties or LocalScantlings are used. Position codes from CalculatePositionCodes
 * drive the stringer, deck-girder and corrugated-bulkhead checks, and its override warnings go
 * once per panel into the cross section's message log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFFacade;
using GALDALOR.ShipRules.Common;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    [RuleInterfaceVisible("PrPanel", "object", false, "The interface to panel")]
    public partial class PrPanel : MAnalysisObject, IPcPanel
    {
        /// <summary>
        /// The model panel that every query reads; curve lengths come from its curLen, and the
        /// scans walk its Plates, Stiffeners, TransverseStiffeners and Segments collections.
        /// </summary>
        private MPanel _panel;
        /// <summary>
        /// Owning cross section; it supplies the message log, rule category, inner-bottom height,
        /// symmetry flag and shear-flow result selection.
        /// </summary>
        private PrCrossSection _prCrossSection;
        private List<PrStiffenerGroup> _stiffenerGroups = new List<PrStiffenerGroup>();
        /// <summary>
        /// Bilge-end stiffeners found by GetBilgeEndLongitudinalStiffeners: the stiffener nearest
        /// each end of the bilge run, and its outer neighbour in AllPrStiffeners order. All four
        /// stay null when there is no bilge run or no EPP at its middle.
        /// </summary>
        private PrStiffener _bilgeStartStiffener;
        private PrStiffener _bilgeStartAdjStiffener;
        private PrStiffener _bilgeEndStiffener;
        private PrStiffener _bilgeEndAdjStiffener;
        /// <summary>
        /// Curve-distance spacing between the bilge start stiffener and the stiffener before it
        /// (S1), and between the bilge end stiffener and the stiffener after it (S2); written only
        /// when such a neighbour exists.
        /// </summary>
        private double _bilgeS1;
        private double _bilgeS2;
        /// <summary>
        /// True only when the panel has a BILGE run with no stiffening node well inside it, at most
        /// one longitudinal stiffener in its middle 60 %, and an EPP at its midpoint.
        /// </summary>
        private bool _isBilgePlatingWithoutLongStiffening;
        /// <summary>
        /// One-shot flags, so that each position-code override warning is added at most once per
        /// panel object, however often CalculatePositionCodes runs.
        /// </summary>
        private bool _bottomGirderOverrideWarningAdded;
        private bool _singleBottomGirderOverrideWarningAdded;
        /// <summary>
        /// Lazy cache behind EPPEndPositions; null means it has not been computed yet.
        /// </summary>
        private List<double> _EPPEndPositions;
        /// <summary>
        /// Lazy cache behind LocalScantlings. It is built once from the wrapper lists, so it
        /// reflects them only if it is first read after CreateCapacityModels.
        /// </summary>
        private List<PrLocalScantling> _localScantlings;

        /// <summary>
        /// Registers this object in the panel's AnalysisObjects, so each construction adds one
        /// entry there, and starts every wrapper list empty. prPlatesArray stays null until
        /// CreateCapacityModels runs; passing createCapacityModels as true does that build at once.
        /// </summary>
        public PrPanel(MPanel panel, PrCrossSection prCrossSection, bool createCapacityModels = false)
        {
            _panel = panel;
            _prCrossSection = prCrossSection;
            AnalysisObjectType = MEnumAnalysisObjectType.PrescriptiveCalc;
            panel.AnalysisObjects.Add(this);
            AllPrPlates = new List<PrPlate>();
            AllPrStiffeners = new List<PrStiffener>();
            AllPrTransverseStiffeners = new List<PrTransverseStiffener>();
            prStiffeners = new List<PrStiffener>();
            prTransverseStiffeners = new List<PrTransverseStiffener>();
            _EPPEndPositions = null;

            IndependentTankPrPlates = new List<PrPlate>();
            IndependentTankPrStiffeners = new List<PrStiffener>();
            IndependentTankPrTransverseStiffeners = new List<PrTransverseStiffener>();

            _bilgeStartStiffener = null;
            _bilgeStartAdjStiffener = null;
            _bilgeEndStiffener = null;
            _bilgeEndAdjStiffener = null;

            if (createCapacityModels)
            {
                CreateCapacityModels();
            }
        }

        public MPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        public PrCrossSection prCrossSection
        {
            get { return _prCrossSection; }
        }
        
        public List<PrPlate> AllPrPlates { get; private set; }
        /// <summary>
        /// Returns a new list copied from prPlatesArray on every read, so changes to it do not
        /// reach the panel. It needs CreateCapacityModels to have assigned the array, because
        /// ToList on a null array throws.
        /// </summary>
        public List<PrPlate> prPlates { get { return prPlatesArray.ToList(); } }
        /// <summary>
        /// Plates that are not independent-tank scantlings, in curve order. The All* lists hold
        /// every valid wrapper, and the prX and IndependentTankX lists split them by
        /// IsIndependentTankScantling.
        /// </summary>
        public PrPlate[] prPlatesArray { get; private set; }
        public List<PrPlate> IndependentTankPrPlates { get; private set; }
        public List<PrStiffener> AllPrStiffeners { get; private set; }
        public List<PrStiffener> prStiffeners { get; private set; }
        public List<PrStiffener> IndependentTankPrStiffeners { get; private set; }
        public List<PrTransverseStiffener> AllPrTransverseStiffeners { get; private set; }
        public List<PrTransverseStiffener> prTransverseStiffeners { get; private set; }
        public List<PrTransverseStiffener> IndependentTankPrTransverseStiffeners { get; private set; }
        /// <summary>
        /// Computed on first read and then kept, so later changes to the model's stiffeners or
        /// segments are not reflected.
        /// </summary>
        public List<double> EPPEndPositions
        {
            get { return _EPPEndPositions ?? (_EPPEndPositions = GetEPPEndPositions()); }
        }

        public string Name
        {
            get { return _panel.Name; }
        }

        public string ScriptId
        {
            // Yields an empty string rather than null when no panel is attached.
            get { return _panel == null ? "" : _panel.ScriptId; }
        }

        public bool IsBilgePlatingWithoutLongStiffening
        {
            get { return _isBilgePlatingWithoutLongStiffening; }
        }

        public PrStiffener BilgeStartStiffener
        {
            get { return _bilgeStartStiffener; }
        }

        public PrStiffener BilgeStartAdjStiffener
        {
            get { return _bilgeStartAdjStiffener; }
        }

        public PrStiffener BilgeEndStiffener
        {
            get { return _bilgeEndStiffener; }
        }

        public PrStiffener BilgeEndAdjStiffener
        {
            get { return _bilgeEndAdjStiffener; }
        }

        public double Bilge_S1
        {
            get { return _bilgeS1; }
        }

        public double Bilge_S2
        {
            get { return _bilgeS2; }
        }
        /// <summary>
        /// Curve length of the panel's end point; 0 when no panel is attached. IsValid compares
        /// this value with the summed plate breadths.
        /// </summary>
        public double Lenght
        {
            get 
            { 
                if (Panel == null)
                {
                    return 0;
                }
                return Panel.curLen(Panel.EndPoint);
            }
        }

        /// <summary>
        /// Collects every local scantling once, in this order: each plate's EPPs, all longitudinal
        /// stiffeners, all transverse stiffeners, then each transverse stiffener's spans. The All*
        /// lists are used, so independent-tank items are included. The cast requires every span to
        /// be a PrStiffenerSpan.
        /// </summary>
        public List<PrLocalScantling> LocalScantlings
        {
            get
            {
                if( _localScantlings == null )
                {
                    _localScantlings = new List<PrLocalScantling>();

                    foreach( PrPlate plate in AllPrPlates )
                    {
                        _localScantlings.AddRange( plate.EPPs );
                    }

                    _localScantlings.AddRange( AllPrStiffeners );
                    _localScantlings.AddRange( AllPrTransverseStiffeners );
                    foreach( var transverseStiffener in AllPrTransverseStiffeners )
                    {
                        foreach( var stiffenerSpan in transverseStiffener.StiffenerSpans )
                        {
                            _localScantlings.Add( (PrStiffenerSpan)stiffenerSpan );
                        }
                    }
                }

                return _localScantlings;
            }
        }

        public double DistanceFromBLToBulkheadMidHeight
        {
            get
            {
                return Panel.DistanceFromBLToMidHieightOfBulkhead;
            }
        }

        #region IPcPanel
        /// <summary>
        /// Builds a new list on every read holding each plate wrapper, independent-tank ones
        /// included, typed for the panel-calculation interface.
        /// </summary>
        public List<IPcPlate> PcPlates
        {
            get
            {
                var allPcPlates = new List<IPcPlate>();
                foreach (var panelPlate in AllPrPlates)
                {
                    allPcPlates.Add(panelPlate);
                }
                return allPcPlates;
            }
        }

        /// <summary>
        /// The cross section serves as the structure part for the panel-calculation interface.
        /// </summary>
        public IPcStructurePart PcStructurePart
        {
            get
            {
                return prCrossSection;
            }
        }

        public List<PrStiffenerGroup> StiffenerGroups
        {
            get { return _stiffenerGroups; }
            set { _stiffenerGroups = value; }
        }
        #endregion

        /// <summary>
        /// Builds the wrappers in three passes: longitudinal stiffeners not flagged ExcludeFromPr,
        /// then transverse stiffeners, then plates. Each wrapper is checked against the cross
        /// section's message log and dropped if invalid, then sorted by the curve length of its
        /// position or start point, so list order follows the panel from start to end. The bilge
        /// search runs last because it needs the plates for GetEPP and the sorted stiffener list to
        /// find neighbours.
        /// </summary>
        public void CreateCapacityModels()
        {
            if (_panel == null)
            {
                return;
            }

            // IsValid may add messages for rejected stiffeners. The curve-distance ordering is
            // what GetBilgeEndLongitudinalStiffeners relies on when it takes index i-1 and i+1 as
            // neighbours.
            AllPrStiffeners = _panel.Stiffeners
                .Where(s => !s.ExcludeFromPr)
                .Select(stiffener => new PrStiffener(stiffener, this, true))
                .Where(prStiffener => prStiffener.IsValid(prCrossSection.Messages))
                .OrderBy(prStiffener => Panel.curLen(prStiffener.Stiffener.Position))
                .ToList();

            // Split by IsIndependentTankScantling: the plain list keeps hull scantlings and the
            // second list the independent-tank ones, while AllPrStiffeners keeps both.
            prStiffeners = AllPrStiffeners.Where(b => !(b.IsIndependentTankScantling)).ToList();
            IndependentTankPrStiffeners = AllPrStiffeners.Where(b => b.IsIndependentTankScantling).ToList();

            AllPrTransverseStiffeners = _panel.TransverseStiffeners
                .Select(transverseStiffener => new PrTransverseStiffener(transverseStiffener, this, true))
                .Where(prTransverseStiffener => prTransverseStiffener.IsValid(prCrossSection.Messages))
                .OrderBy(prTransverseStiffener =>Panel.curLen(prTransverseStiffener.Stiffener.StartPoint))
                .ToList();

            prTransverseStiffeners = AllPrTransverseStiffeners.Where(b => !(b.IsIndependentTankScantling)).ToList();
            IndependentTankPrTransverseStiffeners = AllPrTransverseStiffeners.Where(b => b.IsIndependentTankScantling).ToList();

            AllPrPlates = _panel.Plates
                .Select(plate => new PrPlate(plate, this, true))
                .Where(prPlate => prPlate.IsValid(prCrossSection.Messages))
                .OrderBy(prPlate => Panel.curLen(prPlate.Plate.StartPoint))
                .ToList();

            // Only the plates are stored as an array; prPlates copies it to a list on every read.
            prPlatesArray = AllPrPlates.Where(b => !(b.IsIndependentTankScantling)).ToArray();
            IndependentTankPrPlates = (AllPrPlates.Where(b => b.IsIndependentTankScantling).ToList());

            GetBilgeEndLongitudinalStiffeners();
        }

        /// <summary>
        /// Derives the boundaries that divide the panel into EPPs: stiffener positions and hard
        /// points along the curve, sorted and de-duplicated, with 0 and the panel end added when
        /// missing. Example: a 3000 mm panel with stiffeners at 700 and 1400, a knuckle at 2100 and
        /// neither end a hard point gives 0, 700, 1400, 2100, 3000 and a model warning. Returns an
        /// empty list when no panel is attached.
        /// </summary>
        private List<double> GetEPPEndPositions()
        {
            List<double> positions = new List<double>();

            if (_panel == null)
            {
                return positions;
            }

            GetStiffenerPositions(positions);
            GetHardPointPositions(positions);

            double endDistance = _panel.curLen(_panel.EndPoint);

            bool modelWarning = false;
            // 0 goes to the front and the end distance to the back, which keeps the list sorted as
            // long as every position lies on the panel.
            if (!PrUtils.DoubleListContains(positions, 0.0, 5))
            {
                modelWarning = true;
                positions.Insert(0, 0.0);
            }

            if (!PrUtils.DoubleListContains(positions, endDistance, 5))
            {
                modelWarning = true;
                positions.Add(endDistance);
            }

            // The added ends are passed through duplicate removal again, and a single warning for
            // this computation asks the user to check the EPPs at the panel ends.
            if (modelWarning)
            {
                PrUtils.DoubleListDeleteIdentical(positions, 5);
                prCrossSection.Messages.Add(new Message
                {
                    Text = "Model warning: Please verify panel '" + Name + "'",
                    Description = "Check generated EPPs towards start and end of panel.",
                    Type = MessageType.Warning
                });
            }

            return positions;
        }

        /// <summary>
        /// Appends the curve length of every stiffener that has a position, then sorts and
        /// de-duplicates the whole list, so entries the caller already put in are merged as well.
        /// </summary>
        public void GetStiffenerPositions(List<double> positions)
        {
            if (_panel == null)
            {
                return;
            }

            if (positions == null)
            {
                return;
            }

            positions.AddRange(_panel.Stiffeners.Where(stiffener => stiffener.Position != null).Select(stiffener => _panel.curLen(stiffener.Position)));
            PrUtils.DoubleListSort(positions);
            PrUtils.DoubleListDeleteIdentical(positions, 5);
        }

        /// <summary>
        /// Walks the segments in list order, testing the first segment's start node and every
        /// segment's end node, which visits each node once when the segments form one ordered
        /// chain. The curve lengths of hard points are appended, then the list is sorted and
        /// de-duplicated.
        /// </summary>
        public void GetHardPointPositions(List<double> positions)
        {
            if (_panel == null)
            {
                return;
            }

            if (positions == null)
            {
                return;
            }

            bool firstSegment = true;
            foreach (MSegment segment in _panel.Segments)
            {
                if (firstSegment)
                {
                    if (IsHardPoint(segment.StartNode))
                    {
                        positions.Add(_panel.curLen(segment.StartNode));
                    }
                    firstSegment = false;
                }

                if (IsHardPoint(segment.EndNode))
                {
                    positions.Add(_panel.curLen(segment.EndNode));
                }
            }

            PrUtils.DoubleListSort(positions);
            PrUtils.DoubleListDeleteIdentical(positions, 5);
        }

        /// <summary>
        /// A node is a hard point unless it joins exactly two non-RuleOver segments that continue
        /// almost straight. Both direction vectors point away from the node, so a straight run
        /// gives about 180 degrees. Above 160 the node is smooth: a 170-degree knuckle is not a
        /// hard point, but a 150-degree one is.
        /// </summary>
        private bool IsHardPoint(MNode node)
        {
            if (node == null)
            {
                return false;
            }

            // count segments connected to node
            List<MSegment> nodeSegs = node.Segments.Where(segment => segment != null && segment.Level1Position != MEnumLevel1.RuleOver).ToList();
            // RuleOver segments are ignored. A free end (one segment) or a joint of three or more
            // segments is always a hard point.
            if (nodeSegs.Count != 2) // make sure that nr of segments is 2
            {
                return true;
            }

            // make sure that segments are not parallel
            Vector v1 = GetSegmentDirectionVector(nodeSegs[0], node);
            Vector v2 = GetSegmentDirectionVector(nodeSegs[1], node);
            // If either direction cannot be built, the node is treated as hard.
            if (v1 == null || v2 == null)
            {
                return true;
            }
            double angle = v1.angle(v2);
            if (angle > 160)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Linear scan of EPPEndPositions for the entry nearest the given curve distance; it
        /// returns that position, not the gap. The first of two equally near entries wins, and an
        /// empty list gives positive infinity.
        /// </summary>
        public double GetDistanceToHardPointClosestTo(double distance)
        {
            double distanceOut = double.PositiveInfinity;

            foreach (double eppEndPosition in EPPEndPositions)
            {
                if (Math.Abs(eppEndPosition - distance) < Math.Abs(distanceOut - distance))
                {
                    distanceOut = eppEndPosition;
                }
            }
            return distanceOut;
        }
        
        /// <summary>
        /// Returns a unit vector in the Y-Z plane pointing from the node into the segment, sampled
        /// 10 mm along the curve of the segment's own panel. Example: with the segment running from
        /// 1200 to 2000, a node at the start samples at 1210 and a node at the end samples at 1990.
        /// Returns null when the segment, node or panel is missing, or when the node is not one of
        /// the segment's ends.
        /// </summary>
        internal Vector GetSegmentDirectionVector(MSegment segment, MNode node)
        {
            if (segment == null)
            {
                return null;
            }

            if (node == null)
            {
                return null;
            }

            if (segment.StartNode != node && segment.EndNode != node)
            {
                return null;
            }

            if (segment.Panel == null)
            {
                return null;
            }

            // nodeDist is always the start node's distance. In the end-node branch, segEndDist is
            // the reference instead and the step goes back toward the start.
            double nodeDist = segment.Panel.curLen(segment.StartNode);
            double segEndDist = segment.Panel.curLen(segment.EndNode);
            double ds = 0;
            if (segment.StartNode == node)
            {
                // increase distance
                if (segEndDist > nodeDist)
                {
                    ds = nodeDist + 10;
                }
                else
                {
                    ds = nodeDist - 10;
                }
            }
            else
            {
                // decrease distance
                if (segEndDist > nodeDist)
                {
                    ds = segEndDist - 10;
                }
                else
                {
                    ds = segEndDist + 10;
                }
            }
            int pointPos = 0;
            MPoint endOfCalculation = new MPoint();
            // The sample point is located by curve distance measured from the panel's start node.
            segment.Panel.curNewPoint(segment.Panel.StartNode, ds, MEnumDistRef.DISTCURVE, endOfCalculation, ref pointPos);
            // X is set to zero so that the vector lies in the cross-section plane before it is
            // normalised.
            var v = new Vector(0, endOfCalculation.Y - node.Y, endOfCalculation.Z - node.Z);
            v.unit();
            return v;
        }

        /// <summary>
        /// Unit tangent at pos in the Y-Z plane, pointing toward increasing curve length. Normally
        /// it runs from pos to the point 10 mm further along. Within 10 mm (straight-line) of the
        /// panel end it runs from the point 10 mm before pos to pos, so the sample never passes the
        /// end. Returns null for a null position or a missing panel.
        /// </summary>
        public Vector GetDirectionVector(MPoint pos)
        {
            if (pos == null)
            {
                return null;
            }

            if (_panel == null)
            {
                return null;
            }

            MPoint p1 = null, p2 = null;

            double pl = _panel.curLen(pos);

            int nRetCode = 0;

            if (_panel.EndPoint.Distance(pos) > 10)
            {
                p1 = pos;
                p2 = new MPoint();
                _panel.curNewPoint(_panel.StartNode, pl + 10, MEnumDistRef.DISTCURVE, p2, ref nRetCode);
            }
            else
            {
                p1 = new MPoint();
                _panel.curNewPoint(_panel.StartNode, pl - 10, MEnumDistRef.DISTCURVE, p1, ref nRetCode);
                p2 = pos;
            }
            var v = new Vector(0, p2.Y - p1.Y, p2.Z - p1.Z);
            v.unit();
            return v;
        }

        /// <summary>
        /// A null point throws here, unlike the other point overloads, which return null or do
        /// nothing.
        /// </summary>
        public MSegment GetSegment(MPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            double pl = _panel.curLen(point);
            return GetSegment(pl);
        }

        public MSegment GetSegment(double pl)
        {
            if (_panel == null)
            {
                return null;
            }

            return _panel.GetSegment(pl);
        }

        /// <summary>
        /// Appends to the caller's list; nothing is added when no panel is attached.
        /// </summary>
        public void GetSegments(double sl, double el, List<MSegment> segments)
        {
            if (_panel != null)
            {
                _panel.GetSegments(sl, el, segments);
            }
        }

        /// <summary>
        /// Converts both points to curve lengths. A null argument or a missing panel leaves the
        /// list unchanged.
        /// </summary>
        public void GetSegments(MPoint sp, MPoint ep, List<MSegment> segments)
        {
            if (sp == null)
            {
                return;
            }

            if (ep == null)
            {
                return;
            }

            if (segments == null)
            {
                return;
            }

            if (_panel == null)
            {
                return;
            }

            double sl = _panel.curLen(sp);
            double el = _panel.curLen(ep);

            GetSegments(sl, el, segments);
        }

        public MPlate GetPlate(MPoint pos)
        {
            if (pos == null)
            {
                return null;
            }

            double pl = _panel.curLen(pos);

            return GetPlate(pl);
        }

        /// <summary>
        /// Returns the first plate in _panel.Plates whose curve range contains pl, widened by 0.01
        /// mm on each side, whichever way the plate runs. At a shared boundary both neighbours
        /// match, so the one listed first wins. Returns null when no plate matches.
        /// </summary>
        public MPlate GetPlate(double pl)
        {
            MPlate plate = null;

            for (int i = 0; i < _panel.Plates.Count && plate == null; i++)
            {
                MPlate curPlate = _panel.Plates[i];
                if (curPlate != null)
                {
                    if (curPlate.StartPoint != null)
                    {
                        if (curPlate.EndPoint != null)
                        {
                            double pl1 = _panel.curLen(curPlate.StartPoint);
                            double pl2 = _panel.curLen(curPlate.EndPoint);
                            if (pl + 0.01 >= Math.Min(pl1, pl2) && pl - 0.01 <= Math.Max(pl1, pl2))
                            {
                                plate = curPlate;
                            }
                        }
                    }
                }
            }

            return plate;
        }

        /// <summary>
        /// Appends every plate whose curve range overlaps [sl, el] by more than 1 mm, so plates
        /// that only touch an end of the range are left out.
        /// </summary>
        public void GetPlates(double sl, double el, List<MPlate> plates)
        {
            if (plates == null)
            {
                return;
            }

            foreach (MPlate plate in _panel.Plates)
            {
                double cd = plate.CurveDistance;
                double ecd = plate.getEndCurveDistance();
                if (PrUtils.GetOverlapLength(sl, el, cd, ecd) > 1)
                {
                    plates.Add(plate);
                }
            }
        }

        /// <summary>
        /// Point overload: any null argument or a missing panel leaves the list unchanged.
        /// </summary>
        public void GetPlates(MPoint sp, MPoint ep, List<MPlate> plates)
        {
            if (sp == null)
            {
                return;
            }

            if (ep == null)
            {
                return;
            }

            if (plates == null)
            {
                return;
            }

            if (_panel == null)
            {
                return;
            }

            double sl = _panel.curLen(sp);
            double el = _panel.curLen(ep);

            GetPlates(sl, el, plates);
        }

        /// <summary>
        /// Maps the model plates in the range to their wrappers; plates that have no wrapper
        /// because IsValid rejected them are skipped.
        /// </summary>
        public void GetPrPlates(MPoint sp, MPoint ep, ListPrPlate prPlates)
        {
            List<MPlate> slist = new List<MPlate>();
            GetPlates(sp, ep, slist);

            foreach (MPlate plate in slist)
            {
                PrPlate p = GetPrPlate(plate);
                if (p != null)
                {
                    prPlates.Add(p);
                }
            }
        }

        /// <summary>
        /// Returns the first transverse stiffener, in model order, whose curve range contains the
        /// point's curve length, ends included, with no tolerance.
        /// </summary>
        public MTransverseStiffener GetTransverseStiffener(MPoint pos)
        {
            if (pos == null)
            {
                return null;
            }

            double sl = _panel.curLen(pos);

            MTransverseStiffener stiffener = null;

            for (int i = 0; i < _panel.TransverseStiffeners.Count && stiffener == null; i++)
            {
                MTransverseStiffener ts = _panel.TransverseStiffeners[i];
                if (ts != null)
                {
                    if (ts.StartPoint != null)
                    {
                        if (ts.EndPoint != null)
                        {
                            double pl1 = ts.CurveDistance;
                            double pl2 = ts.getEndCurveDistance();
                            if (sl >= Math.Min(pl1, pl2) && sl <= Math.Max(pl1, pl2))
                            {
                                stiffener = ts;
                            }
                        }
                    }
                }
            }

            return stiffener;
        }

        /// <summary>
        /// Same search, and it also reports through spanAtPoint the first span from
        /// GetStiffenerSpans(false) whose range contains the position. spanAtPoint stays null when
        /// a stiffener matches but none of its spans does.
        /// </summary>
        public MTransverseStiffener GetTransverseStiffener(MPoint pos, out MTransverseStiffenerSpan spanAtPoint)
        {
            spanAtPoint = null;

            if (pos == null)
            {
                return null;
            }

            double sl = _panel.curLen(pos);

            MTransverseStiffener stiffener = null;

            for (int i = 0; i < _panel.TransverseStiffeners.Count && stiffener == null; i++)
            {
                MTransverseStiffener ts = _panel.TransverseStiffeners[i];
                if (ts?.StartPoint != null)
                {
                    if (ts.EndPoint != null)
                    {
                        double pl1 = ts.CurveDistance;
                        double pl2 = ts.getEndCurveDistance();
                        if (sl >= Math.Min(pl1, pl2) && sl <= Math.Max(pl1, pl2))
                        {
                            stiffener = ts;
                            foreach (MTransverseStiffenerSpan tsSpan in stiffener.GetStiffenerSpans(false))
                            {
                                double spanPl1 = tsSpan.CurveDistance;
                                double spanPl2 = tsSpan.getEndCurveDistance();
                                if (sl >= Math.Min(spanPl1, spanPl2) && sl <= Math.Max(spanPl1, spanPl2))
                                {
                                    spanAtPoint = tsSpan;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return stiffener;
        }

        /// <summary>
        /// Finds the model transverse stiffener covering the position, then its wrapper. Returns
        /// null when no stiffener covers the position or its wrapper was dropped in
        /// CreateCapacityModels. The wrapper loop does not stop at a match, so the last matching
        /// wrapper is returned.
        /// </summary>
        public PrTransverseStiffener GetPrTransverseStiffener(MPoint pos)
        {
            if (pos == null)
            {
                return null;
            }

            double pl = _panel.curLen(pos);

            MTransverseStiffener cts = null;

            for (int i = 0; i < _panel.TransverseStiffeners.Count && cts == null; i++)
            {
                MTransverseStiffener ts = _panel.TransverseStiffeners[i];
                if (ts != null)
                {
                    if (ts.StartPoint != null)
                    {
                        if (ts.EndPoint != null)
                        {
                            double pl1 = ts.CurveDistance;
                            double pl2 = ts.getEndCurveDistance();
                            if (pl >= Math.Min(pl1, pl2) && pl <= Math.Max(pl1, pl2))
                            {
                                cts = ts; // current transverse stiffener
                            }
                        }
                    }
                }
            }

            PrTransverseStiffener prTransverseStiffener = null;
            if (cts != null)
            {
                foreach (PrTransverseStiffener pts in AllPrTransverseStiffeners)
                {
                    if (pts.Stiffener == cts)
                    {
                        prTransverseStiffener = pts;
                    }
                }
            }
            return prTransverseStiffener;
        }

        /// <summary>
        /// Matches by a straight-line distance under 5 mm between the point and a stiffener
        /// position, not by curve length; the first such stiffener in model order is returned.
        /// </summary>
        public MStiffener GetLongitudinalStiffener(MPoint pos)
        {
            if (pos == null)
            {
                return null;
            }

            MStiffener stiffener = null;

            // Find stiffener on point.
            for (int i = 0; i < _panel.Stiffeners.Count && stiffener == null; i++)
            {
                MStiffener curStiff = _panel.Stiffeners[i];
                if (curStiff != null)
                {
                    if (curStiff.Position != null)
                    {
                        if (pos.Distance(curStiff.Position) < 5)
                        {
                            stiffener = curStiff;
                        }
                    }
                }
            }

            return stiffener;
        }

        /// <summary>
        /// Nearest stiffener by its CurveDistance property. 9.999e+100 is the starting distance, so
        /// null comes back only when the panel has no non-null stiffener. On a tie the earlier
        /// stiffener is kept.
        /// </summary>
        public MStiffener GetClosestLongitudinalStiffener(double curveDist)
        {
            if (_panel == null)
            {
                return null;
            }

            double minDist = 9.999e+100;
            MStiffener closestStiffener = null;

            foreach (MStiffener curStiff in _panel.Stiffeners)
            {
                if (curStiff != null)
                {
                    if (Math.Abs(curStiff.CurveDistance - curveDist) < minDist)
                    {
                        closestStiffener = curStiff;
                        minDist = Math.Abs(curStiff.CurveDistance - curveDist);
                    }
                }
            }

            return closestStiffener;
        }

        public MStiffener GetClosestLongitudinalStiffener(MPoint pos)
        {
            if (pos == null)
            {
                return null;
            }

            if (_panel == null)
            {
                return null;
            }

            double pl = _panel.curLen(pos);

            return GetClosestLongitudinalStiffener(pl);
        }

        /// <summary>
        /// Appends transverse stiffeners whose curve range overlaps [sl, el] by more than 5 mm; a
        /// stiffener touching the range for 5 mm or less is left out.
        /// </summary>
        public void GetTransverseStiffeners(double sl, double el, List<MTransverseStiffener> stiffeners)
        {
            if (stiffeners == null)
            {
                return;
            }

            foreach (MTransverseStiffener stiff in _panel.TransverseStiffeners)
            {
                if (stiff != null)
                {
                    double cd = stiff.CurveDistance;
                    double ecd = stiff.getEndCurveDistance();
                    if (PrUtils.GetOverlapLength(sl, el, cd, ecd) > 5)
                    {
                        stiffeners.Add(stiff);
                    }
                }
            }
        }

        public void GetTransverseStiffeners(MPoint sp, MPoint ep, List<MTransverseStiffener> stiffeners)
        {
            if (sp == null)
            {
                return;
            }

            if (ep == null)
            {
                return;
            }

            if (stiffeners == null)
            {
                return;
            }

            if (_panel == null)
            {
                return;
            }

            double sl = _panel.curLen(sp);
            double el = _panel.curLen(ep);

            GetTransverseStiffeners(sl, el, stiffeners);
        }

        /// <summary>
        /// Appends stiffeners whose curve distance lies in the closed range between sl and el; the
        /// bounds may come in either order.
        /// </summary>
        public void GetLongitudinalStiffeners(double sl, double el, List<MStiffener> stiffeners)
        {
            if (stiffeners == null)
            {
                return;
            }

            if (_panel == null)
            {
                return;
            }

            foreach (MStiffener stiffener in _panel.Stiffeners)
            {
                if (stiffener != null)
                {
                    if (stiffener.CurveDistance >= Math.Min(sl, el) && stiffener.CurveDistance <= Math.Max(sl, el))
                    {
                        stiffeners.Add(stiffener);
                    }
                }
            }
        }

        public void GetLongitudinalStiffeners(MPoint sp, MPoint ep, List<MStiffener> stiffeners)
        {
            if (sp == null)
            {
                return;
            }

            if (ep == null)
            {
                return;
            }

            if (stiffeners == null)
            {
                return;
            }

            if (_panel == null)
            {
                return;
            }

            double sl = _panel.curLen(sp);
            double el = _panel.curLen(ep);

            GetLongitudinalStiffeners(sl, el, stiffeners);
        }

        /// <summary>
        /// Appends cut-outs that overlap the range by more than 1 mm, the same rule GetPlates uses.
        /// </summary>
        public void GetCutOuts(double sl, double el, List<MCutOut> cutOuts)
        {
            if (cutOuts == null)
            {
                return;
            }

            foreach (MCutOut cutOut in _panel.Cutouts)
            {
                double cd = cutOut.CurveDistance;
                double ecd = cutOut.getEndCurveDistance();
                if (PrUtils.GetOverlapLength(sl, el, cd, ecd) > 1)
                {
                    cutOuts.Add(cutOut);
                }
            }
        }

        public void GetCutOuts(MPoint sp, MPoint ep, List<MCutOut> cutOuts)
        {
            if (sp == null)
            {
                return;
            }

            if (ep == null)
            {
                return;
            }

            if (cutOuts == null)
            {
                return;
            }

            if (_panel == null)
            {
                return;
            }

            double sl = _panel.curLen(sp);
            double el = _panel.curLen(ep);

            GetCutOuts(sl, el, cutOuts);
        }

        /// <summary>
        /// Radius of the segment at the point when that segment is circular; 0 for other forms and
        /// when no segment is found.
        /// </summary>
        public double GetRadius(MPoint pos)
        {
            if (pos == null)
            {
                return 0;
            }

            double radius = 0.0;

            MSegment segment = GetSegment(pos);
            if (segment != null)
            {
                if (segment.Form == MEnumForm.Circular)
                {
                    radius = segment.Radius;
                }
            }

            return radius;
        }

        public double GetRadius(double pl)
        {
            double radius = 0.0;

            MSegment segment = GetSegment(pl);
            if (segment != null)
            {
                if (segment.Form == MEnumForm.Circular)
                {
                    radius = segment.Radius;
                }
            }

            return radius;
        }

        /// <summary>
        /// Reads the unit shear force for a vertical shear force from the shear-flow points stored
        /// on the panel's segments. It looks for a consecutive point pair that brackets pl within 1
        /// mm and overlaps [sl, el] by more than 5 mm. There it snaps to a point within 1 mm or
        /// interpolates linearly, and returns true. If no pair qualifies, the nearest point's value
        /// seen so far stays in the output and the method returns false. Values are converted to
        /// N/m and divided by 1000.
        /// </summary>
        public bool GetUnitShearForceZ(double pl, double sl, double el, out double unitShearForceZ)
        {
            unitShearForceZ = 0.0;

            // The IsS11A flag selects which stored shear-flow result set is read; segments without
            // that result set are skipped.
            MEnumAnalysisObjectType anType = MEnumAnalysisObjectType.ShearFlow;
            if (_prCrossSection.IsS11A)
            {
                anType = MEnumAnalysisObjectType.ShearFlowS11A;
            }

            if (Panel == null)
            {
                return false;
            }
            bool found = false;
            double minDist = 9.999e+100;
            for (int i = 0; i < Panel.Segments.Count && !found; i++)
            {
                var points = Panel.Segments[i].GetAnalysisObject(anType) as MShearFlowPoints;
                if (points != null)
                {
                    for (int j = 0; j < points.Count() - 1 && !found; j++)
                    {
                        MShearFlowPoint point1 = points.Item(j);
                        MShearFlowPoint point2 = points.Item(j + 1);

                        double pos1 = point1.CurveDistance.ConvertTo(Length.Millimeter);
                        double pos2 = point2.CurveDistance.ConvertTo(Length.Millimeter);

                        double minPos = Math.Min(pos1, pos2);
                        double maxPos = Math.Max(pos1, pos2);

                        double overlap = PrUtils.GetOverlapLength(sl, el, minPos, maxPos);
                        // Example: pos1 = 1000 and pos2 = 2000 at 400 and 800 N/m, with pl = 1250,
                        // give 400 + 0.25 x 400 = 500 N/m, returned as 0.5.
                        if (pl > minPos - 1 && pl < maxPos + 1 && overlap > 5)
                        {
                            if (Math.Abs(pl - pos1) < 1)
                            {
                                unitShearForceZ = point1.UnitShearForceForFz1.ConvertTo(ForcePerUnitLength.NewtonPerMeter) / 1000.0;
                            }
                            else if (Math.Abs(pl - pos2) < 1)
                            {
                                unitShearForceZ = point2.UnitShearForceForFz1.ConvertTo(ForcePerUnitLength.NewtonPerMeter) / 1000.0;
                            }
                            else
                            {
                                if (Math.Abs(pos2 - pos1) > 0)
                                {
                                    double shearForce1 = point1.UnitShearForceForFz1.ConvertTo(ForcePerUnitLength.NewtonPerMeter);
                                    double shearForce2 = point2.UnitShearForceForFz1.ConvertTo(ForcePerUnitLength.NewtonPerMeter);
                                    if (pos2 > pos1)
                                    {
                                        unitShearForceZ = (shearForce1 + (pl - pos1) / (pos2 - pos1) * (shearForce2 - shearForce1)) / 1000.0;
                                    }
                                    else
                                    {
                                        // A reversed pair is interpolated from its lower-position
                                        // point, so the same formula holds whichever way the
                                        // points run.
                                        unitShearForceZ = (shearForce2 + (pl - pos2) / (pos1 - pos2) * (shearForce1 - shearForce2)) / 1000.0;
                                    }
                                }
                            }
                            found = true;
                        }
                        else
                        {
                            // Fallback: keeps the value of the single closest point over every
                            // pair examined so far; minDist carries across segments.
                            if (Math.Abs(pl - pos1) < minDist)
                            {
                                minDist = Math.Abs(pl - pos1);
                                unitShearForceZ = point1.UnitShearForceForFz1.ConvertTo(ForcePerUnitLength.NewtonPerMeter) / 1000.0;
                            }
                            if (Math.Abs(pl - pos2) < minDist)
                            {
                                minDist = Math.Abs(pl - pos2);
                                unitShearForceZ = point2.UnitShearForceForFz1.ConvertTo(ForcePerUnitLength.NewtonPerMeter) / 1000.0;
                            }
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Point overload; converts the three points to curve lengths and uses the search above.
        /// </summary>
        public bool GetUnitShearForceZ(MPoint point, MPoint startPoint, MPoint endPoint, out double unitShearForceZ)
        {
            unitShearForceZ = 0.0;
            if (Panel == null)
            {
                return false;
            }

            double pl = Panel.curLen(point);
            double sl = Panel.curLen(startPoint);
            double el = Panel.curLen(endPoint);

            return GetUnitShearForceZ(pl, sl, el, out unitShearForceZ);
        }

        /// <summary>
        /// Delegates to the hull-girder analysis object attached to the panel; returns false with 0
        /// when that object is absent.
        /// </summary>
        public bool GetUnitWarping(double pl, double sl, double el, out double unitWarping)
        {
            unitWarping = 0;
            bool found = false;
            HgPanel hgPanel = Panel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPanel;
            if (hgPanel != null)
            {
                found = hgPanel.GetUnitWarping(pl, sl, el, out unitWarping);
            }

            return found;
        }

        public bool GetUnitWarping(MPoint point, MPoint startPoint, MPoint endPoint, out double unitWarping)
        {
            unitWarping = 0.0;
            if (Panel == null)
            {
                return false;
            }

            double pl = Panel.curLen(point);
            double sl = Panel.curLen(startPoint);
            double el = Panel.curLen(endPoint);

            return GetUnitWarping(pl, sl, el, out unitWarping);
        }

        /// <summary>
        /// Uses the same bracketing, snapping and interpolation as GetUnitShearForceZ, applied to
        /// the static sectorial moment in m^4 with no extra scaling. The false case likewise leaves
        /// the nearest point's value.
        /// </summary>
        public bool GetStaticSectorialMoment(double pl, double sl, double el, out double sectorialMoment)
        {
            sectorialMoment = 0;

            MEnumAnalysisObjectType anType = MEnumAnalysisObjectType.ShearFlow;
            if (_prCrossSection.IsS11A)
            {
                anType = MEnumAnalysisObjectType.ShearFlowS11A;
            }

            if (Panel == null)
            {
                return false;
            }
            bool found = false;
            double minDist = 9.999e+100;
            for (int i = 0; i < Panel.Segments.Count && !found; i++)
            {
                var points = Panel.Segments[i].GetAnalysisObject(anType) as MShearFlowPoints;
                if (points != null)
                {
                    for (int j = 0; j < points.Count() - 1 && !found; j++)
                    {
                        MShearFlowPoint point1 = points.Item(j);
                        MShearFlowPoint point2 = points.Item(j + 1);

                        double pos1 = point1.CurveDistance.ConvertTo(Length.Millimeter);
                        double pos2 = point2.CurveDistance.ConvertTo(Length.Millimeter);

                        double minPos = Math.Min(pos1, pos2);
                        double maxPos = Math.Max(pos1, pos2);

                        double overlap = PrUtils.GetOverlapLength(sl, el, minPos, maxPos);
                        if (pl > minPos - 1 && pl < maxPos + 1 && overlap > 5)
                        {
                            if (Math.Abs(pl - pos1) < 1)
                            {
                                sectorialMoment = point1.StaticSectorialMoment.ConvertTo(SecondMomentOfArea.MeterTotheFourth);
                            }
                            else if (Math.Abs(pl - pos2) < 1)
                            {
                                sectorialMoment = point2.StaticSectorialMoment.ConvertTo(SecondMomentOfArea.MeterTotheFourth);
                            }
                            else
                            {
                                if (Math.Abs(pos2 - pos1) > 0)
                                {
                                    double staticSecMoment1 = point1.StaticSectorialMoment.ConvertTo(SecondMomentOfArea.MeterTotheFourth);
                                    double staticSecMoment2 = point2.StaticSectorialMoment.ConvertTo(SecondMomentOfArea.MeterTotheFourth);
                                    if (pos2 > pos1)
                                    {
                                        sectorialMoment = staticSecMoment1 + ((pl - pos1) / (pos2 - pos1) * (staticSecMoment2 - staticSecMoment1));
                                    }
                                    else
                                    {
                                        sectorialMoment = staticSecMoment2 + ((pl - pos2) / (pos1 - pos2) * (staticSecMoment1 - staticSecMoment2));
                                    }
                                }
                            }
                            found = true;
                        }
                        else
                        {
                            if (Math.Abs(pl - pos1) < minDist)
                            {
                                minDist = Math.Abs(pl - pos1);
                                sectorialMoment = point1.StaticSectorialMoment.ConvertTo(SecondMomentOfArea.MeterTotheFourth);
                            }
                            if (Math.Abs(pl - pos2) < minDist)
                            {
                                minDist = Math.Abs(pl - pos2);
                                sectorialMoment = point2.StaticSectorialMoment.ConvertTo(SecondMomentOfArea.MeterTotheFourth);
                            }
                        }
                    }
                }
            }

            return found;
        }

        public bool GetStaticSectorialMoment(MPoint point, MPoint startPoint, MPoint endPoint, out double sectorialMoment)
        {
            sectorialMoment = 0.0;
            if (Panel == null)
            {
                return false;
            }

            double pl = Panel.curLen(point);
            double sl = Panel.curLen(startPoint);
            double el = Panel.curLen(endPoint);

            return GetStaticSectorialMoment(pl, sl, el, out sectorialMoment);
        }

        /// <summary>
        /// True when the point is a free end of this panel on the centreline of a symmetric cross
        /// section. The tests are: |Y| at most 1 mm, no longitudinal stiffener within 5 mm, a panel
        /// node within 1 mm, the segment leaving that node within 2 degrees of the Y axis, and a
        /// single non-RuleOver segment at the node.
        /// </summary>
        internal bool IsEPPAtPanelEndSymmetric(MPoint point)
        {
            if (!_prCrossSection.CrossSection.IsSymmetric)
            {
                return false;
            }

            if (point == null)
            {
                return false;
            }

            if (Math.Abs(point.Y) > 1)
            {
                return false;
            }

            if (GetLongitudinalStiffener(point) != null)
            {
                return false;
            }
            MNode cl_Node = null;
            MSegment cl_Seg = null;

            // find node on Y = 0 (centre line)
            for (int i = 0; i < _panel.Segments.Count && cl_Node == null; i++)
            {
                MSegment s = _panel.Segments[i];
                if (s != null)
                {
                    if (s.StartNode != null && point.Distance(s.StartNode) < 1)
                    {
                        cl_Node = s.StartNode;
                        cl_Seg = s;
                    }
                    else if (s.EndNode != null && point.Distance(s.EndNode) < 1)
                    {
                        cl_Node = s.EndNode;
                        cl_Seg = s;
                    }
                }
            }

            if (cl_Node == null)
            {
                return false;
            }

            Vector v_seg = GetSegmentDirectionVector(cl_Seg, cl_Node);
            if (v_seg == null)
            {
                return false;
            }

            Vector v_ref = new Vector(0, 1, 0);

            double angle = v_seg.angle(v_ref);
            // Folding angles above 90 makes a segment running toward -Y count as well; for
            // example, 179 degrees becomes 1.
            if (angle > 90)
            {
                angle = 180 - angle;
            }
            if (angle >= 2)
            {
                return false;
            }

            // check if zero or one segment branches off from the node
            int nSegBranches = cl_Node.Segments
                                .Where(seg => seg != null && seg.Level1Position != MEnumLevel1.RuleOver)
                                .Take(2)
                                .Count();


            return nSegBranches == 1;
        }

        /// <summary>
        /// Returns false when the curve length cannot be turned into a point, because the null
        /// point fails the check.
        /// </summary>
        internal bool IsEPPAtPanelEndSymmetric(double curveLength)
        {
            return IsEPPAtPanelEndSymmetric(GetPointAt(curveLength));
        }

        /// <summary>
        /// Collects the first contiguous run of panel segments carrying both given codes, in panel
        /// order, and stops at the first non-matching segment after the run. Null segments neither
        /// extend nor end the run. sl is the curve length of the run's first start node and el that
        /// of its last end node. Example: codes A,B,B,C,B with B requested return 2, covering only
        /// the middle pair. Returns 0 with sl = el = 0 when there is no run.
        /// </summary>
        public int GetSequenceOfSegments(MEnumLevel1 level1Pos, MEnumLevel2 level2Pos, List<MSegment> segments, out double sl, out double el)
        {
            sl = 0;
            el = 0;

            if (segments == null)
            {
                return 0;
            }

            if (_panel == null)
            {
                return 0;
            }

            int nSeg = 0;
            bool cont = true;
            for (int i = 0; i < _panel.Segments.Count && cont; i++)
            {
                MSegment segment = _panel.Segments[i];
                if (segment != null)
                {
                    if (segment.Level1Position == level1Pos && segment.Level2Position == level2Pos)
                    {
                        nSeg++;
                        segments.Add(segment);
                        if (nSeg == 1)
                        {
                            sl = _panel.curLen(segment.StartNode);
                        }
                        el = _panel.curLen(segment.EndNode);
                    }
                    else if (nSeg > 0)
                    {
                        cont = false;
                    }
                }
            }

            return nSeg;
        }

        /// <summary>
        /// Returns the wrapper built for that model plate, or null when it has none.
        /// </summary>
        public PrPlate GetPrPlate(MPlate plate)
        {
            if (plate != null)
            {
                return AllPrPlates.FirstOrDefault(prPlate => prPlate.Plate == plate);
            }

            return null;
        }

        public PrPlate GetPrPlate(MPoint pos)
        {
            if (pos == null)
            {
                return null;
            }

            MPlate plate = GetPlate(pos);

            if (plate == null)
            {
                return null;
            }

            return GetPrPlate(plate);
        }

        public PrPlate GetPrPlate(double pl)
        {
            MPlate plate = GetPlate(pl);

            if (plate == null)
            {
                return null;
            }

            return GetPrPlate(plate);
        }

        /// <summary>
        /// Returns the plate found where a segment crosses height z, trying segments in panel order
        /// until one maps to a plate. The cross-section helper works in units 1000 times larger
        /// than this class, hence the division and multiplication by 1000.
        /// </summary>
        public PrPlate GetPrPlateAtZ(double z)
        {
            PrPlate prPlate = null;

            for (int i = 0; i < _panel.Segments.Count && prPlate == null; i++)
            {
                MSegment segment = _panel.Segments[i];
                if (segment != null)
                {
                    MPoint intersection = CrossSectionUtils.GetCrossSectionSegmentIntersectionZ(segment, z / 1000.0);
                    if (intersection != null)
                    {
                        prPlate = GetPrPlate(new MPoint(intersection.Y * 1000.0, intersection.Z * 1000.0));
                    }
                }
            }
            return prPlate;
        }

        /// <summary>
        /// Linear search of AllPrStiffeners; returns null when the stiffener was excluded or
        /// rejected in CreateCapacityModels.
        /// </summary>
        public PrStiffener GetPrStiffener(MStiffener stiffener)
        {
            if (stiffener == null)
            {
                return null;
            }

            PrStiffener prStiffener = null;

            for (int i = 0; i < AllPrStiffeners.Count && prStiffener == null; i++)
            {
                if (AllPrStiffeners[i].Stiffener == stiffener)
                {
                    prStiffener = AllPrStiffeners[i];
                }
            }

            return prStiffener;
        }

        public PrTransverseStiffener GetPrTransverseStiffener(MTransverseStiffener stiffener)
        {
            if (stiffener != null)
            {
                return AllPrTransverseStiffeners.FirstOrDefault(prTransverseStiffener => prTransverseStiffener.Stiffener == stiffener);
            }

            return null;
        }

        /// <summary>
        /// Derives the dominant pair of position codes for the curve range [sl, el] and whether any
        /// segment in it is bilge. With one segment, its codes are used directly. With several,
        /// each segment's overlap with the range is summed per distinct code pair, and the pair
        /// with the largest total wins; on a tie the pair seen first wins. Two rule-specific
        /// overrides may then replace the result. With no panel or no segments in range, the
        /// outputs stay Undefined and false.
        /// </summary>
        public void CalculatePositionCodes(double sl, double el, out MEnumLevel1 level1Pos, out MEnumLevel2 level2Pos, out bool overlapsBilge)
        {
            level1Pos = MEnumLevel1.Undefined;
            level2Pos = MEnumLevel2.Undefined;
            overlapsBilge = false;

            if (_panel == null)
            {
                return;
            }

            List<MSegment> segments = new List<MSegment>();
            GetSegments(sl, el, segments);

            if (segments.Count <= 0)
            {
                return;
            }

            // Overlapping check
            if (segments.Count == 1)
            {
                level1Pos = segments[0].Level1Position;
                level2Pos = segments[0].Level2Position;
                if (PrUtils.IsBilge(segments[0].Level1Position, segments[0].Level2Position))
                {
                    overlapsBilge = true;
                }
            }
            else
            {
                // Parallel lists: distOverlapped[i] is the total overlap for the code pair
                // (level1[i], level2[i]).
                List<double> distOverlapped = new List<double>();
                List<MEnumLevel1> level1 = new List<MEnumLevel1>();
                List<MEnumLevel2> level2 = new List<MEnumLevel2>();
                foreach (MSegment segment in segments)
                {
                    double segStart = segment.CurveDistance;
                    double segEnd = segment.getEndCurveDistance();
                    double lg = PrUtils.GetOverlapLength(sl, el, segStart, segEnd);
                    MEnumLevel1 curLevel1 = segment.Level1Position;
                    MEnumLevel2 curLevel2 = segment.Level2Position;

                    bool found = false;
                    for (int i = 0; i < distOverlapped.Count && !found; i++)
                    {
                        if (curLevel1 == level1[i] && curLevel2 == level2[i])
                        {
                            found = true;
                            distOverlapped[i] += lg;
                        }
                    }

                    if (!found)
                    {
                        distOverlapped.Add(lg);
                        level1.Add(curLevel1);
                        level2.Add(curLevel2);
                    }

                    if (PrUtils.IsBilge(curLevel1, curLevel2))
                    {
                        overlapsBilge = true;
                    }
                }

                // Example: segments coded P for 600 mm, Q for 300 mm and P for 200 mm give P 800
                // against Q 300, so P is chosen. If every overlap is 0, maxLg never rises and the
                // codes stay Undefined.
                double maxLg = 0;
                for (int i = 0; i < distOverlapped.Count; i++)
                {
                    if (distOverlapped[i] > maxLg)
                    {
                        level1Pos = level1[i];
                        level2Pos = level2[i];
                        maxLg = distOverlapped[i];
                    }
                }
            }

            // The bottom-girder override applies to every rule category except jack-up and
            // self-elevating drilling. The single-bottom override below applies only to those two,
            // so at most one override changes a given call.
            var needsBottomGirderExceptionHandling = prCrossSection != null &&
                prCrossSection.RuleCategory != RuleCategories.JackUp &&
                prCrossSection.RuleCategory != RuleCategories.SelfElevatingDrilling;
            if (needsBottomGirderExceptionHandling)
            {
                if (level1Pos == MEnumLevel1.Plane_Long || level1Pos == MEnumLevel1.INNERSIDE)
                {
                    if (level2Pos == MEnumLevel2.Undefined)
                    {
                        // The range ends are turned into points so that their higher Z can be
                        // compared with the inner-bottom height at the start point's Y; a panel
                        // reaching less than 1 mm above that height counts as below it.
                        MPoint p1 = new MPoint();
                        MPoint p2 = new MPoint();
                        _panel.curNewPoint(sl, ref p1);
                        _panel.curNewPoint(el, ref p2);
                        double zmax = Math.Max(p1.Z, p2.Z);
                        double zRuleInnerBottom = _prCrossSection.GetInnerBottomHeight(p1.Y);
                        // The corrugated-bulkhead check uses the variants that skip position
                        // codes, so this call does not lead back into CalculatePositionCodes.
                        if (zmax < zRuleInnerBottom + 1 && IsConnectedToBottomBilgeOrSide(segments) && !IsLongitudinalCorrugatedBulkhead(p1, p2, level1Pos))
                        {
                            // Exception: Assign to Bottom Girder
                            // this case is for Double Bottom models, where the long. bhds in one part of the bottom are missing
                            AddBottomGirderOverrideWarning();
                            level1Pos = MEnumLevel1.BottomSide_Long;
                            level2Pos = MEnumLevel2.LGIRDER;
                        }
                    }
                }
            }
            // Under jack-up or self-elevating drilling rules, a bottom-girder or bottom-side code
            // becomes GBOTTOM when it is Side_LSide or the inner-bottom height there is below 1
            // mm; level2Pos is kept.
            if (level1Pos == MEnumLevel1.BottomSide_Long)
            {
                if (level2Pos == MEnumLevel2.LGIRDER || level2Pos == MEnumLevel2.Side_LSide)
                {
                    // Exception: Assign as single bottom instead of double side
                    // this case is for models with a bottom girder ending at the side
                    if (prCrossSection != null)
                    {
                        if (prCrossSection.RuleCategory == RuleCategories.JackUp || prCrossSection.RuleCategory == RuleCategories.SelfElevatingDrilling)
                        {
                            double zRuleInnerBottom = prCrossSection.GetInnerBottomHeight(Panel.StartPoint.Y);
                            if (level2Pos == MEnumLevel2.Side_LSide || zRuleInnerBottom < 1)
                            {
                                AddSingleBottomGirderOverrideWarning();
                                level1Pos = MEnumLevel1.GBOTTOM;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The flag is set before the log is checked, so even when no log is available this panel
        /// does not try again.
        /// </summary>
        private void AddBottomGirderOverrideWarning()
        {
            if (_bottomGirderOverrideWarningAdded)
            {
                return;
            }

            _bottomGirderOverrideWarningAdded = true;

            var messages = prCrossSection?.Messages;
            if (messages == null)
            {
                return;
            }

            messages.Add(new Message
            {
                Text = "Model warning: Position code overridden for panel '" + Name + "'",
                Description = "The position code was changed to bottom girder because the panel lies below the inner bottom and is connected to bottom, bilge or side shell. Please verify the position code of this panel.",
                Type = MessageType.Warning
            });
        }

        private void AddSingleBottomGirderOverrideWarning()
        {
            if (_singleBottomGirderOverrideWarningAdded)
            {
                return;
            }

            _singleBottomGirderOverrideWarningAdded = true;

            var messages = prCrossSection?.Messages;
            if (messages == null)
            {
                return;
            }

            messages.Add(new Message
            {
                Text = "Model warning: Position code overridden for panel '" + Name + "'",
                Description = "The position code was changed to single bottom girder because the panel has a girder flange or there is no inner bottom above the panel. Please verify the position code of this panel.",
                Type = MessageType.Warning
            });
        }

        /// <summary>
        /// True when any segment attached to an open end of the given chain is bottom, bilge or
        /// side as judged by PrUtils. Joints between the given segments are not examined. Null or
        /// empty input gives false.
        /// </summary>
        private bool IsConnectedToBottomBilgeOrSide(List<MSegment> segments)
        {
            if (segments == null || segments.Count == 0)
            {
                return false;
            }

            foreach (MNode node in GetStartAndEndNodes(segments))
            {
                if (node.Segments.Any(segment =>
                    segment != null &&
                    (PrUtils.IsBottom(segment.Level1Position, segment.Level2Position) ||
                     PrUtils.IsBilge(segment.Level1Position, segment.Level2Position) ||
                     PrUtils.IsSide(segment.Level1Position, segment.Level2Position))))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts how many of the given segments touch each node; nodes touched once are the
        /// chain's free ends, and a closed chain has none. The result is a lazy query over the
        /// dictionary and is evaluated when iterated.
        /// </summary>
        private static IEnumerable<MNode> GetStartAndEndNodes(List<MSegment> segments)
        {
            Dictionary<MNode, int> degrees = new Dictionary<MNode, int>();
            foreach (MSegment segment in segments)
            {
                foreach (MNode node in new[] { segment.StartNode, segment.EndNode })
                {
                    if (node == null)
                    {
                        continue;
                    }

                    int value;
                    degrees.TryGetValue(node, out value);
                    degrees[node] = value + 1;
                }
            }

            return degrees
                .Where(pair => pair.Value == 1)
                .Select(pair => pair.Key);
        }

        /// <summary>
        /// Returns null when the panel cannot place a point at that curve distance, which
        /// curNewPoint signals with a non-zero return code.
        /// </summary>
        internal MPoint GetPointAt(double distance)
        {
            MPoint myPoint = new MPoint();
            if (Panel.curNewPoint(distance, ref myPoint) != 0) return null;
            return myPoint;
        }

        /// <summary>
        /// Returns the first EPP found by walking the plates in curve order; null when no plate has
        /// an EPP at pl.
        /// </summary>
        public PrEPP GetEPP(double pl)
        {
            PrEPP eppOut = null;
            foreach (PrPlate plate in AllPrPlates)
            {
                eppOut = plate.GetEPP(pl);
                if(eppOut != null)
                {
                    break;
                }
            }
            return eppOut;
        }

        /// <summary>
        /// Finds the panel node nearest to pos by curve distance where a segment of other structure
        /// with one of the requested code pairs attaches. level1Pos[i] and level2Pos[i] form pair
        /// i, so both lists must be non-empty and of equal length. dy and dz are the absolute Y and
        /// Z offsets from pos to that node. A value of 9.999e+100 in all three outputs means
        /// invalid input or no such node.
        /// </summary>
        public double MinDistanceToIntersectingStrucure(MPoint pos, List<MEnumLevel1> level1Pos, List<MEnumLevel2> level2Pos, out double dy, out double dz)
        {
            double minDist = 9.999e+100;
            dy = 9.999e+100;
            dz = 9.999e+100;

            if (pos == null)
            {
                return minDist;
            }

            if (level1Pos == null || level1Pos.Count < 1)
            {
                return minDist;
            }

            if (level2Pos == null || level2Pos.Count < 1 || level2Pos.Count != level1Pos.Count)
            {
                return minDist;
            }

            if (_panel == null)
            {
                return minDist;
            }

            double pl = _panel.curLen(pos);
            List<MNode> nodes = new List<MNode>();

            // The Contains check keeps each node once, even though neighbouring segments share
            // nodes.
            foreach (MSegment segment in _panel.Segments)
            {
                if (!nodes.Contains(segment.StartNode))
                {
                    nodes.Add(segment.StartNode);
                }
                if (!nodes.Contains(segment.EndNode))
                {
                    nodes.Add(segment.EndNode);
                }
            }

            foreach (MNode node in nodes)
            {
                List<MSegment> segments = new List<MSegment>();
                GetOtherPanelSegments(node, segments);

                foreach (MSegment segment in segments)
                {
                    bool segFound = false;
                    for (int i = 0; i < level1Pos.Count && !segFound; i++)
                    {
                        if (segment.Level1Position == level1Pos[i] && segment.Level2Position == level2Pos[i])
                        {
                            segFound = true;
                        }
                    }

                    if (segFound)
                    {
                        double nodeDist = _panel.curLen(node);
                        if (Math.Abs(nodeDist - pl) < minDist)
                        {
                            // Example: pos at curve length 1500 with matching nodes at 1000 and
                            // 2200 gives 500, taken from the first node.
                            minDist = Math.Abs(nodeDist - pl);
                            dy = Math.Abs(node.Y - pos.Y);
                            dz = Math.Abs(node.Z - pos.Z);
                        }
                    }
                }
            }

            return minDist;
        }

        /// <summary>
        /// Collects the segments at the node that do not belong to this panel, meaning the
        /// structure that meets the panel there.
        /// </summary>
        private void GetOtherPanelSegments(MNode node, List<MSegment> segments)
        {
            if (node == null)
            {
                return;
            }

            if (segments == null)
            {
                return;
            }

            if (_panel == null)
            {
                return;
            }

            foreach(MSegment segment in node.Segments)
            {
                if (segment != null && !_panel.Segments.Contains(segment))
                {
                    segments.Add(segment);
                }
            }
        }

        /// <summary>
        /// Classifies the whole panel, from 0 to its end node, with CalculatePositionCodes. It is
        /// true when the dominant level2 code is Long_Inner and level1 is Block_Long, Plane_Long,
        /// INNERSIDE or Undefined. ySb and yPo get the smaller and larger Y of the panel ends. From
        /// the rule calculator with its settings in use, both are set to the
        /// Sloshing_BreadthOfStringerGirder setting instead.
        /// </summary>
        public bool IsStringerOnLongitudinalBulkhead(out double ySb, out double yPo)
        {
            ySb = 0;
            yPo = 0;

            if (Panel == null)
            {
                return false;
            }

            double sl = 0, el = Panel.curLen(Panel.EndNode);
            MEnumLevel1 level1Pos;
            MEnumLevel2 level2Pos;
            bool overlapsBilge;

            CalculatePositionCodes(sl, el, out level1Pos, out level2Pos, out overlapsBilge);

            if (level2Pos != MEnumLevel2.Long_Inner)
            {
                return false;
            }

            if (level1Pos != MEnumLevel1.Block_Long && level1Pos != MEnumLevel1.Undefined && level1Pos != MEnumLevel1.Plane_Long &&
                level1Pos != MEnumLevel1.INNERSIDE)
            {
                return false;
            }

            ySb = Math.Min(Panel.StartPoint.Y, Panel.EndPoint.Y);
            yPo = Math.Max(Panel.StartPoint.Y, Panel.EndPoint.Y);

            if (prCrossSection.IsRunningFromRuleCalculator && prCrossSection.RuleCalculatorSettings.UseRuleCalculatorSettings)
            {
                ySb = yPo = prCrossSection.RuleCalculatorSettings.Sloshing_BreadthOfStringerGirder;
            }

            return true;
        }

        /// <summary>
        /// Whole-panel classification as in IsStringerOnLongitudinalBulkhead. It is true when
        /// level2 is LGIRDER and level1 is one of the listed deck or block codes or Undefined. zMin
        /// and zMax get the lower and higher Z of the panel ends, both replaced by the same
        /// calculator setting when that setting applies.
        /// </summary>
        public bool IsLongitudinalDeckGirder(out double zMin, out double zMax)
        {
            zMin = 0;
            zMax = 0;

            if (Panel == null)
            {
                return false;
            }

            double sl = 0, el = Panel.curLen(Panel.EndNode);
            MEnumLevel1 level1Pos;
            MEnumLevel2 level2Pos;
            bool overlapsBilge;

            CalculatePositionCodes(sl, el, out level1Pos, out level2Pos, out overlapsBilge);

            if (level2Pos != MEnumLevel2.LGIRDER)
            {
                return false;
            }

            if (level1Pos != MEnumLevel1.Block_Long && level1Pos != MEnumLevel1.Undefined && 
                level1Pos != MEnumLevel1.Deck_Long && level1Pos != MEnumLevel1.Platform_Long &&
                level1Pos != MEnumLevel1.TRUNKDECK && level1Pos != MEnumLevel1.INNERDECK)
            {
                return false;
            }

            zMin = Math.Min(Panel.StartPoint.Z, Panel.EndPoint.Z);
            zMax = Math.Max(Panel.StartPoint.Z, Panel.EndPoint.Z);

            if (prCrossSection.IsRunningFromRuleCalculator && prCrossSection.RuleCalculatorSettings.UseRuleCalculatorSettings)
            {
                zMin = zMax = prCrossSection.RuleCalculatorSettings.Sloshing_BreadthOfStringerGirder;
            }

            return true;
        }

        public bool IsVerticallyCorrugatedBhd(MPoint sp, MPoint ep, out double bf, out double bw, out double bwProj)
        {
            return IsVerticallyCorrugatedBhdExtended(sp, ep, true, out bf, out bw, out bwProj);
        }

        /// <summary>
        /// Reads corrugation data stored on the model segments rather than the section's shape.
        /// With checkPosCode, the range's dominant level1 code must be Plane_Long or Void_Trans.
        /// The first segment in the range with a positive corrugation height supplies flange width,
        /// web width and projected web width, each multiplied by 1000 into this class's units;
        /// later segments are ignored.
        /// </summary>
        public bool IsVerticallyCorrugatedBhdExtended(MPoint sp, MPoint ep, bool checkPosCode, out double bf, out double bw, out double bwProj)
        {
            bf = 0;
            bw = 0;
            bwProj = 0;

            if (sp == null)
            {
                return false;
            }

            if (ep == null)
            {
                return false;
            }

            if (checkPosCode)
            {
                MEnumLevel1 level1Pos;
                MEnumLevel2 level2Pos;
                bool overlapsBilge;
                CalculatePositionCodes(_panel.curLen(sp), _panel.curLen(ep), out level1Pos, out level2Pos, out overlapsBilge);
                if (level1Pos != MEnumLevel1.Plane_Long && level1Pos != MEnumLevel1.Void_Trans)
                {
                    return false;
                }
            }

            // Check if panel is set up as corrugated
            List<MSegment> segments = new List<MSegment>();
            GetSegments(sp, ep, segments);
            bool found = false;
            for (int i = 0; i < segments.Count && !found; i++)
            {
                MSegment segment = segments[i];
                double corrHeight = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationHeight(segment);
                if (corrHeight > 0)
                {
                    found = true;
                    bf = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationFlangeWidth(segment) * 1000;
                    bw = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationWebWidth(segment) * 1000;
                    bwProj = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationProjWebWidth(segment) * 1000;
                }
            }

            return found;
        }

        public bool IsHorizontallyCorrugatedBhd(MPoint sp, MPoint ep, out double bf, out double bw, out double bwProj)
        {
            return IsHorizontallyCorrugatedBhdExtended(sp, ep, true, out bf, out bw, out bwProj);
        }

        /// <summary>
        /// Detects horizontal corrugation from the section's shape. The panel needs at least three
        /// segments and a bounding box 100 to 3000 mm wide in Y and at least 1000 mm high in Z. The
        /// segment at the middle of the range must carry no stiffeners, and the segments before and
        /// after it must each turn more than 20 degrees from it. A direction vector within 5
        /// degrees of vertical counts as flange (longest kept in bf); the others count as web
        /// (longest kept in bw, with bwProj its Z extent).
        /// </summary>
        public bool IsHorizontallyCorrugatedBhdExtended(MPoint sp, MPoint ep, bool checkPosCode, out double bf, out double bw, out double bwProj)
        {
            bf = 0;
            bw = 0;
            bwProj = 0;

            if (sp == null)
            {
                return false;
            }

            if (ep == null)
            {
                return false;
            }

            if (_panel == null)
            {
                return false;
            }

            if (_panel.Segments.Count < 3)
            {
                return false;
            }

            if (checkPosCode)
            {
                MEnumLevel1 level1Pos;
                MEnumLevel2 level2Pos;
                bool overlapsBilge;
                CalculatePositionCodes(_panel.curLen(sp), _panel.curLen(ep), out level1Pos, out level2Pos, out overlapsBilge);
                if (level1Pos != MEnumLevel1.Plane_Long && level1Pos != MEnumLevel1.Void_Trans)
                {
                    return false;
                }
            }

            // bounding box
            // Get min and max extents in y and z
            double miny = 0.0;
            double minz = 0.0;
            double maxy = 0.0;
            double maxz = 0.0;
            BoundingBox(out miny, out minz, out maxy, out maxz);
            // Example: a zig-zag spanning 600 mm in Y and 8000 mm in Z passes, while a panel only
            // 50 mm wide or under 1000 mm tall fails.
            if (maxy - miny < 100 || maxy - miny > 3000 || maxz - minz < 1000)
            {
                return false;
            }

            double midPl = (_panel.curLen(sp) + _panel.curLen(ep)) / 2;
            MPoint mp = new MPoint();
            _panel.curNewPoint(midPl, ref mp);
            MSegment mseg = GetSegment(mp);
            if (mseg == null)
            {
                return false;
            }

            List<MStiffener> ls = new List<MStiffener>();
            GetLongitudinalStiffeners(mseg.StartPoint, mseg.EndPoint, ls);
            if (ls.Count > 0)
            {
                return false;
            }

            List<MTransverseStiffener> ts = new List<MTransverseStiffener>();
            GetTransverseStiffeners(mseg.StartPoint, mseg.EndPoint, ts);
            if (ts.Count > 0)
            {
                return false;
            }

            int index = _panel.Segments.IndexOf(mseg);
            for(int i = 0; i< _panel.Segments.Count && index < 0; i++)
            {
                if(index < 0)
                {
                    return false;
                }
            }

            Vector mv = new Vector(0, mseg.EndPoint.Y - mseg.StartPoint.Y, mseg.EndPoint.Z - mseg.StartPoint.Z);
            if (mv == null)
            {
                return false;
            }

            double zInnerBott = 0;
            // A panel that meets the inner bottom is rejected when sp lies below it. When no inner
            // bottom is met, zInnerBott stays -1.
            if (IntersectInnerBottom(_panel, out zInnerBott))
            {
                if(sp.Z < zInnerBott)
                {
                    return false;
                }
            }

            Vector vBef = new Vector();
            bool notParallellBef = true;
            // The preceding segment is examined only when one exists and sp is not at the
            // inner-bottom height. Otherwise vBef stays a default vector and that side counts as
            // passed.
            if(index > 0 && Math.Abs(sp.Z - zInnerBott) > 0.001)
            {
                MSegment sBef = _panel.Segments[index - 1];
                vBef = new Vector(0, sBef.EndPoint.Y - sBef.StartPoint.Y, sBef.EndPoint.Z - sBef.StartPoint.Z);
                notParallellBef = mv.angle(vBef) > 20;
            }

            Vector vAft = new Vector();
            bool notParallellAft = true;
            if(index + 1 < _panel.Segments.Count)
            {
                MSegment sAft = _panel.Segments[index + 1];
                vAft = new Vector(0, sAft.EndPoint.Y - sAft.StartPoint.Y, sAft.EndPoint.Z - sAft.StartPoint.Z);
                notParallellAft = mv.angle(vAft) > 20;
            }

            if(notParallellBef && notParallellAft)
            {
                List<Vector> vlist = new List<Vector>();
                vlist.Add(vBef);
                vlist.Add(mv);
                vlist.Add(vAft);
                Vector vert = new Vector(0, 0, 1);
                foreach (Vector v in vlist)
                {
                    double vAngle = vert.angle(v);
                    // Folding makes upward and downward segments alike; for example, 178 degrees
                    // becomes 2 and counts as vertical.
                    if (vAngle > 90)
                    {
                        vAngle = 180 - vAngle;
                    }
                    if (vAngle < 5)
                    {
                        bf = Math.Max(bf, v.length());
                    }
                    else
                    {
                        if (v.length() > bw)
                        {
                            bw = v.length();
                            bwProj = Math.Abs(v.z);
                        }
                    }
                }
            }

            // Success needs both neighbour tests passed and all three widths positive, so at least
            // one flange and one web must have been found.
            return notParallellBef && notParallellAft && bf > 0 && bw > 0 && bwProj > 0;
        }

        /// <summary>
        /// Finds a node shared by this panel and the cross section's INNERBOTT segments and returns
        /// that node's Z. Each node list holds the start nodes plus the last end node, which covers
        /// every node when the segments run as one ordered chain. z is -1 when no node is shared.
        /// </summary>
        private bool IntersectInnerBottom(MPanel panel, out double z)
        {
            z = -1;

            List<MSegment> innerBottomSegments = new List<MSegment>();
            CrossSectionUtils.GetCrossSectionSegments(panel.CrossSection, MEnumLevel1.INNERBOTT, MEnumLevel2.Undefined, innerBottomSegments);
            if (innerBottomSegments.Count == 0)
            {
                return false;
            }

            List<MNode> innerBottomNodes = innerBottomSegments.Select(s => s.StartNode).ToList();
            innerBottomNodes.Add(innerBottomSegments[innerBottomSegments.Count - 1].EndNode);

            List<MNode> panelNodes = panel.Segments.Select(s => s.StartNode).ToList();
            panelNodes.Add(panel.Segments[panel.Segments.Count - 1].EndNode);

            foreach(MNode node in innerBottomNodes)
            {
                if (panelNodes.Contains(node))
                {
                    z = node.Z;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks both kinds of corrugation with position-code checks turned off, because
        /// CalculatePositionCodes itself calls this method. Only ranges coded Plane_Long or
        /// Void_Trans qualify.
        /// </summary>
        public bool IsLongitudinalCorrugatedBulkhead(MPoint sp, MPoint ep, MEnumLevel1 level1Pos)
        {
            // Only detect these for bulkheads
            if (level1Pos != MEnumLevel1.Plane_Long && level1Pos != MEnumLevel1.Void_Trans)
            {
                return false;
            }

            double bf, bw, bwProj;
            return IsVerticallyCorrugatedBhdExtended(sp, ep, false, out bf, out bw, out bwProj) ||
                   IsHorizontallyCorrugatedBhdExtended(sp, ep, false, out bf, out bw, out bwProj);
        }

        /// <summary>
        /// Y and Z extents over every segment end point; all four stay 0 when there is no panel or
        /// no segment.
        /// </summary>
        private void BoundingBox(out double miny, out double minz, out double maxy, out double maxz)
        {
            miny = 0.0;
            minz = 0.0;
            maxy = 0.0;
            maxz = 0.0;

            if (_panel == null)
            {
                return;
            }

            bool first = true;
            foreach (MSegment seg in _panel.Segments)
            {
                if (first)
                {
                    miny = seg.StartPoint.Y;
                    maxy = seg.StartPoint.Y;
                    minz = seg.StartPoint.Z;
                    maxz = seg.StartPoint.Z;
                    first = false;
                }
                else
                {
                    miny = Math.Min(miny, seg.StartPoint.Y);
                    maxy = Math.Max(maxy, seg.StartPoint.Y);
                    minz = Math.Min(minz, seg.StartPoint.Z);
                    maxz = Math.Max(maxz, seg.StartPoint.Z);
                }

                miny = Math.Min(miny, seg.EndPoint.Y);
                maxy = Math.Max(maxy, seg.EndPoint.Y);
                minz = Math.Min(minz, seg.EndPoint.Z);
                maxz = Math.Max(maxz, seg.EndPoint.Z);
            }
        }

        /// <summary>
        /// From the rule calculator, when the EPP at curve distance 0 is exposed deck, it returns
        /// the deck corner scaled by 1000, or B/2 and D scaled by 1000 when no corner is found.
        /// Otherwise it scans this panel's segments with the given codes for the end point with the
        /// largest |Y| and returns that |Y| and its Z. found is true for any matching segment; if
        /// every Y is 0, both outputs stay 0.
        /// </summary>
        public bool GetZatMaxY(MEnumLevel1 level1Pos, MEnumLevel2 level2Pos, out double y, out double z)
        {
            y = 0;
            z = 0;

            if (prCrossSection.IsRunningFromRuleCalculator)
            {
                if (GetEPP(0.0)?.IsExposedDeck == true)
                {
                    string corner = null;
                    if (CrossSectionUtils.GetCrossSectionDeckCorner(prCrossSection.CrossSection, prCrossSection.HullModelShip.MainDimensions.D, prCrossSection.HullModelShip.MainDimensions.B, ref y, ref z, out corner))
                    {
                        y *= 1000.0;
                        z *= 1000.0;
                    }
                    else
                    {
                        y = prCrossSection.HullModelShip.MainDimensions.B / 2 * 1000.0;
                        z = prCrossSection.HullModelShip.MainDimensions.D * 1000.0;
                    }

                    return true;
                }
            }

            bool found = false;
            foreach (MSegment segment in Panel.Segments)
            {
                if (segment.Level1Position == level1Pos && segment.Level2Position == level2Pos)
                {
                    if (Math.Abs(segment.StartPoint.Y) > y)
                    {
                        y = Math.Abs(segment.StartPoint.Y);
                        z = segment.StartPoint.Z;
                    }
                    if (Math.Abs(segment.EndPoint.Y) > y)
                    {
                        y = Math.Abs(segment.EndPoint.Y);
                        z = segment.EndPoint.Z;
                    }
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Same as GetZatMaxY, except that outside the exposed-deck case it scans every segment of
        /// the whole cross section with the given codes and reads node coordinates instead of
        /// segment points.
        /// </summary>
        public bool GetZatMaxY_Deck(MEnumLevel1 level1Pos, MEnumLevel2 level2Pos, out double ymm, out double zmm)
        {
            double y = 0, z = 0;

            if(prCrossSection.IsRunningFromRuleCalculator)
            {
                if(GetEPP(0.0)?.IsExposedDeck == true)
                {
                    string corner = null; 
                    if(CrossSectionUtils.GetCrossSectionDeckCorner(prCrossSection.CrossSection, prCrossSection.HullModelShip.MainDimensions.D, prCrossSection.HullModelShip.MainDimensions.B, ref y, ref z, out corner))
                    {
                        y *= 1000.0;
                        z *= 1000.0;
                    } 
                    else
                    {
                        y = prCrossSection.HullModelShip.MainDimensions.B / 2 * 1000.0;
                        z = prCrossSection.HullModelShip.MainDimensions.D * 1000.0;
                    }
                    ymm = y;
                    zmm = z;
                    return true;
                }
            }
            
            bool found = false;

            var segments = new List<MSegment>();
            CrossSectionUtils.GetCrossSectionSegments(prCrossSection.CrossSection, segments);
            var targetSegments = segments.Where( p => p.Level1Position == level1Pos && p.Level2Position == level2Pos );
            if( targetSegments != null && targetSegments.Any() )
            {
                foreach( var ts in targetSegments )
                {
                    if (Math.Abs(ts.StartNode.Y) > y)
                    {
                        y = Math.Abs(ts.StartNode.Y);
                        z = ts.StartNode.Z;
                    }
                    if (Math.Abs(ts.EndNode.Y) > y)
                    {
                        y = Math.Abs(ts.EndNode.Y);
                        z = ts.EndNode.Z;
                    }
                    found = true;
                }
            }
            ymm = y;
            zmm = z;
            return found;
        }

        /// <summary>
        /// Clears results on every wrapper, independent-tank ones included.
        /// </summary>
        public void ClearResults()
        {
            foreach (PrPlate plate in AllPrPlates)
            {
                plate.ClearResults();
            }

            foreach (PrStiffener stiffener in AllPrStiffeners)
            {
                stiffener.ClearResults();
            }

            foreach (PrTransverseStiffener stiffener in AllPrTransverseStiffeners)
            {
                stiffener.ClearResults();
            }
        }

        /// <summary>
        /// Finds the first BILGE run with level2 Undefined and decides whether it is plating
        /// without longitudinal stiffening, then records the stiffeners at both bilge ends and
        /// their outer neighbours. Example: with sl = 5000 and el = 6500, a stiffening node found
        /// after 5300 but before 6200 disqualifies the run. So does more than one stiffener between
        /// 5300 and 6200, which is 20 % to 80 % of the 1500 mm run. An EPP must also exist at the
        /// midpoint, 5750.
        /// </summary>
        private void GetBilgeEndLongitudinalStiffeners()
        {
            _bilgeStartStiffener = null;
            _bilgeStartAdjStiffener = null;
            _bilgeEndStiffener = null;
            _bilgeEndAdjStiffener = null;
            _isBilgePlatingWithoutLongStiffening = true;

            double sl, el;
            List<MSegment> segments = new List<MSegment>();
            if (GetSequenceOfSegments(MEnumLevel1.BILGE, MEnumLevel2.Undefined, segments, out sl, out el) <= 0)
            {
                _isBilgePlatingWithoutLongStiffening = false;
                return;
            }

            MNode nextMNode;
            // GetNextStiffNode searches from 300 mm inside the bilge start; a hit more than 300 mm
            // before the bilge end means the bilge plating is stiffened.
            if (Panel.GetNextStiffNode(sl + 300, out nextMNode))
            {
                if (Panel.curLen(nextMNode) < el - 300)
                {
                    _isBilgePlatingWithoutLongStiffening = false;
                    return;
                }
            }

            double dl = Math.Abs(el - sl);
            List<MStiffener> stiffenerList = new List<MStiffener>();
            GetLongitudinalStiffeners(sl + 0.2 * dl, sl + 0.8 * dl, stiffenerList);
            // More than one stiffener here clears the flag, but the end stiffeners are still
            // looked up.
            if (stiffenerList.Count > 1)
            {
                _isBilgePlatingWithoutLongStiffening = false;
            }

            // An EPP must exist at the middle of the bilge
            if (GetEPP((sl + el) / 2) == null)
            {
                _isBilgePlatingWithoutLongStiffening = false;
                return;
            }

            // The start stiffener is the one nearest sl, and its neighbour is the previous entry
            // in AllPrStiffeners, which is sorted by curve position. If the nearest stiffener has
            // no wrapper, no entry equals the null start stiffener and no neighbour is set. The
            // end side mirrors this with the next entry.
            MStiffener newStiff = GetClosestLongitudinalStiffener(sl);
            if (newStiff != null)
            {
                _bilgeStartStiffener = GetPrStiffener(newStiff);
                for (int i = 0; i < AllPrStiffeners.Count && _bilgeStartAdjStiffener == null; i++)
                {
                    if (AllPrStiffeners[i] == _bilgeStartStiffener)
                    {
                        if (i > 0)
                        {
                            _bilgeStartAdjStiffener = AllPrStiffeners[i - 1];
                            _bilgeS1 = Math.Abs(newStiff.CurveDistance - AllPrStiffeners[i - 1].Stiffener.CurveDistance);
                        }
                    }
                }
            }

            newStiff = GetClosestLongitudinalStiffener(el);
            if (newStiff != null)
            {
                _bilgeEndStiffener = GetPrStiffener(newStiff);
                for (int i = 0; i < AllPrStiffeners.Count && _bilgeEndAdjStiffener == null; i++)
                {
                    if (AllPrStiffeners[i] == _bilgeEndStiffener)
                    {
                        if (i < AllPrStiffeners.Count - 1)
                        {
                            _bilgeEndAdjStiffener = AllPrStiffeners[i + 1];
                            _bilgeS2 = Math.Abs(AllPrStiffeners[i + 1].Stiffener.CurveDistance - newStiff.CurveDistance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the loads whose band [CurveDistance, CurveDistance + Breadth] contains the
        /// point's curve length, ends included; the list is empty for a null point.
        /// </summary>
        public List<MVehicleLoad> GetVehicleLoads(MPoint point)
        {
            List<MVehicleLoad> loads = new List<MVehicleLoad>();

            if (point != null)
            {
                if (Panel.VehicleLoads.Count > 0)
                {
                    foreach (MVehicleLoad load in Panel.VehicleLoads)
                    {
                        double sl = load.CurveDistance;
                        double el = sl + load.Breadth;
                        double pl = Panel.curLen(point);
                        if (sl <= pl && pl <= el)
                        {
                            loads.Add(load);
                        }
                    }
                }
            }

            return loads;
        }

        /// <summary>
        /// Returns 0 together with the Y range of the load's band when both band ends can be placed
        /// on the panel. Returns 1 for a null load or a failed point lookup, with the outputs left
        /// at 0.
        /// </summary>
        public int GetVehicleLoadExtent(MVehicleLoad vehicleLoad, out double ymin, out double ymax)
        {
            ymin = 0.0;
            ymax = 0.0;

            if (vehicleLoad != null)
            {
                MPoint p1 = new MPoint(), p2 = new MPoint();
                double sl = vehicleLoad.CurveDistance;
                double el = sl + vehicleLoad.Breadth;

                if (Panel.curNewPoint(sl, ref p1) == 0 && Panel.curNewPoint(el, ref p2) == 0)
                {
                    ymin = Math.Min(p1.Y, p2.Y);
                    ymax = Math.Max(p1.Y, p2.Y);

                    return 0;
                }
            }

            return 1;
        }

        /// <summary>
        /// False for panels with no plates, or whose segments are all RuleOver; All is true on an
        /// empty set, so a panel with no segments is also false. Throws when the plate breadths
        /// plus 0.1 mm fall short of the panel length: 1000 + 1499.8 + 0.1 = 2499.9 &lt; 2500
        /// throws, while 1000 + 1499.95 passes.
        /// </summary>
        public bool IsValid(MessageLog messageLog) 
        {
            if (Panel.Segments.All(segment => segment.Level1Position == MEnumLevel1.RuleOver) || Panel.Plates.Count == 0)
            {
                return false;
            }

            if (Panel.Plates.Aggregate(0.0, (lenght, plate) => lenght + plate.Breadth) + 0.1 < Lenght)
            {
                throw new InvalidOperationException(string.Format("The length of panel {0} is " +
                    "greater than total length of plates. " +
                    "Please make sure that the last plate is long enough to cover the panel.", Name));
            }
            return true;
        }

        /// <summary>
        /// Checks only the plates that are not independent-tank scantlings; any deckhouse or
        /// superstructure level1 code makes the result true.
        /// </summary>
        public bool PanelHasSuperstructureOrDeckhousePosCode()
        {
            foreach (var plate in prPlates)
            {
                if (plate.Level1Position == MEnumLevel1.Deckhouse_Shell || plate.Level1Position == MEnumLevel1.Deckhouse_Long || plate.Level1Position == MEnumLevel1.Deckhouse_Trans ||
                     plate.Level1Position == MEnumLevel1.Superstructure_Shell || plate.Level1Position == MEnumLevel1.Superstructure_Long || plate.Level1Position == MEnumLevel1.Superstructure_Trans)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when every hull plate is a superstructure part of the shell; also true when there
        /// are no such plates, since All is true on an empty set.
        /// </summary>
        public bool PanelIsSuperstructurePartOfShell()
        {
            return prPlates.All(plate => plate.PlateIsSuperstructurePartOfShell);
        }

        /// <summary>
        /// Returns a new object on every read, so anything stored in one instance is not seen
        /// through the next read.
        /// </summary>
        public IPcRequirements Requirements
        {
            get
            {
                return new PrRequirements();
            }
        }

        public IPcResultsContainer ResultsContainer
        {
            get
            {
                return new PrResultsContainer();
            }
        }

        /// <summary>
        /// Decides whether the range can carry one stiffener group. Every segment returned for the
        /// range must be watertight per PrUtils and share the first segment's radius class (radius
        /// within MConst.TOLERANCE of zero or not). Segments lying wholly inside the range must
        /// also have acceptable nodes at both ends. Each segment is first oriented so that sNode
        /// has the smaller curve length.
        /// </summary>
        internal bool StiffenerGroupingOK(double startPos, double endPos)
        {
            List<MSegment> segments = new List<MSegment>();
            GetSegments(startPos, endPos, segments);
            bool firstSegIsCurve = false;
            if (segments.Count > 0)
            {
                firstSegIsCurve = Math.Abs(segments[0].Radius) < MConst.TOLERANCE;
            }

            foreach (MSegment segment in segments)
            {
                MNode sNode = segment.StartNode;
                MNode eNode = segment.EndNode;
                if (Panel.curLen(segment.StartNode) > Panel.curLen(segment.EndNode))
                {
                    sNode = segment.EndNode;
                    eNode = segment.StartNode;
                }

                // ensure that we are only on the ranges we actually consider
                if (Panel.curLen(sNode) >= startPos - MConst.TOLERANCE && Panel.curLen(eNode) <= endPos + MConst.TOLERANCE)
                {
                    if (!NodeOK_WRTstiffenerGrouping(sNode, segment))
                    {
                        return false;
                    }
                    if (!NodeOK_WRTstiffenerGrouping(eNode, segment))
                    {
                        return false;
                    }
                }

                if (!PrUtils.IsSegmentWatertight(segment))
                {
                    return false;
                }

                // currently we only allow either all straight segments or all curve segments for each stiffener group
                bool currentIsCurve = Math.Abs(segment.Radius) < MConst.TOLERANCE;
                if (firstSegIsCurve != currentIsCurve)
                {
                    return false; // segment mix, not allowed
                }
            }

            return true;
        }

        /// <summary>
        /// Off the centreline, or in an unsymmetric section, a node with exactly two segments must
        /// continue straight within 1 degree of 180, a node with fewer fails, and a joint of three
        /// or more passes. On the centreline of a symmetric section, a centreline segment needs at
        /// least one other segment at the node. A lone segment that is not on the centreline must
        /// leave the node along the Y axis.
        /// </summary>
        private bool NodeOK_WRTstiffenerGrouping(MNode node, MSegment segment)
        {
            if (Math.Abs(node.Y) > MConst.TOLERANCE || !prCrossSection.IsSymmetric)
            {
                if (node.Segments.Count == 2)
                {
                    double angle;
                    if (!AngleBetweenSegmentsAttachedToNode(node, out angle))
                    {
                        return false;
                    }

                    if (Math.Abs(angle - 180) > 1.0)
                    {
                        return false;
                    }
                }
                else if (node.Segments.Count < 2)
                {
                    return false;
                }
            }
            else // symmetry and nodePos.Y ~= 0, i.e. node at centreline (cl)
            {
                if (segment.IsOnCL)
                {
                    // centreline plate -> it must be connected to at least 1 other plate
                    if (node.Segments.Count <= 1)
                    {
                        return false;
                    }
                }
                else // plate not at cl
                {
                    if (node.Segments.Count <= 1)
                    {
                        Vector directionVector = GetSegmentDirectionVector(segment, node);
                        // Mirroring in the XZ plane flips Y. The angle to the mirror is 180 only
                        // when X and Z are zero; for example, (0,1,0) against (0,-1,0).
                        Vector vMirrorXZplane = new Vector(directionVector.x, -directionVector.y, directionVector.z);
                        double angle = directionVector.angle(vMirrorXZplane);
                        if (Math.Abs(angle - 180) > 1.0)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Angle in degrees between the two outward directions at a node that joins exactly two
        /// non-RuleOver segments. Returns false otherwise, or when a direction cannot be built.
        /// </summary>
        private bool AngleBetweenSegmentsAttachedToNode(MNode node, out double angle)
        {
            angle = 0;

            if (node == null)
            {
                return false;
            }

            var connectedSegments = node.Segments.Where(segment => segment != null && segment.Level1Position != MEnumLevel1.RuleOver).ToList();
            if (connectedSegments.Count != 2) // make sure that nr of segments is 2
            {
                return false;
            }

            Vector v1 = GetSegmentDirectionVector(connectedSegments[0], node);
            Vector v2 = GetSegmentDirectionVector(connectedSegments[1], node);
            if (v1 == null || v2 == null)
            {
                return false;
            }

            angle = v1.angle(v2);
            return true;
        }
    }
}
