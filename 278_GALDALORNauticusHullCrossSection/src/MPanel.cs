using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.ShipRules.Common;
using System.Xml.Serialization;


namespace GALDALOR.Nauticus.Hull.CrossSection
{

    // ---------------------------------------------------------------------------
    /// <summary>
    /// Contains data for a panel in a cross section. The panel is subdived into 
    /// plates and stiffeners.
    /// </summary>
    // ---------------------------------------------------------------------------
    public class MPanel : MSegmentedObject
    {
        /// <summary>
        /// Tolerance on Y and Z when matching stored LCP and EPP results to existing objects. It is
        /// tighter than the 0.1 used for centre-line tests further down.
        /// </summary>
        private const double _TOLERANCE = 0.001;

        // --------------------------------------------------
        // Private part.
        // --------------------------------------------------

        private MPanelCollection<MPlate> _plates = new MPanelCollection<MPlate>();
        private MPanelCollection<MStiffener> _stiffeners = new MPanelCollection<MStiffener>();
        private MPanelCollection<MTransverseStiffener> _transverseStiffeners = new MPanelCollection<MTransverseStiffener>();
        private MPanelCollection<MCutOut> _cutouts = new MPanelCollection<MCutOut>();
        private MEnumForm _form;
        /// <summary>
        /// Curve lengths from the panel start, keyed by point. It is cleared when the curve
        /// distances are updated or the panel is split.
        /// </summary>
        private readonly ConcurrentDictionary<MPoint, double> _curveLengthCache = new ConcurrentDictionary<MPoint, double>();

        /// <summary>
        /// A list that contains all "CapacityModels".
        /// </summary>
        [XmlIgnore]
        public MPanelCollection<MCapacityModel> CapacityModels = new MPanelCollection<MCapacityModel>();

        private MList<MVehicleLoad> _vehicleLoads = new MList<MVehicleLoad>();  // List for Vehicle(Truck) speciific information for Hull Girder analysis

        private MList<MDeckLoad> _deckLoads = new MList<MDeckLoad>();

        // --------------------------------------------------
        // Public part.
        // --------------------------------------------------

        public double BendingEfficiency;
        public double ShearEfficiency;
        public double NetAreaOfPlates;
        public double NetAreaOfStiffeners;
        public double GrossAreaOfPlates;
        public double GrossAreaOfStiffeners;
        public double SpanCorrug;

        // --------------------------------------------------
        // Public properties.
        // --------------------------------------------------
        [XmlIgnore]
        public string ExternalName = string.Empty;
        public bool IsMirrorCopy = false;
        public bool GlobalShearElm = false;


        public double ShCorrFactSag = 1.0;
        public double ShCorrFactHog = 1.0;

        private double _s1VCorrug;
        private double _s2VCorrug;
        private double _hVCorrug;
        private double _mmUpperVCorrug;
        private double _mmMidVCorrug;
        private double _mmLowerVCorrug;
        private MEnumSegmentSide _vCorrugSide = MEnumSegmentSide.MNoSide;
        [XmlIgnore]
        public List<Guid> ExternalReferences = new List<Guid>();

        /// <summary>
        /// Gets or sets the S1.
        /// </summary>
        public double S1VCorrug
        {
            get
            {
                return _s1VCorrug;
            }
            set
            {
                _s1VCorrug = value;
            }
        }

        /// <summary>
        /// Gets or sets the S2.
        /// </summary>
        /// <value>The S2 in mm.</value>
        public double S2VCorrug
        {
            get
            {
                return _s2VCorrug;
            }
            set
            {
                _s2VCorrug = value;
            }
        }

        /// <summary>
        /// Gets or sets the h in mm.
        /// </summary>
        /// <value>The H in Mm.</value>
        public double hVCorrug
        {
            get
            {
                return _hVCorrug;
            }
            set
            {
                _hVCorrug = value;
            }
        }

        /// <summary>
        /// Gets or sets the left or right side.
        /// </summary>
        /// <value>The m side V corrug.</value>
        public MEnumSegmentSide VCorrugSide
        {
            get
            {
                return _vCorrugSide;
            }

            set
            {
                _vCorrugSide = value;
            }
        }

        /// <summary>
        /// Gets or sets the mm upper v corrug.
        /// </summary>
        /// <value>The mm upper v corrug.</value>
        public double mUpperVCorrug
        {
            get
            {
                return _mmUpperVCorrug;
            }

            set
            {
                _mmUpperVCorrug = value;
            }
        }

        /// <summary>
        /// Gets or sets the mm mid v corrug.
        /// </summary>
        /// <value>The mm mid v corrug.</value>
        public double mMidVCorrug
        {
            get
            {
                return _mmMidVCorrug;
            }

            set
            {
                _mmMidVCorrug = value;
            }
        }

        /// <summary>
        /// Gets or sets the mm lower v corrug.
        /// </summary>
        /// <value>The mm lower v corrug.</value>
        public double mLowerVCorrug
        {
            get
            {
                return _mmLowerVCorrug;
            }

            set
            {
                _mmLowerVCorrug = value;
            }
        }

        /// <summary>
        /// Gets or sets the load model corrig.
        /// </summary>
        /// <value>The load model corrig.</value>
        public string LoadModelCorrug { get; set; }

        /// <summary>
        /// Flag to indicate that the corrugation should be compressed in the analysis for shear-loading (but not for bending moment loading).
        /// </summary>
        public bool CorrugationInCompression { get; set; }

        // --------------------------------------------------
        // Public methods.
        // --------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="MPanel"/> class.
        /// </summary>
        public MPanel()
        {
        }       

        /// <summary>
        /// Initializes a new instance of the <see cref="MPanel"/> class.
        /// </summary>
        public MPanel(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Gets the parent cross section.
        /// </summary>
        [XmlIgnore]
        public MCrossSection CrossSection
        {
            get
            {
                return (MCrossSection)this.Parent;
            }

            set
            {
                this.Parent = value;
            }
        }


        /// <summary>
        /// Holds the distance from the baseline to the mid height of a bulkhead. 
        /// This is used by buckling routines when calculating NORMAL. This NORMAL is a function of this / draught of the vessel. 
        /// It is a measure indicating how much of the panel is above/below the water line. 
        /// </summary>
        [XmlIgnore]
        public double DistanceFromBLToMidHieightOfBulkhead { get; set; }

        /// <summary>
        /// Gets or sets the plates.
        /// </summary>
        /// <value>The plates.</value>
        [RuleInterfaceVisible("Plates", "System.Collections.ArrayList", false, "The array of Plates along this panel")]
        public MPanelCollection<MPlate> Plates
        {
            get
            {
                return _plates;
            }

            set
            {
                _plates = value;
            }
        }

        public MPlate Plate(string scripIDParam)
        {
            return Plates.FirstOrDefault(plate => string.Equals(plate.ScriptId, scripIDParam,StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Gets the stiffeners as object array.
        /// </summary>
        /// <value>The stiffeners as object array.</value>
        public object[] StiffenersAsObjectArray => Stiffeners.GetArrayList().ToArray();

        /// <summary>
        /// Gets or sets the stiffeners.
        /// </summary>
        /// <value>The stiffeners.</value>
        [RuleInterfaceVisible("Stiffeners", "System.Collections.ArrayList", false, "The array of Stiffeners along this panel")]
        public MPanelCollection<MStiffener> Stiffeners
        {
            get
            {
                return _stiffeners;
            }

            set
            {
                _stiffeners = value;
            }
        }

        public MStiffener Stiffener(string scripIDParam)
        {
            return Stiffeners.FirstOrDefault(stiffener => string.Equals(stiffener.ScriptId, scripIDParam, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Gets or sets the transverse stiffeners.
        /// </summary>
        /// <value>The transverse stiffeners.</value>
        [RuleInterfaceVisible("TransverseStiffeners", "System.Collections.ArrayList", false, "The array of Transverse Stiffeners along this panel")]
        public MPanelCollection<MTransverseStiffener> TransverseStiffeners
        {
            get
            {
                return _transverseStiffeners;
            }

            set
            {
                _transverseStiffeners = value;
            }
        }

        /// <summary>
        /// Gets or sets the cutouts.
        /// </summary>
        /// <value>The cutouts.</value>
        public MPanelCollection<MCutOut> Cutouts
        {
            get
            {
                return _cutouts;
            }

            set
            {
                _cutouts = value;
            }
        }
        public MList<MVehicleLoad> VehicleLoads
        {
            get
            {
                return _vehicleLoads;
            }

            set
            {
                _vehicleLoads = value;
            }
        }
        public MList<MDeckLoad> DeckLoads
        {
            get
            {
                return _deckLoads;
            }

            set
            {
                _deckLoads = value;
            }
        }

        /// <summary>
        /// Gets or sets the form.
        /// </summary>
        /// <value>The form.</value>
        public MEnumForm Form
        {
            get
            {
                return _form;
            }

            set
            {
                _form = value;
            }
        }

        /// <summary>
        /// Finds if any object in this segment is close to a specified point.
        /// </summary>
        /// <param name="mousePoint">Specifies the point in 2-dimensional space.</param>
        /// <param name="nearestObject">On return, the nearest object is returned in this parameter.</param>
        /// <param name="selectFilter">Specifies type of the wanted nearest object.</param>
        /// <returns>The function returns the distance from the specified point to the nearest object.</returns>
        public double SelectObject(MPoint mousePoint,
            ref MPilotObject nearestObject,
            MEnumSelectFilter selectFilter)
        {
            switch (selectFilter)
            {
                case MEnumSelectFilter.SEL_NODE:
                    return NearestNode(mousePoint, ref nearestObject);
                case MEnumSelectFilter.SEL_SEGMENT:
                    return NearestSegment(mousePoint, ref nearestObject);
                case MEnumSelectFilter.SEL_GIRDER:
                    return nearestPlate(mousePoint, ref nearestObject);
                case MEnumSelectFilter.SEL_PLATE:
                    return nearestPlate(mousePoint, ref nearestObject);
                case MEnumSelectFilter.SEL_STIFFENER:
                    return NearestStiffener(mousePoint, ref nearestObject);
                case MEnumSelectFilter.SEL_TRANS_STIFFENER:
                    return NearestTransverseStiffener(mousePoint, ref nearestObject);
                case MEnumSelectFilter.SEL_EPP:
                    return nearestEpp(mousePoint, ref nearestObject);
                case MEnumSelectFilter.SEL_CUTOUT:
                    return nearestCutOut(mousePoint, ref nearestObject);
                default:

                    return 9.99e+99;
            }
        }

        /// <summary>
        /// Calculates the nearest node.
        /// </summary>
        /// <param name="mousePoint">The specified point.</param>
        /// <param name="nearestNode">On return, the nearest object is returned in this parameter.</param>
        /// <returns>The distance from the specified point to the nearest node.</returns>
        public double NearestNode(MPoint mousePoint,
            ref MPilotObject nearestNode)
        {
            int ii, i;
            double dist, distMin;

            ii = Segments.GetItemsInContainer();
            if (ii < 1)
            {
                nearestNode = null;

                return 9.99e+99;
            }

            MContainerIterator<MSegment> iter = Segments.InitIterator();

            // Seeds the minimum with the chain's first node so the loop only has to test end
            // nodes.
            nearestNode = iter.Current().StartNode;
            distMin = ((MNode)nearestNode).Distance(mousePoint);

            for (i = 0; i < ii; i++)
            {
                MNode pNode = iter.Current().EndNode;
                dist = pNode.Distance(mousePoint);
                if (dist < distMin)
                {
                    distMin = dist;
                    nearestNode = pNode;
                }

                iter++;
            }

            return distMin;
        }

        /// <summary>
        /// Finds the nearest segment.
        /// </summary>
        /// <param name="mousePoint">The Mouse Point.</param>
        /// <param name="nearestSegment">On return, the nearest object is returned in this parameter.</param>
        /// <returns>The distance from the specified point to the nearest segment.</returns>
        public double NearestSegment(MPoint mousePoint,
            ref MPilotObject nearestSegment)
        {
            int ii, i;
            double dist, distMin;
            MPoint pPointOnSegmentProjection = new MPoint();

            ii = Segments.GetItemsInContainer();
            if (ii < 1)
            {
                nearestSegment = null;

                return 9.99e+99;
            }

            MContainerIterator<MSegment> iter = Segments.InitIterator();

            nearestSegment = iter.Current();
            distMin = iter.Current().distPoint2Seg(mousePoint, pPointOnSegmentProjection);
            iter++;

            for (i = 1; i < ii; i++)
            {
                dist = iter.Current().distPoint2Seg(mousePoint, pPointOnSegmentProjection);
                if (dist < distMin)
                {
                    distMin = dist;
                    nearestSegment = iter.Current();
                }

                iter++;
            }

            return distMin;
        }

        private double nearestPlate(MPoint mousePoint,
            ref MPilotObject nearestPlate)
        {
            int ii;
            double dist, curLen1, curLen2, distMin;
            MPoint mousePointOnCurve = new MPoint();
            int i = -1;

            ii = _plates.Count;
            if (ii < 1)
            {
                nearestPlate = null;

                return 9.99e+99;
            }

            // The picked point is projected onto the panel curve and turned into a curve length,
            // so plates are tested by position along the panel rather than by straight distance.
            double distToCurve = MCurLib.distPoint2Curve(this,
                mousePoint,
                ref mousePointOnCurve,
                ref i);
            double curLenToMouse = curLen(mousePointOnCurve);

            MContainerIterator<MPlate> iter = _plates.InitIterator();

            nearestPlate = iter.Current();
            MPoint startP = new MPoint();
            distMin = ((MPlate)nearestPlate).getStartPoint(ref startP).Distance(mousePoint);

            for (int ii1 = 0; ii1 < ii; ii1++)
            {
                MPlate plate = iter.Current();
                plate.getStartPoint(ref startP);
                curLen1 = curLen(startP);

                MPoint endP = new MPoint();
                plate.getEndPoint(ref endP);
                curLen2 = curLen(endP);
                // A plate whose curve interval strictly contains the projected point wins at once,
                // and the result is the distance to the curve. A projection lying exactly on a
                // plate edge falls through to the end-point test.
                if (curLen1 < curLenToMouse && curLen2 > curLenToMouse)
                {
                    nearestPlate = plate;

                    return distToCurve;
                }

                // When no plate contains the projection, the closest plate end point decides. The
                // seed uses the first plate's start point, so the panel start is a candidate as
                // well.
                dist = endP.Distance(mousePoint);

                if (dist < distMin)
                {
                    distMin = dist;
                    nearestPlate = plate;
                }

                iter++;
            }

            return distMin;
        }

        private double nearestCutOut(MPoint mousePoint,
            ref MPilotObject nearestCutout)
        {
            int ii;
            double dist, curLen1, curLen2, distMin;
            MPoint mousePointOnCurve = new MPoint();
            int i = -1;

            ii = _cutouts.Count;
            if (ii < 1)
            {
                nearestCutout = null;

                return 9.99e+99;
            }

            double distToCurve = MCurLib.distPoint2Curve(this,
                mousePoint,
                ref mousePointOnCurve,
                ref i);
            double curLenToMouse = curLen(mousePointOnCurve);

            MContainerIterator<MCutOut> iter = _cutouts.InitIterator();

            nearestCutout = iter.Current();
            MPoint startP = new MPoint();
            distMin = ((MCutOut)nearestCutout).getStartPoint(ref startP).Distance(mousePoint);

            for (int ii1 = 0; ii1 < ii; ii1++)
            {
                MCutOut cutout = iter.Current();
                cutout.getStartPoint(ref startP);
                curLen1 = curLen(startP);

                MPoint endP = new MPoint();
                cutout.getEndPoint(ref endP);
                curLen2 = curLen(endP);
                if (curLen1 < curLenToMouse && curLen2 > curLenToMouse)
                {
                    nearestCutout = cutout;

                    return distToCurve;
                }

                dist = endP.Distance(mousePoint);

                if (dist < distMin)
                {
                    distMin = dist;
                    nearestCutout = cutout;
                }

                iter++;
            }

            return distMin;
        }

        private double nearestEpp(MPoint mousePoint,
            ref MPilotObject nearestEpp)
        {
            int ii;
            double dist, curLen1, curLen2;
            double distMin = 0.0;
            bool firstEpp = false;

            foreach (MPlate pPlate in Plates)
            {
                ii = pPlate.Epps.Count;
                // Any plate without EPPs ends the whole search with the not-found value, even if
                // later plates have EPPs.
                if (ii < 1)
                {
                    nearestEpp = null;

                    return 9.99e+99;
                }

                MPoint mousePointOnCurve = new MPoint();
                int i = -1;
                double distToCurve = MCurLib.distPoint2Curve(this,
                    mousePoint,
                    ref mousePointOnCurve,
                    ref i);
                double curLenToMouse = curLen(mousePointOnCurve);

                MContainerIterator<MEpp> iter = pPlate.Epps.InitIterator();

                MEpp firstEppOfPlate = iter.Current();
                MPoint startP = new MPoint();
                double distToEpp = firstEppOfPlate.getStartPoint(ref startP).Distance(mousePoint);

                // The first plate's first EPP start point seeds the running minimum. Later plates
                // only lower it.
                if (firstEpp == false)
                {
                    distMin = distToEpp;
                    nearestEpp = firstEppOfPlate;
                    firstEpp = true;
                }
                else if (distToEpp < distMin)
                {
                    distMin = distToEpp;
                    nearestEpp = firstEppOfPlate;
                }

                for (int ii1 = 0; ii1 < ii; ii1++)
                {
                    MEpp epp1 = iter.Current();
                    epp1.getStartPoint(ref startP);
                    curLen1 = curLen(startP);

                    MPoint endP = new MPoint();
                    epp1.getEndPoint(ref endP);
                    curLen2 = curLen(endP);
                    if (curLen1 < curLenToMouse && curLen2 > curLenToMouse)
                    {
                        nearestEpp = epp1;

                        return distToCurve;
                    }

                    dist = endP.Distance(mousePoint);

                    if (dist < distMin)
                    {
                        distMin = dist;
                        nearestEpp = epp1;
                    }

                    iter++;
                }
            }

            return distMin;
        }

        /// <summary>
        /// Calculates the nearest stiffener.
        /// </summary>
        /// <param name="mousePoint">The Mouse Point.</param>
        /// <param name="nearestStiffener">On return, the nearest object is returned in this parameter.</param>
        /// <returns>The distance from the specified point to the nearest stiffener.</returns>
        public double NearestStiffener(MPoint mousePoint,
            ref MPilotObject nearestStiffener)
        {
            int ii, i;
            double dist, distMin;

            ii = Stiffeners.GetItemsInContainer();
            if (ii < 1)
            {
                nearestStiffener = null;

                return 9.99e+99;
            }

            MContainerIterator<MStiffener> iter = Stiffeners.InitIterator();

            nearestStiffener = iter.Current();
            distMin = ((MStiffener)nearestStiffener).Position.Distance(mousePoint);
            iter++;

            for (i = 1; i < ii; i++)
            {
                MStiffener pStiffener = iter.Current();
                dist = pStiffener.Position.Distance(mousePoint);
                if (dist < distMin)
                {
                    distMin = dist;
                    nearestStiffener = pStiffener;
                }

                iter++;
            }

            return distMin;
        }

        /// <summary>
        /// Finds the nearest transverse stiffener in the panel.
        /// </summary>
        /// <param name="mousePoint">The specified point.</param>
        /// <param name="nearestTransverseStiffener">On return, the nearest object is returned in this parameter.</param>
        public double NearestTransverseStiffener(MPoint mousePoint,
            ref MPilotObject nearestTransverseStiffener)
        {
            int ii, i;
            double dist, distMin;

            ii = TransverseStiffeners.GetItemsInContainer();
            if (ii < 1)
            {
                nearestTransverseStiffener = null;

                return 9.99e+99;
            }

            MPoint pointOnPlateProjection = new MPoint();

            MContainerIterator<MTransverseStiffener> iter = TransverseStiffeners.InitIterator();

            nearestTransverseStiffener = iter.Current();
            distMin = iter.Current().distPoint2TrvStiff(mousePoint, pointOnPlateProjection);
            iter++;

            for (i = 1; i < ii; i++)
            {
                dist = iter.Current().distPoint2TrvStiff(mousePoint, pointOnPlateProjection);
                if (dist < distMin)
                {
                    distMin = dist;

                    nearestTransverseStiffener = iter.Current();
                }

                iter++;
            }

            return distMin;
        }

        /// <summary>
        /// Finds the intersection between two curves.
        /// </summary>
        /// <param name="fromStartFlag">if set to <c>0</c> <c>false</c> is returned.</param>
        /// <param name="cLin2">The C lin2.</param>
        /// <param name="nextPt">On return, the next intersection point is returned in this parameter.</param>
        /// <param name="seg1">The Seg1.</param>
        /// <param name="seg2">The Seg2.</param>
        /// <param name="dist1">The parameter value for nextPt on this curve.</param>
        /// <param name="dist2">The parameter value for nextPt on cLin2.</param>
        /// <returns>The function returns 1 if the intersection point is found between any nodes on the two curves. 
        /// If the intersection point is on the end of any segment of one of the curves, the function returns 2. 
        /// If no intersection point is found, false is returned.</returns>
        public int Intersection(int fromStartFlag,
            MSegmentedObject cLin2,
            ref MPoint nextPt,
            ref int seg1,
            ref int seg2,
            ref double dist1,
            ref double dist2)
        {
            // Find intersection between another curve object.
            return curIntersect(fromStartFlag, cLin2, ref nextPt, ref seg1, ref seg2, ref dist1, ref dist2);
        }

        /// <summary>
        /// Finds the intersection between a vertical or horizontal line and the curve.
        /// </summary>
        /// <param name="fromStart">If greater than 0, the return intersection point (nextPt) is the first from the start of the curve.
        /// NOTE! When fromStart is negated this function will return the intersection point closest to the specified, not the first from 
        /// the start or end based on fromStart.
        /// </param>
        /// <param name="lineDir">Direction of the line, horizontal or vertical.</param>
        /// <param name="yz">Y or Z coordinate of the straight line depending of whether the direction/lineDir is horizontal or vertical.</param>
        /// <param name="nextPt">On return, the next intersection point is returned in this parameter.</param>
        /// <param name="seg">The segment number on the curve where intersection is found.</param>
        /// <param name="dist">The parameter value for nextPt on the curve on segment seg.</param>
        /// <returns>The function returns false if no intersection point is found.</returns>
        public int curxLine(int fromStart, // in
                MEnumLineDirection lineDir, // in
                double yz, // in
                ref MPoint nextPt, // out
                ref int seg, // out
                ref double dist) // out
        {
            // Find intersection with another curve object.
            return MCurLib.curxLine(fromStart, this, lineDir, yz, ref nextPt, ref seg, ref dist);
        }

        /// <summary>
        /// Splits the panel to another panel. The segment deletion is done in CrossSectionBuilder.
        /// </summary>
        /// <param name="segmentAtSplit">The segment at split.</param>
        /// <returns>Return the new panel.</returns>
        public MPanel SplitAtSegment(MCrossSection crossSection, MSegment segmentAtSplit)
        {
            if (!Segments.HasMember(segmentAtSplit))
            {
                // Segment not member of this segment object.
                return null;
            }

            MPanel newPanel = new MPanel(this.Name);

            if (SplitAtSegment(newPanel, segmentAtSplit) != 0)
            {
                _curveLengthCache.Clear();
                // Curve distances and linkage are rebuilt on both panels, because their segment
                // lists have both changed.
                if (newPanel.Segments.GetItemsInContainer() > 0)
                {
                    newPanel.updateCurveDistance();
                    newPanel.updateLinkage();

                    updateCurveDistance();
                    updateLinkage();
                }
                else
                {
                    crossSection.Panels.Detach(newPanel);
                    return null;
                }

                return newPanel;
            }

            return null;
        }


        /// <summary>
        /// Goes through all cut out objects in the cut out collection and checks if one of the cutout segments is on a specific segment.
        /// </summary>
        /// <param name="currentSegment">Is the segment to be checked</param>
        /// <returns>Boolean True is returned if the segment that was spesified had cutout on it, false if it did not.</returns>
        public bool CutOutOnSegment(MSegment currentSegment)
        {  
            // If there are no cutouts yet in the collection default to false.
            if (Cutouts.GetItemsInContainer() == 0)
            {
                return false;
            }

            // Iterate through all the cutouts in the cutout list
            for (MPanelIterator<MCutOut> iterator = Cutouts.InitIterator(); iterator.Current() != null; iterator++)
            {
                MCutOut cutout = iterator.Current();

                // Check if this is the same segmentn at the start point of this cutout
                if (object.ReferenceEquals(cutout.getSegmentAtStartPoint(), currentSegment))
                {
                    return true;
                }

                // Check if this is the same segmentn at the end point of this cutout
                if (object.ReferenceEquals(cutout.getSegmentAtEndPoint(), currentSegment))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the deck corner.
        /// </summary>
        /// <param name="deckCorner">The deck corner (Node).</param>
        /// <returns>True if a valid node is found for the deck corner, false if it is not.</returns>
        public bool getDeckCorner(out MNode deckCorner)
        {
            MSegment pSeg;
            MNode pN1, pN2;
            int ii;
            MEnumLevel1 p1, p1Prev = default(MEnumLevel1);
            MEnumLevel2 p2;
            bool straightSegment;
            bool prevSegmentFromStart = false;
            bool cornerFound = false;

            deckCorner = null;

            MContainerIterator<MSegment> iter = Segments.InitIterator();
            ii = Segments.GetItemsInContainer();

            for (int i = 1; i <= ii && !cornerFound; i++)
            {
                pSeg = iter.Current();
                if (i == 1)
                {
                    p1Prev = default(MEnumLevel1);
                    prevSegmentFromStart = false;
                }

                {
                    p1 = pSeg.Level1Position;
                    p2 = pSeg.Level2Position;

                    // A segment counts as straight when its radius is 0, within tolerance, or
                    // larger than 3000.
                    straightSegment = (pSeg.Radius < MConst.TOLERANCE || pSeg.Radius > 3000);

                    // Corner rule one: a deck segment directly after a straight coaming or
                    // corrugated-top segment gives its start node as the corner.
                    if (p1 == MEnumLevel1.LEVEL1_DECK &&
                        p2 == MEnumLevel2.LEVEL2_DECK_SEGMENT &&
                        prevSegmentFromStart)
                    {
                        if (p1Prev == MEnumLevel1.LEVEL1_COAMING ||
                            p1Prev == MEnumLevel1.LEVEL1_CORUGATED_TOP)
                        {
                            deckCorner = pSeg.StartNode;
                            cornerFound = true;
                            break;
                        }
                    }

                    // The previous-segment state is updated only after rule one has been checked,
                    // so rule one always compares against the segment before this one.
                    p1Prev = p1;
                    prevSegmentFromStart = straightSegment;


                    // Corner rule two: a corrugated-top deck segment with a radius below 2000
                    // gives whichever of its two nodes has the higher Z.
                    if (!cornerFound &&
                        p1 == MEnumLevel1.LEVEL1_CORUGATED_TOP &&
                        p2 == MEnumLevel2.LEVEL2_DECK_SEGMENT &&
                        pSeg.Radius < 2000)
                    {
                        pN1 = pSeg.StartNode;
                        pN2 = pSeg.EndNode;

                        if (pN1.Z > pN2.Z)
                        {
                            deckCorner = pN1;
                        }
                        else
                        {
                            deckCorner = pN2;
                        }

                        cornerFound = true;
                    }
                }

                iter++;
            }

            return cornerFound;
        }


        /// <summary>
        /// Updates the all curve distances.
        /// </summary>
        public void UpdateAllCurveDistances()
        {
            _curveLengthCache.Clear();
            Segments.updateCurveDistance();
            _plates.updateCurveDistance();
            _cutouts.updateCurveDistance();
            _stiffeners.updateCurveDistance();
            _transverseStiffeners.updateCurveDistance();
        }

        /// <summary>
        /// Check on which side of the corrugation that is most favourable for export to TruCorrug
        /// </summary>
        /// <returns>The side of the corrugation.</returns>
        public MEnumSegmentSide getVCorrugSide()
        {
            MEnumSegmentSide corrugationSide;
            int connL = 0, connLP = 0, connR = 0, connRP = 0;
            int pcs;
            double yAngleL = 0.0, yAngleP = 0.0, yAngleR = 0.0, yAngleRP = 0.0;
            double cosL;
            MSegment pPSegL = null, pPSegP = null, pPSegR = null, pPSegRP = null;
            MPoint pStart = null, pEnd = null;

            corrugationSide = MEnumSegmentSide.MNoSide;

            if (this.Form == MEnumForm.VerticalCorrugated)
            {
                if (this.CrossSection.IsTransverseBulkhead)
                {
                    getEndConnections(true, ref connL, ref connLP, ref yAngleL, ref yAngleP, ref pPSegL, ref pPSegP);
                    getEndConnections(false, ref connR, ref connRP, ref yAngleR, ref yAngleRP, ref pPSegR, ref pPSegRP);

                    pStart = StartPoint;
                    pEnd = EndPoint;

                    // Panel tangent angles at the start and end, in radians. The y-angles from
                    // getEndConnections are in degrees, hence the division by DEGPERRAD below.
                    double angleStart = RLibMisc.uniqueAngle('r', curAngle(pStart));
                    double angleEnd = RLibMisc.uniqueAngle('r', curAngle(pEnd));

                    corrugationSide = MEnumSegmentSide.MLeft;
                    pcs = connL;
                    // The absolute cosine of the angle between the panel tangent and the
                    // connecting segment. A smaller value means the connection is closer to
                    // perpendicular, and that is the side preferred below.
                    cosL = Math.Abs(Math.Cos(angleStart) * Math.Cos(yAngleL / MConst.DEGPERRAD) + Math.Sin(angleStart) * Math.Sin(yAngleL / MConst.DEGPERRAD));

                    if (connR == 2)
                    {
                        double cosR = Math.Abs(Math.Cos(angleStart) * Math.Cos(yAngleR / MConst.DEGPERRAD) + Math.Sin(angleStart) * Math.Sin(yAngleR / MConst.DEGPERRAD));
                        // A side with a real connection (type 2) replaces a current choice that
                        // has only the fallback type 1, or one with a larger cosine.
                        if (pcs == 1 || cosR < cosL)
                        {
                            corrugationSide = MEnumSegmentSide.MRight;
                            pcs = connR;
                            cosL = cosR;
                        }
                    }

                    if (connLP == 2)
                    {
                        // The far-end connections are compared against the panel angle at the end
                        // point instead of the start.
                        double cosP = Math.Abs(Math.Cos(angleEnd) * Math.Cos(yAngleP / MConst.DEGPERRAD) + Math.Sin(angleEnd) * Math.Sin(yAngleP / MConst.DEGPERRAD));
                        if (pcs == 1 || cosP < cosL)
                        {
                            corrugationSide = MEnumSegmentSide.MLeft;
                            pcs = connLP;
                            cosL = cosP;
                        }
                    }

                    if (connRP == 2)
                    {
                        double cosRP = Math.Abs(Math.Cos(angleEnd) * Math.Cos(yAngleRP / MConst.DEGPERRAD) + Math.Sin(angleEnd) * Math.Sin(yAngleRP / MConst.DEGPERRAD));
                        if (pcs == 1 || cosRP < cosL)
                        {
                            corrugationSide = MEnumSegmentSide.MRight;
                            pcs = connR;
                            cosL = cosRP;
                        }
                    }
                }
                else
                {
                    corrugationSide = MEnumSegmentSide.MNoSide;
                }
            }

            VCorrugSide = corrugationSide;

            return corrugationSide;
        }
        /// <summary>
        /// Gets the left/right panel connections.
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="connType1">Connect Type1.</param>
        /// <param name="connType2">Connect Type2.</param>
        /// <param name="yAngle1"></param>
        /// <param name="yAngle2"></param>
        /// <param name="ppSeg1"></param>
        /// <param name="ppSeg2"></param>
        /// <returns>True if the check was succesfull, false if it could not be performed.</returns>
        public bool getEndConnections(
            bool leftSide,
            ref int connType1,
            ref int connType2,
            ref double yAngle1,
            ref double yAngle2,
            ref MSegment ppSeg1,
            ref MSegment ppSeg2)
        {
            double angle1, angle2;
            MNode startNode, endNode;
            MSegment segment = null;
            MSegment startSegment = null;
            MSegment endSegment = null;
            MPoint pStart = null;
            MPoint pEnd = null;

            bool corrugationSideFound;

            startNode = StartNode;
            endNode = EndNode;

            pStart = StartPoint;
            pEnd = EndPoint;

            startSegment = StartSegment;
            endSegment = EndSegment;

            angle1 = RLibMisc.uniqueAngle('r', curAngle(pStart));
            angle2 = RLibMisc.uniqueAngle('r', curAngle(pEnd));

            connType1 = 0;
            connType2 = 0;

            yAngle1 = 0;
            yAngle2 = 0;

            ppSeg1 = null;
            ppSeg2 = null;

            // Get "plate element connections to other plate elements"
            if (leftSide)
            {
                // At the start node the left side is searched counter-clockwise and the right side
                // clockwise. At the end node below the directions are swapped, because the panel
                // tangent there points the other way.
                segment = startNode.getNearestSegment(startSegment, MEnumRotationDirection.CounterClockwise, false);
            }
            else
            {
                segment = startNode.getNearestSegment(startSegment, MEnumRotationDirection.Clockwise, false);
            }

            if (segment != null)
            {
                // The neighbour's direction is taken pointing away from the shared node. When the
                // neighbour ends at this node, its end orientation is turned by PI.
                if (object.ReferenceEquals(segment.StartNode, startNode))
                {
                    yAngle1 = RLibMisc.uniqueAngle('r', segment.OrientationAtStart());
                }
                else
                {
                    yAngle1 = RLibMisc.uniqueAngle('r', segment.OrientationAtEnd() + MConst.PI);
                }
            }

            corrugationSideFound = false;

            if (leftSide)
            {
                // This expression equals sin(yAngle1 - angle1). It must exceed 0.087 for the left
                // side, or be below -0.087 for the right side. A neighbour nearly in line with the
                // panel is therefore rejected.
                if (Math.Cos(angle1) * Math.Sin(yAngle1) - Math.Sin(angle1) * Math.Cos(yAngle1) > 0.087)
                {
                    corrugationSideFound = true;
                }
                else
                {
                    yAngle1 = 0.0;
                }
            }
            else
            {
                if (Math.Cos(angle1) * Math.Sin(yAngle1) - Math.Sin(angle1) * Math.Cos(yAngle1) < -0.087)
                {
                    corrugationSideFound = true;
                }
                else
                {
                    yAngle1 = 0.0;
                }
            }

            if (corrugationSideFound)
            {
                connType1 = 2;
                ppSeg1 = segment;
            }
            else
            {
                connType1 = 1;
                if (leftSide)
                {
                    // The fallback direction is the panel tangent turned 90° for the left side or
                    // 270° for the right side.
                    yAngle1 = RLibMisc.uniqueAngle('r', angle1 + MConst.PI / 2);
                }
                else
                {
                    yAngle1 = RLibMisc.uniqueAngle('r', angle1 + 3 * MConst.PI / 2);
                }
            }

            // Do the same as above for the end..

            if (leftSide)
            {
                segment = endNode.getNearestSegment(endSegment, MEnumRotationDirection.Clockwise, false);
            }
            else
            {
                segment = endNode.getNearestSegment(endSegment, MEnumRotationDirection.CounterClockwise, false);
            }

            if (segment != null)
            {
                if (object.ReferenceEquals(segment.StartNode, endNode))
                {
                    yAngle2 = RLibMisc.uniqueAngle('r', segment.OrientationAtStart());
                }
                else
                {
                    yAngle2 = RLibMisc.uniqueAngle('r', segment.OrientationAtEnd() + MConst.PI);
                }
            }

            corrugationSideFound = false;

            if (leftSide)
            {
                if (Math.Cos(angle2) * Math.Sin(yAngle2) - Math.Sin(angle2) * Math.Cos(yAngle2) > 0.087)
                {
                    corrugationSideFound = true;
                }
                else
                {
                    yAngle2 = 0.0;
                }
            }
            else
            {
                if (Math.Cos(angle2) * Math.Sin(yAngle2) - Math.Sin(angle2) * Math.Cos(yAngle2) < -0.087)
                {
                    corrugationSideFound = true;
                }
                else
                {
                    yAngle2 = 0.0;
                }
            }

            if (corrugationSideFound)
            {
                connType2 = 2;
                ppSeg2 = segment;
            }
            else
            {
                connType2 = 1;
                if (leftSide)
                {
                    yAngle2 = RLibMisc.uniqueAngle('r', angle2 + MConst.PI / 2);
                }
                else
                {
                    yAngle2 = RLibMisc.uniqueAngle('r', angle2 + 3 * MConst.PI / 2);
                }
            }

            // Converted to degrees only here, after all the trigonometry above has been done in
            // radians.
            yAngle1 = yAngle1 * MConst.DEGPERRAD;
            yAngle2 = yAngle2 * MConst.DEGPERRAD;


            return true;
        }
        /// <summary>
        /// Gets the girder web data.
        /// </summary>
        /// <param name="pWebPanel">On return, the web panel is returned in this parameter.</param>
        /// <param name="nPlates">On return, the number of plates is returned in this parameter.</param>
        /// <param name="hWeb">On return, the distance is returned in this parameter.</param>
        /// <param name="tWeb">On return, the plate thickness is returned in this parameter.</param>
        /// <param name="sigfPlate">On return, the yield strength of the plate is returned in this parameter.</param>
        /// <param name="webAngle">On return, the angle for the plate is returned in this parameter.</param>
        /// <returns>0 if a web panel is found, 1 if not.</returns>
        public int getGirderWebData(out MPanel pWebPanel, ref int nPlates, ref double hWeb, ref double tWeb, ref double sigfPlate, ref double webAngle)
        {
            int error = 0;
            pWebPanel = null;
            nPlates = 0;
            hWeb = 0.0;
            tWeb = 0.0;
            sigfPlate = 0.0;
            webAngle = 0.0;
            // Get panel extreme points.

            MContainerIterator<MSegment> itSeg = Segments.InitIterator();
            int ss, i, noOfSegments;
            noOfSegments = Segments.GetItemsInContainer();
            for (ss = 1; ss <= noOfSegments; ss++)
            {
                MSegment theCSegment = itSeg.Current();
                int jjj;
                // The first segment checks both its start and end nodes. Later segments check only
                // their end node, because their start node is the previous end node. The search
                // stops at the first web panel found.
                for (jjj = Math.Min(ss, 2); jjj <= 2 && pWebPanel == null; jjj++)
                {
                    MNode pN;

                    // Get first or last node in segment.
                    if (jjj == 1)
                    {
                        pN = theCSegment.StartNode;
                    }
                    else
                    {
                        pN = theCSegment.EndNode;
                    }

                    MContainerIterator<MSegment> itSegP = pN.Segments.InitIterator();
                    for (i = 1; i <= pN.Segments.GetItemsInContainer(); i++)
                    {
                        MSegment p1Seg = itSegP.Current();
                        // Any segment meeting at the node with a girder-web or double-bottom
                        // centre-girder code marks its panel as the web. The last such segment at
                        // a node wins.
                        if (p1Seg.Level2Position == MEnumLevel2.LEVEL2_GIRDER_WEB_SEGMENT || p1Seg.Level2Position == MEnumLevel2.LEVEL2_CENTER_GIRDER_ON_DOUBLE_BOTTOM)
                        {
                            pWebPanel = p1Seg.Panel;
                        }
                        itSegP++;
                    }
                }
                itSeg++;
            }

            if (pWebPanel != null)
            {
                MNode startNode, endNode;
                MPoint projPoint;

                startNode = pWebPanel.StartNode;
                endNode = pWebPanel.EndNode;
                // A point 1000 along +Y from the start node, so webAngle is measured from the
                // horizontal to the web.
                projPoint = new MPoint(startNode.Y + 1000, startNode.Z);

                webAngle = startNode.VectorAng(projPoint, endNode);
                nPlates = pWebPanel.Plates.GetItemsInContainer();
                if (nPlates > 0)
                {
                    MPanelIterator<MPlate> itPlate = pWebPanel.Plates.InitIterator();
                    tWeb = itPlate.Current().Thickness;
                    sigfPlate = itPlate.Current().Material.SigmaF;
                }

                hWeb = startNode.Distance(endNode);
            }
            else
            {
                error = 1;
            }
            return error;
        }


        /// <summary>
        /// Updates the material layout in panel.
        /// </summary>
        public void updateMaterialLayout()
        {
            double prevEnd1, prevEnd2, dist1;
            MCutOut cutout1;
            MTransverseStiffener transStiff1;
            MPanelIterator<MCutOut> cut1Iter = Cutouts.InitIterator();
            MPanelIterator<MTransverseStiffener> transIter = TransverseStiffeners.InitIterator();

            // Panel curve length, used as the upper limit for cut-out and transverse-stiffener
            // extents.
            dist1 = curLen(EndPoint);

            int numberOfPlates = Plates.GetItemsInContainer();

            updateLinkage();
            updatePlateLayout();
            MContainerIterator<MStiffener> stiffeners1 = Stiffeners.InitIterator();
            int stiffenersItemsInContainer = Stiffeners.GetItemsInContainer();
            bool allRePositioned = false;
            bool notRePositioned = false;
            // Each pass restarts from the first stiffener and stops at the first rePosition that
            // returns true. The loop ends only after a full pass in which every stiffener returns
            // false.
            do
            {
                stiffeners1.Restart();
                notRePositioned = false;
                int jj;
                for (jj = 1; jj <= stiffenersItemsInContainer && notRePositioned == false; jj++)
                {
                    notRePositioned = stiffeners1.Current().rePosition();
                    stiffeners1++;
                }
                if (notRePositioned == false)
                {
                    allRePositioned = true;
                }
            }
            while (allRePositioned == false);

            // Pass 4; calculate breadth of cutouts.
            // ------------------------------------

            while (cut1Iter.Current() != null)
            {
                cutout1 = cut1Iter.Current();
                prevEnd1 = cutout1.getSegment().CurveDistance + cutout1.DistSeg_StartPoint();

                // A cut-out running past the panel end is shortened to end exactly at it. For
                // example, with a start at 900, a breadth of 200 and a panel length of 1000, the
                // breadth becomes 100.
                if (prevEnd1 + cutout1.Breadth > dist1)
                {
                    cutout1.Breadth = dist1 - prevEnd1;
                }

                cutout1.move(prevEnd1);

                cut1Iter++;
            }

            // Pass 5; calculate breadth of transverse stiffeners

            // ------------------------------------

            while (transIter.Current() != null)
            {
                transStiff1 = transIter.Current();

                // At start point.

                if (transStiff1.StiffenerAtStartPoint != null)
                {
                    prevEnd1 = transStiff1.StiffenerAtStartPoint.CurveDistance;
                }
                else if (transStiff1.NodeAtStartPoint != null)
                {
                    prevEnd1 = curLen(transStiff1.NodeAtStartPoint);
                }
                else
                {
                    prevEnd1 = transStiff1.getSegment().CurveDistance + transStiff1.DistSeg_StartPoint();
                }

                // At end point.

                if (transStiff1.StiffenerAtEndPoint != null)
                {
                    prevEnd2 = transStiff1.StiffenerAtEndPoint.CurveDistance;
                }
                else if (transStiff1.NodeAtEndPoint != null)
                {
                    prevEnd2 = curLen(transStiff1.NodeAtEndPoint);
                }
                else
                {
                    prevEnd2 = Math.Min(transStiff1.getSegment(transStiff1.EndPoint).CurveDistance + transStiff1.DistSeg_EndPoint(), dist1);
                }

                transStiff1.Breadth = prevEnd2 - prevEnd1;

                transStiff1.move(prevEnd1);

                transIter++;
            }
        }

        /// <summary>
        /// Updates the plate layout.
        /// </summary>
        public void updatePlateLayout()
        {
            MEnumDistRef plateMeasure;
            int i, mode;
            double spar, dist1, dist2, distDiff, lastCurveDistanceForPlate;
            double prevEnd1;
            MPoint startPointForPlate;
            MPoint nextPt = new MPoint();
            MPoint endPointPanel = new MPoint();
            i = -1;
            prevEnd1 = 0.0;
            spar = 0.0;
            double dist1Calc;

            startPointForPlate = null;
            endPointPanel = null;
            nextPt = new MPoint();
            endPointPanel = EndPoint;

            MNode deckCorner;

            // spar is the curve distance of the deck corner, or 0 when there is none. Values of
            // 0.1 or less turn off the snapping below.
            if (getDeckCorner(out deckCorner))
            {
                spar = curLen(deckCorner);
            }

            MPlate plate;
            MPanelIterator<MPlate> plateIterator = Plates.InitIterator();
            Plates.GetItemsInContainer();

            // Pass 3; calculate breadth of plate(s) if not specified.
            // --------------------------------------------------------
            while (plateIterator.Current() != null)
            {
                plate = plateIterator.Current();
                startPointForPlate = plate.getStartPoint(ref startPointForPlate);

                // Slides the plate so it starts exactly where the previous plate ended, which
                // closes gaps and overlaps between plates.
                distDiff = prevEnd1 - plate.CurveDistance;
                plate.slide(distDiff);

                dist2 = plate.Breadth;

                dist1 = plate.getBreadthInput();
                // A breadth input below tolerance means the breadth was not given. The plate keeps
                // its current breadth, measured along the curve.
                if (dist1 < MConst.TOLERANCE)
                { // Plate breadth not specified.

                    dist1 = dist2;

                    plate.MessureAlong = MEnumDistRef.DISTCURVE;
                }

                plateMeasure = plate.MessureAlong;
                dist1Calc = plate.CurveDistance;

                mode = curNewPoint(startPointForPlate, dist1, plateMeasure, nextPt, ref i);
                // curNewPoint modes 1 to 3 count as failure, and the plate is ended at the panel
                // end point.
                if (mode > 0 && mode <= 3)
                { // Error!
                    nextPt = endPointPanel;
                }

                lastCurveDistanceForPlate = curLen(nextPt);

                // Only plates starting before the deck corner are snapped. A plate crossing the
                // corner is cut at it. A plate ending short of the corner by more than the
                // tolerance but less than 100 is stretched to it.
                if (spar > 0.1 && dist1Calc < spar)
                {
                    // Repositioning plate edge if edge of plate is on the opposite side
                    // of spar/deep tank/block.

                    if (dist1Calc < spar - MConst.TOLERANCE && lastCurveDistanceForPlate > spar)
                    {
                        mode = curNewPoint(StartPoint, spar, plateMeasure, nextPt, ref i);
                        lastCurveDistanceForPlate = spar;
                    }
                    else if (spar > lastCurveDistanceForPlate + MConst.TOLERANCE && spar < lastCurveDistanceForPlate + 100)
                    {
                        mode = curNewPoint(StartPoint, spar, plateMeasure, nextPt, ref i);
                        lastCurveDistanceForPlate = spar;
                    }
                }

                // The breadth is recomputed along the curve from the final end, so a snapped
                // plate's stored breadth matches its geometry.
                dist2 = lastCurveDistanceForPlate - dist1Calc;

                MPoint endPoint = new MPoint(nextPt.Y, nextPt.Z);
                plate.EndPoint = endPoint;

                distDiff = dist2 - plate.Breadth;

                plate.Breadth = dist2;

                prevEnd1 = lastCurveDistanceForPlate;

                plateIterator++;
            }
        }

        /// <summary>
        /// Makes an extra update of all stiffener objects.
        /// </summary>
        /// <param name="cs">C s.</param>
        public void UpdateRelations(MCrossSection cs)
        {
            this.UpdateRelations(cs, this);

            if (_plates != null)
            {
                foreach (MPlate plate in _plates)
                {
                    plate.Panel = this;
                    plate.Parent = this;
                    plate.UpdateRelations();
                }
            }

            if (_stiffeners != null)
            {
                foreach (MStiffener stiffener in _stiffeners)
                {
                    stiffener.Panel = this;
                    stiffener.Parent = this;
                    stiffener.UpdateRelations();
                }
            }

            if (_transverseStiffeners != null)
            {
                foreach (MTransverseStiffener transStiff in _transverseStiffeners)
                {
                    transStiff.Panel = this;
                    transStiff.Parent = this;
                    transStiff.UpdateRelations();
                }
            }

            if (_cutouts != null)
            {
                foreach (MCutOut cutout in _cutouts)
                {
                    cutout.Panel = this;
                }
            }

            if (_vehicleLoads != null)
            {
                foreach (MVehicleLoad vl in _vehicleLoads)
                {
                    vl.Panel = this;
                }
            }

            if (_deckLoads != null)
                foreach (MDeckLoad dl in _deckLoads)
                {
                    dl.Panel = this;
                }
        }
        /// <summary>
        /// Gets the panel path.
        /// </summary>
        /// <value>The panel path.</value>
        private string panelPath
        {
            get
            {
                return "/" + this.CrossSection.ScriptId + "/" + this.ScriptId;
            }
        }

        /// <summary>
        /// Reads the panel data from data base.
        /// </summary>
        /// <param name="dataBaseHandler">The data base handler.</param>
        internal void ReadPanelDataFromDataBase(ResultDataBaseHandler dataBaseHandler)
        {
            ReadPanelDataFromDataBase(dataBaseHandler, null, null);
        }
        /// <summary>
        /// Reads the panel data from data base.
        /// </summary>
        /// <param name="dataBaseHandler">The data base handler.</param>
        /// <param name="progressManager">The progress manager.</param>
        internal int ReadPanelDataFromDataBase(ResultDataBaseHandler dataBaseHandler, CSAnalysePositionList definedXPositionsOnly, IProgress progressManager)
        {
            if (progressManager != null)
            {
                progressManager.ReportProgress(-1, "Reading LCP results for '" + this.Name + "'");
            }

            MTable tempTable = new MTable();
            tempTable.TableInfo = CrossSection.TableInfo_LCP_stiffener;
            int noOfRows = dataBaseHandler.ReadPanelFromDataBase(panelPath + "/LCP results", ref tempTable, definedXPositionsOnly, progressManager);

            if (noOfRows > 0)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Creating LCP results for '" + this.Name + "'");
                }

                noOfRows = CreateLCPsAndSetResults(tempTable, progressManager);
            }

            // A negative count from either the read or the LCP creation aborts the remaining
            // reads.
            if (noOfRows < 0) return -1;

            if (progressManager != null)
            {
                progressManager.ReportProgress(-1, "Reading EPP results for '" + this.Name + "'");
            }

            tempTable = new MTable();
            tempTable.TableInfo = CrossSection.TableInfo_EPP_results;
            noOfRows = dataBaseHandler.ReadPanelFromDataBase(panelPath + "/EPP results", ref tempTable, definedXPositionsOnly, progressManager);

            if (noOfRows > 0)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Creating EPP results for '" + this.Name + "'");
                }

                noOfRows = CreateEPPsAndSetResults(tempTable, progressManager);
            }
            
            if (noOfRows < 0) return -1;

            if (progressManager != null)
            {
                progressManager.ReportProgress(-1, "Reading plate summary for '" + this.Name + "'");
            }
            tempTable = new MTable();
            tempTable.TableInfo = CrossSection.TableInfo_plate_summary;
            noOfRows = dataBaseHandler.ReadPanelFromDataBase(panelPath + "/plate summary", ref tempTable, definedXPositionsOnly, progressManager);
            if (noOfRows < 0) return -1;
            // The summary tables are attached only when the cross section has the matching status
            // object. The rows are still read either way.
            if (CrossSection.GetPlateSummaryStatusObject() != null)
            {
                MStatus.SetTableInChildOfParentStatus("Frame No", tempTable, "plate summary ", CrossSection.GetPlateSummaryStatusObject(), MStatusObjectTypes.Plate);
            }

            if (progressManager != null)
            {
                progressManager.ReportProgress(-1, "Reading stiffener summary for '" + this.Name + "'");
            }
            tempTable = new MTable();
            tempTable.TableInfo = CrossSection.TableInfo_stiffener_summary;
            noOfRows = dataBaseHandler.ReadPanelFromDataBase(panelPath + "/stiffener summary", ref tempTable, definedXPositionsOnly, progressManager);
            if (noOfRows < 0) return -1;
            if (CrossSection.GetStiffenerSummaryStatusObject() != null)
            {
                MStatus.SetTableInChildOfParentStatus("Frame No", tempTable, "stiffener summary ", CrossSection.GetStiffenerSummaryStatusObject(), MStatusObjectTypes.Stiffener);
            }

            if (progressManager != null)
            {
                progressManager.ReportProgress(-1, "Reading plate summary for '" + this.Name + "'");
            }
            tempTable = new MTable();
            tempTable.TableInfo = CrossSection.TableInfoPlateResult_1A1;
            noOfRows = dataBaseHandler.ReadPanelFromDataBase(panelPath + "/plate result 1A1", ref tempTable, definedXPositionsOnly, progressManager);
            if (noOfRows < 0) return -1;
            if (CrossSection.GetPlateSummaryStatusObject() != null)
            {
                MStatus.SetTableInChildOfParentStatus("xPos", tempTable, "plate summary ", CrossSection.GetPlateSummaryStatusObject(), MStatusObjectTypes.Plate);
            }

            if (progressManager != null)
            {
                progressManager.ReportProgress(-1, "Reading stiffener summary for '" + this.Name + "'");
            }
            tempTable = new MTable();
            tempTable.TableInfo = CrossSection.TableInfoStiffenerResult_1A1;
            noOfRows = dataBaseHandler.ReadPanelFromDataBase(panelPath + "/stiffener result 1A1", ref tempTable, definedXPositionsOnly, progressManager);
            if (noOfRows < 0) return -1;
            if (CrossSection.GetStiffenerSummaryStatusObject() != null)
            {
                MStatus.SetTableInChildOfParentStatus("xPos", tempTable, "stiffener summary ", CrossSection.GetStiffenerSummaryStatusObject(), MStatusObjectTypes.Stiffener);
            }

            MStatus fatigueSummaryStatus = CrossSection.GetStiffenerFatigueSummaryStatusObject();
            if (fatigueSummaryStatus != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading stiffener summary for Fatigue'" + this.Name + "'");
                }

                CSAnalysePositionList posListForFLSPos = null;
                // The fatigue positions are copied into a new list tagged SLS_ULS_LCP, so the
                // database read filters on them under that type. A null list means no filtering.
                if (definedXPositionsOnly != null)
                {
                    List<double> fLSposList = definedXPositionsOnly.GetPosOfType(CSAnalysisType.Fatigue);
                    posListForFLSPos = new CSAnalysePositionList();

                    foreach (double aPos in fLSposList)
                    {
                        posListForFLSPos.Add(aPos, CSAnalysisType.SLS_ULS_LCP);
                    }
                }

                tempTable = new MTable();
                tempTable.TableInfo = CrossSection.TableInfoFatigueStiffenerSummery;
                noOfRows = dataBaseHandler.ReadPanelFromDataBase("/Fatigue" + panelPath + "/StiffenerSummary", ref tempTable, posListForFLSPos, progressManager);
                if (noOfRows < 0) return -1;
                MStatus.SetTableInChildOfParentStatus("xPos", tempTable, "stiffener summary ", fatigueSummaryStatus, MStatusObjectTypes.Stiffener);


                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading stiffener Loading Conditions for Fatigue'" + this.Name + "'");
                }
                tempTable = new MTable();
                tempTable.TableInfo = CrossSection.TableInfoFatigueLoadConditions;
                noOfRows = dataBaseHandler.ReadPanelFromDataBase("/Fatigue" + panelPath + "/StiffenerLoadConds", ref tempTable, posListForFLSPos, progressManager);
                if (noOfRows < 0) return -1;
                fatigueSummaryStatus.SetFatigueLoadCondTableInChildOfParentStatus(tempTable, "stiffener summary ");


                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading Fatigue detailed Hot Spot Loading Conditions'" + this.Name + "'");
                }
                tempTable = new MTable();
                tempTable.TableInfo = CrossSection.TableInfoFatigueStiffenerHotSpotData;
                noOfRows = dataBaseHandler.ReadPanelFromDataBase("/Fatigue" + panelPath + "/HotSpotDetailed", ref tempTable, posListForFLSPos, progressManager);
                if (noOfRows < 0) return -1;
                fatigueSummaryStatus.SetFatigueHotSpotDetailInChildOfParentStatus(tempTable, "stiffener summary ");

                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading Fatigue, All positions data'" + this.Name + "'");
                }
                tempTable = new MTable();
                tempTable.TableInfo = CrossSection.TableInfoFatigueAllPositions;
                noOfRows = dataBaseHandler.ReadPanelFromDataBase("/Fatigue" + panelPath + "/AllPositionsAggregated", ref tempTable, posListForFLSPos, progressManager);
                if (noOfRows < 0) return -1;
                fatigueSummaryStatus.SetFatigueAllPositionsInChildOfParentStatus(tempTable);
            }

            return 1;
        }

        /// <summary>
        /// Creates the ep ps and set results.
        /// </summary>
        /// <param name="tempTable">The temp table.</param>
        private void CreateEPPsAndSetResults(MTable tempTable)
        {
            CreateEPPsAndSetResults(tempTable, null);
        }

        /// <summary>
        /// Creates the ep ps and set results.
        /// </summary>
        /// <param name="tempTable">The temp table.</param>
        /// <param name="progressManager">The progress manager.</param>
        [System.Runtime.InteropServices.ComVisible(false)]
        private int CreateEPPsAndSetResults(MTable tempTable, IProgress progressManager)
        {
            int noOfRows;

            foreach (MPlate plate in Plates)
            {
                plate.Epps.Clear();
            }
            tempTable.initializeReading();
            noOfRows = 0;
            for (int EppNo = 0; EppNo < tempTable.NumberOfRows; EppNo++)
            {
                if (progressManager != null)
                {
                    if (progressManager.CancellationPending) return -1;
                }
                tempTable.incrementRow();
                MNode startP = new MNode((double)tempTable.objectFromCell("y Start"), (double)tempTable.objectFromCell("z Start"));
                MNode endP = new MNode((double)tempTable.objectFromCell("y End"), (double)tempTable.objectFromCell("z End"));
                string scriptIDforPlate = tempTable.GetStringInCell(EppNo, "Plate");

                // Rows with the same end points, within _TOLERANCE, and the same plate ScriptId go
                // to one EPP. A new EPP is named after the index of its first row.
                MEpp epp = getEPP(startP, endP, scriptIDforPlate);
                if (epp == null)
                {//EPP don't exist - create it 
                    epp = new MEpp();
                    epp.Name = "EPP" + EppNo.ToString();
                    epp.ScriptId = epp.Name;
                    epp.Panel = this;
                    epp.NodeAtStartPoint = startP;
                    epp.NodeAtEndPoint = endP;
                    epp.UpdatePosition();
                    epp.Table.TableInfo = tempTable.TableInfo;

                    // An EPP whose plate ScriptId matches no plate is created but attached to no
                    // plate, so later rows cannot find it and each one creates another.
                    MPlate plate = GetPlate(scriptIDforPlate);
                    if (plate != null)
                    {
                        plate.Epps.Add(epp);
                        epp.Plate = plate;
                    }
                }
                // Read the epp data inn into the epp table
                epp.Table.AddRow(tempTable.Rows[EppNo]);
                noOfRows++;
            }
            return noOfRows;
        }

        /// <summary>
        /// Creates the lc ps and set results.
        /// </summary>
        /// <param name="table">The temp table.</param>
        internal void CreateLCPsAndSetResults(MTable table)
        {
            CreateLCPsAndSetResults(table, null);
        }
        /// <summary>
        /// Creates the lc ps and set results.
        /// </summary>
        /// <param name="table">The table to create LCPs on.</param>
        /// <param name="progressManager">The progress manager.</param>
        internal int CreateLCPsAndSetResults(MTable table, IProgress progressManager)
        {
            int No, noOfRows;
            // Remove all existing results
            foreach (MStiffener stiffener in _stiffeners)
            {
                stiffener.Lcp = null;
            }
            table.initializeReading();
            No = 0;
            noOfRows = 0;
            for (int LCPNo = 0; LCPNo < table.NumberOfRows; LCPNo++)
            {
                if (progressManager != null)
                {
                    if (progressManager.CancellationPending) return -1;
                }
                table.incrementRow();
                noOfRows++;
                double frameno = (double)table.objectFromCell("Frame No");
                double currentSectX = (double)table.objectFromCell("y");
                double currentSectZ = (double)table.objectFromCell("z");

                // The LCP is taken from Sect coord to workflow
                MPoint Point = snapSectScaPoint2WorkflowPoint(currentSectX, currentSectZ);

                MLcp lcp = getLCP(Point.Y, Point.Z);
                if (lcp == null)
                {//LCP don't exist - create it
                    lcp = new MLcp();
                    No++;
                    lcp.Name = "LCP" + No.ToString();
                    lcp.ScriptId = lcp.Name;
                    lcp.Panel = this;
                    lcp.setSectScaPoint(currentSectX, currentSectZ);
                    // Add the first row
                    lcp.Table.TableInfo = table.TableInfo;
                    lcp.Table.AddRow(table.currentRow);
                    MPilotObject obj = new MPanelObject();
                    // The new LCP goes to the stiffener nearest the projected point. With no
                    // stiffeners it is not kept, and every row for that point creates a fresh LCP.
                    this.NearestStiffener(new MPoint(Point.Y, Point.Z), ref obj);
                    if (obj != null)
                    {
                        ((MStiffener)obj).Lcp = lcp;
                    }
                }
                else
                {
                    if (lcp.Table == null)
                    {
                        // Should never happend
                        lcp.Table.TableInfo = table.TableInfo;
                        lcp.Table.AddRow(table.currentRow);
                    }
                    else
                    {
                        lcp.Table.AddRow(table.currentRow);
                    }
                }
            }
            return noOfRows;
        }

        /// <summary>
        /// Gets the LCP.
        /// </summary>
        /// <param name="yPos">The y position.</param>
        /// <param name="zPos">The z position.</param>
        /// <returns>Returns LCP object if a lcp is found</returns>
        private MLcp getLCP(double yPos, double zPos)
        {
            foreach (MStiffener stiffener in Stiffeners)
            {
                if (stiffener.Lcp != null)
                {
                    MLcp lcp = stiffener.Lcp;
                    if (Math.Abs(lcp.Position.Y - yPos) < _TOLERANCE &&
                        Math.Abs(lcp.Position.Z - zPos) < _TOLERANCE)
                    {
                        return lcp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the EPP.
        /// </summary>
        /// <param name="PosStart">The pos start node.</param>
        /// <param name="PosEnd">The pos end node.</param>
        /// <param name="scriptIDforPlate">The script I dfor plate.</param>
        private MEpp getEPP(MNode PosStart, MNode PosEnd, string scriptIDforPlate)
        {
            foreach (MPlate plate in Plates)
            {
                foreach (MEpp epp in plate.Epps)
                {
                    if (Math.Abs(epp.NodeAtStartPoint.Y - PosStart.Y) < _TOLERANCE &&
                        Math.Abs(epp.NodeAtStartPoint.Z - PosStart.Z) < _TOLERANCE &&
                        Math.Abs(epp.NodeAtEndPoint.Y - PosEnd.Y) < _TOLERANCE &&
                        Math.Abs(epp.NodeAtEndPoint.Z - PosEnd.Z) < _TOLERANCE && scriptIDforPlate == epp.Plate.ScriptId)
                    {
                        return epp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Snaps a Sections y,z to the center line (workflow) points.
        /// </summary>
        /// <param name="y">A sections y value in Sesam coordinates</param>
        /// <param name="z">A sections z value in Sesam coordinates</param>
        /// <returns>Returns a point in work flow coordinates</returns>
        public MPoint snapSectScaPoint2WorkflowPoint(double y, double z)
        {
            MPoint PosDNVSMT = new MPoint(y, z);
            MPoint PointProj = new MPoint();

            int seg = 0;
            // Calculate a projection of our point onto our center line..
            double dist = distPoint2Curve(PosDNVSMT, ref PointProj, ref seg);

            return PointProj;
        }
        /// <summary>
        /// Gets the plate.
        /// </summary>
        /// <param name="scriptIDP">The script ID of the plate.</param>
        public MPlate GetPlate(string scriptIDP)
        {
            foreach (MPlate plate in Plates)
            {
                if (plate.ScriptId == scriptIDP)
                    return plate;
            }
            return null;
        }

        /// <summary>
        /// Gets the number of instances. (Get the amount of time a panel is replicated in a calculation)
        /// </summary>
        /// <returns>The number of instances of a panel (1 or 2)</returns>
        public int getNoOfInstances()
        {
            int noOfInstances;
            bool curvedPlate;

            curvedPlate = !this.CrossSection.IsSymmetric;

            if (curvedPlate)
            {
                noOfInstances = 1;
            }
            else
            {
                noOfInstances = NoOfInstances(curvedPlate);
            }

            return noOfInstances;
        }

        /// <summary>
        /// Calculates the number of instances of this panel.
        /// </summary>
        /// <param name="fullModel">Defines if the given section is the symmetric section.</param>
        /// <returns>
        /// Number of instances
        /// </returns>
        public int NoOfInstances(bool fullModel)
        {
            MSegment pSeg;
            MPoint startP, endP;
            int noInst;
            MEnumLevel1 pos1 = default(MEnumLevel1);
            MEnumLevel2 pos2 = default(MEnumLevel2);
            double startY = 0.0;
            double endY = 0.0;
            double minY = 0.0;
            double maxY = 0.0;

            if (fullModel)
            {
                noInst = 1;
            }
            else
            {
                noInst = 2;
                MContainerIterator<MSegment> iter = Segments.InitIterator();
                int noOfSegments = Segments.GetItemsInContainer();
                for (int noSeg = 1; noSeg <= noOfSegments; noSeg++)
                {
                    pSeg = iter.Current();
                    startP = pSeg.StartNode;
                    endP = pSeg.EndNode;

                    double y1 = startP.Y;
                    double y2 = endP.Y;

                    // The first segment gives both Y values and the position codes. Middle
                    // segments add only their start Y, and the last one adds its end Y. Together
                    // these cover every node of a chained panel.
                    if (noSeg == 1)
                    {
                        startY = y1;
                        endY = y2;
                        minY = Math.Min(y1, y2);
                        maxY = Math.Max(y1, y2);
                        pos1 = pSeg.Level1Position;
                        pos2 = pSeg.Level2Position;
                    }
                    else if (noSeg == noOfSegments)
                    {
                        endY = y2;
                        minY = Math.Min(minY, y2);
                        maxY = Math.Max(maxY, y2);
                    }
                    else
                    {
                        minY = Math.Min(minY, y1);
                        maxY = Math.Max(maxY, y1);
                    }

                    iter++;
                }

                // A centre girder takes its count from its web panel. Without a separate web, it
                // counts once when it lies on the centre line or is symmetric about it. For
                // example, minY -500 and maxY 500 give a sum of 0, so the count is 1.
                if (pos2 == MEnumLevel2.LEVEL2_CENTER_GIRDER)
                {
                    MPanel webPanel;
                    int nPlates = 0;
                    double hWeb = 0.0, tWeb = 0.0, sigfPlate = 0.0, webAngle = 0.0;

                    getGirderWebData(out webPanel, ref nPlates, ref hWeb, ref tWeb, ref sigfPlate, ref webAngle);

                    if (webPanel != null && !object.ReferenceEquals(webPanel, this))
                    {
                        noInst = webPanel.NoOfInstances(fullModel);
                    }
                    else
                    {
                        if (Math.Abs(minY) < 0.1 && Math.Abs(maxY) < 0.1 ||
                                    Math.Abs(minY + maxY) < 0.1)
                        { // Centre girder.
                            noInst = 1;
                        }
                        else
                        {
                            noInst = 2;
                        }
                    }
                }
                else if (Math.Abs(startY) < 0.1 && Math.Abs(endY) < 0.1)
                { // At centre line but not a centre girder
                    // A panel with both ends on the centre line counts once if it is corrugated or
                    // lies wholly on the centre line. Otherwise it keeps 2.
                    if (Form == MEnumForm.Corrugated)
                    { // Corrugated plate
                        noInst = 1;
                    }
                    else if (Math.Abs(minY) < 0.1 && Math.Abs(maxY) < 0.1)
                    { // Symmetric plating
                        noInst = 1;
                    }
                }
                else
                {
                    if (Math.Abs(startY) < 0.1)
                    { // Start at centre level

                        // An upper or middle deck panel starting at the centre line counts once
                        // only when its first segment is a girder web or a double-bottom centre
                        // girder.
                        if (pos1 == MEnumLevel1.LEVEL1_UPPER_DECK ||
                            pos1 == MEnumLevel1.LEVEL1_MIDDLE_DECK)
                        {
                            if (pos2 == MEnumLevel2.LEVEL2_GIRDER_WEB_SEGMENT ||
                                pos2 == MEnumLevel2.LEVEL2_CENTER_GIRDER_ON_DOUBLE_BOTTOM)
                            {
                                noInst = 1;
                            }
                        }
                    }

                    if (Math.Abs(startY) < 0.1 || Math.Abs(endY) < 0.1)
                    { // End at centre level.
                        if (Form == MEnumForm.Corrugated)
                        {
                            noInst = 1;
                        }
                    }
                }
            }

            return noInst;
        }

        /// <summary>
        /// Gets the stiffener no.
        /// </summary>
        /// <param name="iSt">The I st.</param>
        /// <returns>
        /// Returns stiffener if a stiffener exist on the panel
        /// </returns>
        public MStiffener GetStiffenerNo(int iSt)
        {
            int i, iito;
            MStiffener theSt = null;

            MPanelIterator<MStiffener> stiffeners = Stiffeners.InitIterator();
            iito = Stiffeners.GetItemsInContainer();
            if (iSt > 0 && iSt <= iito)
            {
                i = 1;
                while (i < iSt)
                {
                    i++;
                    stiffeners++;
                }
                theSt = stiffeners.Current();
            }
            return theSt;
        }

        /// <summary>
        /// Gets the position codes at a curve distance.
        /// </summary>
        /// <param name="curveDist">The curve dist.</param>
        public void GetPositionCodes(double curveDist, ref MEnumLevel1 pos1, ref MEnumLevel2 pos2)
        {
            pos1 = default(MEnumLevel1);
            pos2 = default(MEnumLevel2);

            // The distance is clamped to 0 through the panel length, so points outside the panel
            // use the first or last segment.
            double dist = Math.Max(curveDist, 0.0);
            dist = Math.Min(dist, curLen(this.EndPoint));

            MSegment p1Seg = Segments.getObjectAt(dist, MEnumComparison.LEQ);

            pos1 = p1Seg.Level1Position;

            pos2 = p1Seg.Level2Position;
        }

        /// <summary>
        /// Calculates the spacing for stiffeners.
        /// </summary>
        /// <param name="warningList">Output the warning list</param>
        /// <returns>True if the function was success, false if not.</returns>
        public bool CalcSpacingForStiffeners(MList<string> warningList)
        {
            MPanelIterator<MStiffener> iter = Stiffeners.InitIterator();
            MStiffener prevStiff = null;
            MStiffener currStiff = null;
            MStiffener nextStiff = null;

            // Input/output Prev, Curr, Next stiff
            iter.Restart();
            if (iter.Current() != null)
            {
                nextStiff = iter.Current();
                iter++;
            }

            while (iter.Current() != null)
            {
                prevStiff = currStiff;
                currStiff = nextStiff;
                nextStiff = iter.Current();
                currStiff.bplate = currStiff.CalcSpacing(prevStiff, nextStiff, warningList);

                iter++;
            }

            if (nextStiff != null)
            {
                prevStiff = currStiff;
                currStiff = nextStiff;
                nextStiff = null;
                currStiff.bplate = currStiff.CalcSpacing(prevStiff, nextStiff, warningList);
            }



            return true;
        }

        /// <summary>
        /// Calculates the spacing for stiffeners... Currently only used from pilots
        /// </summary>
        [RuleInterfaceVisible("CalcSpacingForStiff", "object", false, "Calculate spacing for stiffeners.")]
        public bool CalcSpacingForStiff()
        {
            MList<string> warningList = new MList<string>();

            return CalcSpacingForStiffeners(warningList);
        }

        /// <summary>
        /// Gets the stiff node for point.
        /// </summary>
        /// <param name="atDistance">The at distance.</param>
        /// <param name="theStiffNode">On return, the stiffener node.</param>
        /// <returns>The function always returns 0.</returns>
        public int GetPrevStiffNode(double atDistance, out MNode theStiffNode)
        {
            return GetPrevStiffNode(atDistance, out theStiffNode, 20.0, true);
        }

        /// <summary>
        /// Gets the stiff node for point.
        /// </summary>
        /// <param name="atDistance">The at distance.</param>
        /// <param name="theStiffNode">On return, the stiffener node.</param>
        /// <returns>The function always returns 0.</returns>
        public int GetPrevStiffNode(double atDistance, out MNode theStiffNode, double angleCriteria, bool setStiffNodeBetweenCircularStraightRadiusLessThan800)
        {
            int result = 0;
            int noInBatchC;
            bool found = false;
            theStiffNode = null;
            MSegment p1Seg;
            
            MContainerIterator<MSegment> itSegment = Segments.InitIterator();

            for (noInBatchC = 1; noInBatchC <= Segments.GetItemsInContainer() && !found; noInBatchC++)
            {
                p1Seg = itSegment.Current();

                if (p1Seg.CurveDistance >= atDistance)
                {
                    found = true;
                }
                else
                {
                    MNode p1NodeS = p1Seg.StartNode;
                    if (p1NodeS.IsStiffNode(angleCriteria, setStiffNodeBetweenCircularStraightRadiusLessThan800) || noInBatchC == 1)
                    { // This stiff node is closer to search point at DistWanted
                        theStiffNode = p1NodeS;
                    }
                }

                itSegment++;
            }

            return result;
        }

        /// <summary>
        /// Gets the stiff node for point.
        /// </summary>
        /// <param name="atDistance">The dist wanted.</param>
        /// <param name="theStiffNode">The stiff node.</param>
        /// <returns></returns>
        public bool GetNextStiffNode(double atDistance, out MNode theStiffNode)
        {
            return GetNextStiffNode(atDistance, out theStiffNode, 20.0, true);
        }

        /// <summary>
        /// Gets the stiff node for point.
        /// </summary>
        /// <param name="atDistance">The dist wanted.</param>
        /// <param name="theStiffNode">The stiff node.</param>
        /// <returns></returns>
        public bool GetNextStiffNode(double atDistance, out MNode theStiffNode, double angleCriteria, bool setStiffNodeBetweenCircularStraightRadiusLessThan800)
        {
            int noInBatch;
            bool found = false;
            MSegment p1Seg;

            theStiffNode = null;

            MContainerIterator<MSegment> iter = Segments.InitIterator();

            for (noInBatch = 1; noInBatch <= Segments.GetItemsInContainer() && found == false; noInBatch++)
            {
                p1Seg = iter.Current();
                if (p1Seg.getEndCurveDistance() > atDistance || noInBatch == Segments.GetItemsInContainer())
                {
                    MNode p1NodeE = p1Seg.EndNode;
                    if (p1NodeE.IsStiffNode(angleCriteria, setStiffNodeBetweenCircularStraightRadiusLessThan800) || noInBatch == Segments.GetItemsInContainer())
                    { // This stiff node is closer to search point at DistWanted
                        theStiffNode = p1NodeE;
                        found = true;
                    }
                }

                iter++;
            }

            return found;
        }

        /// <summary>
        /// Gets the spacing between.
        /// </summary>
        /// <param name="p1">The P1.</param>
        /// <param name="p2">The p2.</param>
        /// <param name="distP1">The dist p1.</param>
        /// <param name="distP2">The dist p2.</param>
        /// <param name="lPoint">On return the L point.</param>
        /// <param name="distLPoint">On return, the distance between L point.</param>
        /// <returns>The resulting distance is returned.</returns>
        public double GetSpacingBetween(MPoint p1, MPoint p2,
            double distP1, double distP2,
            MPoint lPoint, out double distLPoint)
        {
            bool underRule = false;
            double a;
            double b;
            int noInBatch = 0;
            int noInBatchE = 0;
            int noInBatchL = 0;
            double ang;
            MPoint startP, endP;
            MPoint firstP = new MPoint();
            MPoint lastP = new MPoint();
            MNode startN, endN;
            MSegment theC1Seg, theC2Seg;

            MPanelIterator<MStiffener> stiffIterator = Stiffeners.InitIterator();

            //Initialize
            underRule = false;
            a = Math.Abs(distP1 - distP2);
            startP = StartPoint;
            endP = EndPoint;
            startN = StartNode;
            endN = EndNode;
            b = curLen(endP);

            // Find the "ideal's" L point.
            distLPoint = 0.5 * (distP1 + distP2);
            // The default L point is the midpoint along the curve. For 200 and 800 it lies at
            // curve distance 500.
            curNewPoint(startP,
                    distLPoint,
                    MEnumDistRef.DISTCURVE,
            lPoint,
                    ref noInBatch);

            curNewPoint(startP,
                    distP1 + 0.1,
                    MEnumDistRef.DISTCURVE,
                    firstP,
                    ref noInBatchE);

            curNewPoint(startP,
                    distP2 - 0.1,
                    MEnumDistRef.DISTCURVE,
                    lastP,
                    ref noInBatchL);

            // On a transverse bulkhead none of the end adjustments apply, so the plain spacing and
            // midpoint are returned.
            if (this.CrossSection.IsTransverseBulkhead)
            {
                underRule = true;
            }

            if (!underRule)
            {
                if (distP1 < MConst.TOLERANCE || distP2 < MConst.TOLERANCE)
                {
                    // A stiffener sitting at curve distance 0 stops the start-end adjustment,
                    // because the interval already ends at a real stiffener.
                    MStiffener firstStiffener = stiffIterator.getObjectAt(MConst.TOLERANCE, MEnumComparison.LEQ); // This will be the stiff at curveDist = 0.0.

                    if (firstStiffener != null)
                    {
                        if (Math.Abs(firstStiffener.CurveDistance) < MConst.TOLERANCE)
                        {
                            underRule = true;
                        }
                    }

                    if (!underRule)
                    {
                        noInBatch = startN.Segments.GetItemsInContainer();

                        if (noInBatch == 1)
                        {
                            if (Math.Abs(startP.Y) < MConst.TOLERANCE && this.CrossSection.IsSymmetric)
                            // Probably plate starting at a 'super node' on CL
                            {
                                //  50      |
                                //         /
                                // 30     _/ <-- Plate
                                // 10    /.|
                                // 00--'---------------------
                                //
                                //          <--------------> a

                                // Calculate a new "overstretch" L point.
                                ang = MUtil.uniqueAngle(MEnumAngMode.DEGREES, curAngle(startP));
                                if (Math.Abs(ang) < 10 ||
                                    Math.Abs(ang - 180) < 10)
                                {
                                    a *= 2;
                                    lPoint.SetCoordinates(startP);
                                    distLPoint = 0;
                                }
                            }
                            underRule = true;
                        }
                        else if (noInBatch == 2)
                        {
                            MContainerIterator<MSegment> segIter = startN.Segments.InitIterator();
                            theC1Seg = segIter.Current();
                            theC2Seg = (++segIter).Current();

                            // At a node shared by two segments that meet at nearly 180°, within
                            // 10°, the L point is moved to the node, but a is not doubled.
                            if (Math.Abs(theC1Seg.GetAngleToSegment(theC2Seg, false) - MConst.PI) < 10 / MConst.DEGPERRAD)
                            // Plate ending at a L-point between two sides.
                            {
                                //        E
                                //   C0	/
                                //     \/
                                //     /\
                                //    B  \  C1
                                //        \
                                //         A
                                // Pos:   0 until 40

                                // Overstretch.
                                lPoint.SetCoordinates(startP);
                                distLPoint = 0;
                                underRule = true;
                            }
                            else
                            {
                                underRule = true;
                            }
                        }
                        else // noInBatch == 3)
                        {
                            underRule = true;
                        }
                    }
                }

                if (!underRule)
                {
                    if (Math.Abs(distP1 - b) < MConst.TOLERANCE || Math.Abs(distP2 - b) < MConst.TOLERANCE)
                    {
                        // The same checks as at the start, made for an interval that ends at the
                        // panel's full length b.
                        MStiffener lastStiffener = stiffIterator.getObjectAt(b - MConst.TOLERANCE, MEnumComparison.GEQ); // This will be the stiff at curveDist = b.

                        if (lastStiffener != null)
                        {
                            if (Math.Abs(lastStiffener.CurveDistance) > b - MConst.TOLERANCE)
                            {
                                underRule = true;
                            }
                        }

                        if (!underRule)
                        {
                            noInBatch = endN.Segments.GetItemsInContainer();

                            if (noInBatch == 1)
                            {
                                if (Math.Abs(endP.Y) < MConst.TOLERANCE && this.CrossSection.IsSymmetric)
                                {
                                    //       /| 30
                                    //       \| 10
                                    // --------
                                    //       --> a
                                    // Pos:  0 - 30

                                    // Calculate new "overstretch" L point.
                                    ang = MUtil.uniqueAngle(MEnumAngMode.DEGREES, curAngle(endP));
                                    if (Math.Abs(ang) < 10 ||
                                        Math.Abs(ang - 180) < 10)
                                    {
                                        a *= 2;
                                        lPoint.SetCoordinates(endP);
                                        distLPoint = b;
                                    }
                                }
                            }
                            else if (noInBatch == 2)
                            {
                                MContainerIterator<MSegment> segIter = endN.Segments.InitIterator();
                                theC1Seg = segIter.Current();
                                theC2Seg = (++segIter).Current();
                                if (Math.Abs(theC1Seg.GetAngleToSegment(theC2Seg, false) - MConst.PI) < 10 / MConst.DEGPERRAD)
                                // Plate ending at a L-point between two sides.
                                {
                                    //  E
                                    // / C0
                                    // \/
                                    // /\
                                    // \  \ C1
                                    //  \ B
                                    //   A

                                    lPoint.SetCoordinates(endP);
                                    distLPoint = b;

                                    // Overstretch.
                                    underRule = true;
                                }
                            }
                        }
                    }
                }
            }

            return a; // Resulting distance - for reference.
        }


        /// <summary>
        /// Gets the compartment id.
        /// </summary>
        /// <param name="curveDist">The curve dist.</param>
        /// <returns></returns>
        public int GetLeftCsisCompartmentId(double curveDist)
        {
            MSegment pSeg = Segments.getObjectAt(curveDist, MEnumComparison.LEQ);
            // Check if the CSIS compartment is set manually in matrix-view
            if (pSeg != null && pSeg.LeftSideCsisCompartmentID >= 0)
            { // Return the manual mapped cell
                return pSeg.LeftSideCsisCompartmentID;
            }

            // Check if the CSIS compartment is already mapped manually
            else if (pSeg != null && pSeg.__leftCsisCompartment != null)
            { // Return the manual mapped cell
                return pSeg.__leftCsisCompartment.CCompartment_Id;
            }
            else
            {
                bool found;
                // Can throw when a cell exists but no compartment maps to it, because mapping
                // errors are not suppressed here.
                MCompartment3D comp = GetLeftCompartment(CrossSection.XPos, pSeg, false, out found);
                if (comp != null)
                {
                    if (found && comp.MirrorCompartment != null)
                    {
                        return comp.MirrorCompartment.CSISCompID;
                    }
                    else
                    {
                        return comp.CSISCompID;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets the compartment id.
        /// </summary>
        /// <param name="curveDist">The curve dist.</param>
        /// <returns></returns>
        public int GetRightCsisCompartmentId(double curveDist)
        {
            MSegment pSeg = Segments.getObjectAt(curveDist, MEnumComparison.LEQ);

            // Check if the CSIS compartment is set manually in matrix-view
            if (pSeg != null && pSeg.RightSideCsisCompartmentID >= 0)
            { // Return the manual mapped cell
                return pSeg.RightSideCsisCompartmentID;
            }
            // Check if the CSIS compartment is already mapped manually
            else if (pSeg != null && pSeg.__rightCsisCompartment != null)
            { // Return the manual mapped cell
                return pSeg.__rightCsisCompartment.CCompartment_Id;
            }
            else
            {
                bool found;
                MCompartment3D comp = GetRightCompartment(CrossSection.XPos, pSeg, false, out found);
                if (comp != null)
                {
                    if (found && comp.MirrorCompartment != null)
                    {
                        return comp.MirrorCompartment.CSISCompID;
                    }
                    else
                    {
                        return comp.CSISCompID;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets the left compartment.
        /// </summary>
        /// <param name="curveDist">The curve dist.</param>
        /// <returns></returns>
        public MCompartment3D GetLeftCompartment(double curveDist)
        {
            bool found;
            return GetLeftCompartment(curveDist, out found);
        }
        /// <summary>
        /// Gets the left compartment.
        /// </summary>
        /// <param name="curveDist">The curve dist.</param>
        /// <param name="ToBeMirroredAboutCL">true if found Left Compartment should be mirrored</param>
        /// <returns></returns>
        public MCompartment3D GetLeftCompartment(double curveDist, out bool ToBeMirroredAboutCL)
        {
            return GetLeftCompartment(CrossSection.XPos, curveDist, false, out ToBeMirroredAboutCL);
        }
        /// <summary>
        /// Gets the left compartment.
        /// </summary>
        /// <param name="curveDist">The curve dist.</param>
        /// <param name="suppressMappingError">true if no  mapping error should be thrown</param>
        /// <param name="ToBeMirroredAboutCL">true if found Left Compartment should be mirrored</param>
        /// <returns></returns>
        public MCompartment3D GetLeftCompartment(double XPos, double curveDist, bool suppressMappingError, out bool ToBeMirroredAboutCL)
        {
            MSegment pSeg = Segments.getObjectAt(curveDist, MEnumComparison.LEQ);
            return GetLeftCompartment(XPos, pSeg, suppressMappingError, out ToBeMirroredAboutCL);
        }

        /// <summary>
        /// Gets the left compartment.
        /// </summary>
        /// <param name="seg">The segment.</param>
        /// <param name="suppressMappingError">true if no  mapping error should be thrown</param>
        /// <param name="ToBeMirroredAboutCL">true if found Left Compartment should be mirrored</param>
        /// <returns></returns>
        private MCompartment3D GetLeftCompartment(double XPos, MSegment seg, bool suppressMappingError, out bool ToBeMirroredAboutCL)
        {
            MCompartment3D comp = null;
            ToBeMirroredAboutCL = false;

            if (seg != null)
            {
                MCell cell = seg.LeftCell;
                if (cell == null && this.CrossSection.IsSymmetric && seg.IsOnCL && seg.RightCell != null && seg.RightCell.yCg >= 0)
                {
                    cell = seg.RightCell;
                    ToBeMirroredAboutCL = true;
                }

                // A compartment's PointInTankRef overrides the lookup and returns early, skipping
                // the mapping-error check.
                if (cell != null && cell.Compartment.PointInTankRef != null)
                {
                    return cell.Compartment.PointInTankRef;
                }
                else
                {
                    MCrossSectionExtent crossSectionExtent = (MCrossSectionExtent)this.CrossSection.Parent;
                    if (crossSectionExtent != null)
                    {
                        if ((cell == null || cell.Cells3D.Count == 0))
                        {
                            // Extended CS's differs from first CS
                            if (!object.ReferenceEquals(this.CrossSection, crossSectionExtent.CrossSections[0]))
                            {
                                MCrossSection firstCrossSection = crossSectionExtent.CrossSections[0];
                                if (firstCrossSection != null)
                                {
                                    MSegment firstCrossSectionSegment = firstCrossSection.FindSegmentByGeometryAttribs(seg.StartNode, seg.EndNode, seg.Form, seg.Radius, seg.RotationDirection);
                                    if (firstCrossSectionSegment != null)
                                    {
                                        cell = firstCrossSectionSegment.LeftCell;
                                        if (cell == null && firstCrossSection.IsSymmetric && firstCrossSectionSegment.IsOnCL && firstCrossSectionSegment.RightCell != null && firstCrossSectionSegment.RightCell.yCg >= 0)
                                        {
                                            cell = firstCrossSectionSegment.RightCell;
                                            ToBeMirroredAboutCL = true;
                                        }
                                    }
                                }
                            }
                        }

                        comp = crossSectionExtent.GetCompartment(cell, XPos);
                    }

                    // A cell without a compartment throws unless suppressed. The message depends
                    // on whether this section comes after the first one in its extent.
                    if (!suppressMappingError && cell != null && comp == null)
                    {
                        MCrossSectionExtent extent = this.CrossSection.Parent as MCrossSectionExtent;
                        if (extent != null && extent.CrossSections.IndexOf(this.CrossSection) > 0)
                        {
                            throw new System.Exception("One or more compartments are not mapped. Goto 'Compartmentation'-tab under 'Compartments and Loads' and select 'Manual mapping'.");
                        }
                        else
                        {
                            throw new System.Exception("One or more compartments can not be found. If there are stool tanks at this X position a separate scantling must be inserted.");
                        }
                    }
                }
            }

            return comp;
        }

        /// <summary>
        /// Gets the right compartment.
        /// </summary>
        /// <param name="curveDist">The curve dist.</param>
        /// <returns></returns>
        public MCompartment3D GetRightCompartment(double curveDist)
        {
            bool found;
            return GetRightCompartment(curveDist, out found);
        }
        /// <summary>
        /// Gets the right compartment.
        /// </summary>
        /// <param name="curveDist">The curve dist.</param>
        /// <param name="ToBeMirroredAboutCL">true if found Right Compartment should be mirrored</param>
        /// <returns></returns>
        public MCompartment3D GetRightCompartment(double curveDist, out bool ToBeMirroredAboutCL)
        {
            return GetRightCompartment(CrossSection.XPos, curveDist, false, out ToBeMirroredAboutCL);
        }
        /// <summary>
        /// Gets the right compartment.
        /// </summary>
        /// <param name="curveDist">The curve dist.</param>
        /// <param name="suppressMappingError">true if no  mapping error should be thrown</param>
        /// <param name="ToBeMirroredAboutCL">true if found Right Compartment should be mirrored</param>
        /// <returns></returns>
        public MCompartment3D GetRightCompartment(double XPos, double curveDist, bool suppressMappingError, out bool ToBeMirroredAboutCL)
        {
            MSegment pSeg = Segments.getObjectAt(curveDist, MEnumComparison.LEQ);
            return GetRightCompartment(XPos, pSeg, suppressMappingError, out ToBeMirroredAboutCL);
        }
        /// <summary>
        /// Gets the right compartment.
        /// </summary>
        /// <param name="seg">The segment.</param>
        /// <param name="suppressMappingError">true if no  mapping error should be thrown</param>
        /// <param name="ToBeMirroredAboutCL">true if found Right Compartment should be mirrored</param>
        /// <returns></returns>
        private MCompartment3D GetRightCompartment(double XPos, MSegment seg, bool suppressMappingError, out bool ToBeMirroredAboutCL)
        {
            MCompartment3D comp = null;
            ToBeMirroredAboutCL = false;

            if (seg != null)
            {
                MCell cell = seg.RightCell;
                if (cell == null && this.CrossSection.IsSymmetric && seg.IsOnCL && seg.LeftCell != null && seg.LeftCell.yCg >= 0)
                {
                    cell = seg.LeftCell;
                    ToBeMirroredAboutCL = true;
                }

                if (cell != null && cell.Compartment.PointInTankRef != null)
                {
                    return cell.Compartment.PointInTankRef;
                }
                else
                {
                    MCrossSectionExtent crossSectionExtent = (MCrossSectionExtent)this.CrossSection.Parent;
                    if (crossSectionExtent != null)
                    {
                        if ((cell == null || cell.Cells3D.Count == 0))
                        {
                            // Extended CS's differs from first CS
                            if (!object.ReferenceEquals(this.CrossSection, crossSectionExtent.CrossSections[0]))
                            {
                                MCrossSection firstCrossSection = crossSectionExtent.CrossSections[0];
                                if (firstCrossSection != null)
                                {
                                    MSegment firstCrossSectionSegment = firstCrossSection.FindSegmentByGeometryAttribs(seg.StartNode, seg.EndNode, seg.Form, seg.Radius, seg.RotationDirection);
                                    if (firstCrossSectionSegment != null)
                                    {
                                        cell = firstCrossSectionSegment.RightCell;
                                        if (cell == null && firstCrossSection.IsSymmetric && firstCrossSectionSegment.IsOnCL && firstCrossSectionSegment.LeftCell != null && firstCrossSectionSegment.LeftCell.yCg >= 0)
                                        {
                                            cell = firstCrossSectionSegment.LeftCell;
                                            ToBeMirroredAboutCL = true;
                                        }
                                    }
                                }
                            }
                        }
                        comp = crossSectionExtent.GetCompartment(cell, XPos);
                    }

                    if (!suppressMappingError && cell != null && comp == null)
                    {
                        MCrossSectionExtent extent = this.CrossSection.Parent as MCrossSectionExtent;
                        if (extent != null && extent.CrossSections.IndexOf(this.CrossSection) > 0)
                        {
                            throw new System.Exception("One or more compartments are not mapped. Goto 'Compartmentation'-tab under 'Compartments and Loads' and select 'Manual mapping'.");
                        }
                        else
                        {
                            throw new System.Exception("One or more compartments can not be found. If there are stool tanks at this X position a separate scantling must be inserted.");
                        }
                    }
                }
            }

            return comp;
        }
        /// <summary>
        /// Gets the right cell 2D.
        /// </summary>
        /// <param name="seg">The segment.</param>
        /// <returns></returns>
        public MCell GetRightCell2D(MSegment seg)
        {
            bool ToBeMirroredAboutCL;
            return GetRightCell2D(seg, out ToBeMirroredAboutCL);
        }
        /// <summary>
        /// Gets the right cell 2D.
        /// </summary>
        /// <param name="seg">The segment.</param>
        /// <param name="ToBeMirroredAboutCL">True if right cell should be mirrored</param>
        /// <returns></returns>
        public MCell GetRightCell2D(MSegment seg, out bool ToBeMirroredAboutCL)
        {
            MCell cell = null;
            ToBeMirroredAboutCL = false;

            if (seg != null)
            {
                cell = seg.RightCell;
                if (cell == null && this.CrossSection.IsSymmetric && seg.IsOnCL && seg.LeftCell != null && seg.LeftCell.yCg >= 0)
                {
                    cell = seg.LeftCell;
                    ToBeMirroredAboutCL = true;
                }

                MCrossSectionExtent crossSectionExtent = (MCrossSectionExtent)this.CrossSection.Parent;
                if (crossSectionExtent != null)
                {
                    if (cell == null)
                    {
                        // Extended CS's differs from first CS
                        if (!object.ReferenceEquals(this.CrossSection, crossSectionExtent.CrossSections[0]))
                        {
                            MCrossSection firstCrossSection = crossSectionExtent.CrossSections[0];
                            if (firstCrossSection != null)
                            {
                                seg = firstCrossSection.FindSegmentByGeometryAttribs(seg.StartNode, seg.EndNode, seg.Form, seg.Radius, seg.RotationDirection);
                                if (seg != null)
                                {
                                    cell = seg.RightCell;
                                    if (cell == null && firstCrossSection.IsSymmetric && seg.IsOnCL && seg.LeftCell != null && seg.LeftCell.yCg >= 0)
                                    {
                                        cell = seg.LeftCell;
                                        ToBeMirroredAboutCL = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    cell = null;
                }
            }

            return cell;
        }

        /// <summary>
        /// Gets the left cell 2D.
        /// </summary>
        /// <param name="seg">The segment.</param>
        /// <returns></returns>
        public MCell GetLeftCell2D(MSegment seg)
        {
            bool ToBeMirroredAboutCL;
            return GetLeftCell2D(seg, out ToBeMirroredAboutCL);
        }
        /// <summary>
        /// Gets the left cell 2D.
        /// </summary>
        /// <param name="seg">The segment.</param>
        /// <param name="ToBeMirroredAboutCL">True if left cell should be mirrored</param>
        /// <returns></returns>
        public MCell GetLeftCell2D(MSegment seg, out bool ToBeMirroredAboutCL)
        {
            MCell cell = null;
            ToBeMirroredAboutCL = false;

            if (seg != null)
            {
                cell = seg.LeftCell;
                if (cell == null && this.CrossSection.IsSymmetric && seg.IsOnCL && seg.RightCell != null && seg.RightCell.yCg >= 0)
                {
                    cell = seg.RightCell;
                    ToBeMirroredAboutCL = true;
                }

                MCrossSectionExtent crossSectionExtent = (MCrossSectionExtent)this.CrossSection.Parent;
                if (crossSectionExtent != null)
                {
                    if (cell == null)
                    {
                        // Extended CS's differs from first CS
                        if (!object.ReferenceEquals(this.CrossSection, crossSectionExtent.CrossSections[0]))
                        {
                            MCrossSection firstCrossSection = crossSectionExtent.CrossSections[0];
                            if (firstCrossSection != null)
                            {
                                seg = firstCrossSection.FindSegmentByGeometryAttribs(seg.StartNode, seg.EndNode, seg.Form, seg.Radius, seg.RotationDirection);
                                if (seg != null)
                                {
                                    cell = seg.LeftCell;
                                    if (cell == null && firstCrossSection.IsSymmetric && seg.IsOnCL && seg.RightCell != null && seg.RightCell.yCg >= 0)
                                    {
                                        cell = seg.RightCell;
                                        ToBeMirroredAboutCL = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    cell = null;
                }
            }

            return cell;
        }

        /// <summary>
        /// Gets the curve distance for node.
        /// </summary>
        /// <param name="nodeP">The node p.</param>
        /// <returns></returns>
        public double CurveDistanceForNode(MNode nodeP)
        {
            return curLen(nodeP);
        }
        /// <summary>
        /// Gets the prev stiff node.
        /// </summary>
        /// <param name="curveDistanceP">The curve distance p.</param>
        /// <returns></returns>
        public MNode PrevStiffNode(double curveDistanceP)
        {
            MNode stiffNode;
            this.GetPrevStiffNode(curveDistanceP, out stiffNode);
            return stiffNode;
        }

        /// <summary>
        /// Gets the prev stiff node.
        /// </summary>
        /// <param name="curveDistanceP">The curve distance p.</param>
        /// <param name="angleCriteria">Angle criteria between adjacent sements to determine if a node is a stiffener node or not.</param>
        /// <param name="setStiffNodeBetweenCircularStraightRadiusLessThan800">Found node will always be a stiffener node if this paramater is set to true.</param>
        /// <returns></returns>
        public MNode PrevStiffNode(double curveDistanceP, double angleCriteria, bool setStiffNodeBetweenCircularStraightRadiusLessThan800)
        {
            MNode stiffNode;
            this.GetPrevStiffNode(curveDistanceP, out stiffNode, angleCriteria, setStiffNodeBetweenCircularStraightRadiusLessThan800);
            return stiffNode;
        }
        /// <summary>
        /// Gets the next stiff node.
        /// </summary>
        /// <param name="curveDistanceP">The curve distance p.</param>
        /// <returns></returns>
        public MNode NextStiffNode(double curveDistanceP)
        {
            MNode stiffNode;
            this.GetNextStiffNode(curveDistanceP, out stiffNode);
            return stiffNode;
        }

        /// <summary>
        /// Gets the next stiff node.
        /// </summary>
        /// <param name="curveDistanceP">The curve distance p.</param>
        /// <param name="angleCriteria">Angle criteria between adjacent sements to determine if a node is a stiffener node or not.</param>
        /// <param name="setStiffNodeBetweenCircularStraightRadiusLessThan800">Found node will always be a stiffener node if this paramater is set to true.</param>
        /// <returns></returns>
        public MNode NextStiffNode(double curveDistanceP, double angleCriteria, bool setStiffNodeBetweenCircularStraightRadiusLessThan800)
        {
            MNode stiffNode;
            this.GetNextStiffNode(curveDistanceP, out stiffNode, angleCriteria, setStiffNodeBetweenCircularStraightRadiusLessThan800);
            return stiffNode;
        }

        /// <summary>
        /// Gets the length curve length between point and the StartPoint of the panel.
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>The length curve length between point and the StartPoint of the panel</returns>
        public double GetCurveLengthAtPoint(MPoint point)
        {
            double curveLength;

            // TryAdd keeps whichever value arrived first if two callers compute the same point at
            // the same time, so the cache can be read from several threads.
            if (this._curveLengthCache != null && 
                this._curveLengthCache.TryGetValue(point, out curveLength))
            {
                return curveLength;
            }

            curveLength = curLen(point);

            if (this._curveLengthCache != null)
            {
                _ = this._curveLengthCache.TryAdd(point, curveLength);
            }

            return curveLength;
        }

        /// <summary>
        /// Gets the segment containing the specified point.
        /// </summary>
        /// <param name="point">A point</param>
        /// <returns>The segment containing the specified point</returns>
        public MSegment GetSegment(MPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            return GetSegment(curLen(point));
        }

        /// <summary>
        /// Gets the root segment containing the specified point curve length from the StartPoint of the panel.
        /// </summary>
        /// <param name="pl">The the point curve length</param>
        /// <returns>The segment containing the specified point</returns>
        public MSegment GetSegment(double pl)
        {
            foreach (MSegment segment in Segments)
            {
                double sl = this.GetCurveLengthAtPoint(segment.StartNode);
                double el = this.GetCurveLengthAtPoint(segment.EndNode);

                if (pl + 0.01 >= Math.Min(sl, el) && pl - 0.01 <= Math.Max(sl, el))
                {
                    return segment;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds only segments overlapping [sl, el] by more than 1, so segments merely touching at
        /// an end are left out. A null list is ignored.
        /// </summary>
        public void GetSegments(double sl, double el, List<MSegment> segments)
        {
            if (segments == null)
            {
                return;
            }

            foreach (MSegment segment in Segments)
            {
                double sl2 = this.GetCurveLengthAtPoint(segment.StartNode);
                double el2 = this.GetCurveLengthAtPoint(segment.EndNode);

                //Calculate overlap segments length
                double dOverlapLength = CrossSectionUtils.GetOverlapLength(sl, el, sl2, el2);

                if (dOverlapLength > 1)
                {
                    segments.Add(segment);
                }
            }
        }

        /// <summary>
        /// Gets the segments between start- and end-points.
        /// </summary>
        /// <param name="sp">The cartesian poistion of the start-point</param>
        /// <param name="ep">The cartesian poistion of the end-point</param>
        /// <param name="segments">The retrieved (list of) segments</param>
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

            //Calculate curve lengths for start point
            double sl = this.curLen(sp);
            //Calculate curve lengths for end point
            double el = this.curLen(ep);

            this.GetSegments(sl, el, segments);
        }

        /// <summary>
        /// Calculates the position codes of the segments overlapping a specified interval, choosing the codes with the longest overlap.
        /// </summary>
        /// <param name="sl">The curve length between the StartPoint of the panel and the start-point</param>
        /// <param name="el">The curve length between the StartPoint of the panel and the end-point</param>
        /// <param name="level1Pos">The resulting value of the level1 position</param>
        /// <param name="level2Pos">The resulting value of the level2 position</param>
        public void CalculatePositionCodes(double sl, double el, out MEnumLevel1 level1Pos, out MEnumLevel2 level2Pos)
        {
            level1Pos = default(MEnumLevel1);
            level2Pos = default(MEnumLevel2);

            List<MSegment> segments = new List<MSegment>();

            //Find overlapping segments
            this.GetSegments(sl, el, segments);

            if (segments.Count > 0)
            {
                if (segments.Count == 1)
                {
                    //Get values of coordinates (sl,el) found inside segment
                    level1Pos = segments[0].Level1Position;
                    level2Pos = segments[0].Level2Position;
                }
                else
                {
                    List<double> lengths = new List<double>(), lengths1 = new List<double>();
                    List<MEnumLevel1> level1Poss = new List<MEnumLevel1>();
                    List<MEnumLevel2> level2Poss = new List<MEnumLevel2>();

                    foreach (var seg in segments)
                    {
                        double seg_sl = seg.CurveDistance;
                        double seg_el = seg.getEndCurveDistance();

                        //Calculate overlap segments length
                        double dOverlapLength = CrossSectionUtils.GetOverlapLength(sl, el, seg_sl, seg_el);
                        MEnumLevel1 level1 = seg.Level1Position;
                        MEnumLevel2 level2 = seg.Level2Position;

                        bool exist = false;

                        for (int i = 0; i < lengths.Count && !exist; i++)
                        {
                            if (level1 == level1Poss[i] && level2 == level2Poss[i] )
                            {
                                exist = true;
                                lengths[i] += dOverlapLength;
                            }
                        }

                        if (!exist)
                        {
                            lengths.Add(dOverlapLength);
                            level1Poss.Add(level1);
                            level2Poss.Add(level2);
                        }                        
                    }

                    double l = 0;

                    for (int i = 0; i < lengths.Count; i++)
                    {
                        if (lengths[i] > l)
                        {
                            level1Pos = level1Poss[i];
                            level2Pos = level2Poss[i];
                            l = lengths[i];
                        }
                    }

                }
            }
        }
    }
}
