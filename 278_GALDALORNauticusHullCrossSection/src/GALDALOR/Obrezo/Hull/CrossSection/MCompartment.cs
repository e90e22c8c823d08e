/*
 * Models one compartment of a hull cross-section as a list of cells, whose segments carry nodes
 * and panel position tags. CalcArea sums cell areas and area moments into the compartment area and
 * centroid, doubling them for a symmetric section, and records whether any cell is open at the
 * centreline. GetTopBreadth reads that flag and the stored _xCg, so CalcArea must run first.
 * GetTopBreadth then uses getHighestSegmentAtNode to walk the nearly level top segments on each
 * side, giving the top breadth and a free-surface point per side. A separate rule chain turns the
 * set of distinct panel positions into a numeric type and category pair, which
 * CreateCompartmentGroupNameFromPanelRefs maps to a group name.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
    public class MCompartment : MPilotObject
    {

        #region fields
        /// <summary>
        /// Cells of this compartment. CalcArea, GetTopBreadth, getHighestSegmentAtNode and the
        /// panel-type rules all iterate this list. The Cells property returns this same list, so
        /// changes made through it show up in every later calculation.
        /// </summary>
        private MList<MCell> _cells = new MList<MCell>();
        /// <summary>
        /// true if compartment is opened at C/L
        /// </summary>
        private bool _openAtCL = false;
        private MEnumCompartmentType _compartmentId;
        //geometrical data
        private double _compArea = 0;
        /// <summary>
        /// CrossSection wich compartment belongs too
        /// </summary>
        private MCrossSection _crossSection;
        /// <summary>
        /// Geometric centroid from the last CalcArea call. It stays 0 when the summed area is not
        /// above MConst.TOLERANCE.
        /// </summary>
        private double _yCgGeom;
        private double _zCgGeom;
        /// <summary>
        /// _yCg and _zCg get the geometric centroid at the end of CalcArea. _xCg is not assigned in
        /// this class; GetTopBreadth copies it into _xFreeSf.
        /// </summary>
        protected double _xCg;
        protected double _yCg;
        protected double _zCg;
        //freeSurface data for heel angle +-10deg
        private double _xFreeSf;
        /// <summary>
        /// Per-side free-surface results of GetTopBreadth: the y and z of a midpoint, and a breadth
        /// that is the same maximum breadth on both sides.
        /// </summary>
        private double _yFreeSfL;
        private double _zFreeSfL;
        private double _bFreeSfL;
        private double _yFreeSfR;
        private double _zFreeSfR;
        private double _bFreeSfR;
        //geometrical values
        private double _yFreeSfLGeom;
        /// <summary>
        /// Midpoints between the two extreme nodes found on each side. GetTopBreadth copies them
        /// into _yFreeSf/_zFreeSf, swapping sides when the heights straddle half of shipD * 1000.
        /// </summary>
        private double _zFreeSfLGeom;
        private double _yFreeSfRGeom;
        private double _zFreeSfRGeom;

        //CSIS data
        private int _CSIS_Comp_ID = -2;  //for no better comp ID available first free comp ID is -1.
        /// <summary>
        /// Both IDs start at -2, below the first free ID of -1 that the comment mentions. This
        /// class only stores them, through CSISCompID and mirrorCSISCompID.
        /// </summary>
        private int _mirror_CSIS_Comp_ID = -2; //for no better comp ID available first free comp ID is -1.

        //CSIS Comp. group settings
        private string _GroupText = "";
        private string _SideText = "";

        private BoundingBox _bounding;

        /// <summary>
        /// Exposed through the virtual IsMirrorObject, so a subclass can change how the mirror flag
        /// is reported.
        /// </summary>
        protected bool _mirrorCompartment = false;

        private bool _symmetricCompartment = false;

        #endregion
        #region constructors/destructors

        /// <summary>
        /// This constructor leaves _crossSection null, so CrossSection must be set before CalcArea
        /// meets a symmetric or centreline-open cell. Both constructors set Simplified and
        /// CSISCompChildID. These properties are XmlIgnore, so XmlSerializer never restores them,
        /// and a deserialized object keeps the constructor values.
        /// </summary>
        public MCompartment () { Simplified = false; CSISCompChildID = -1; }
        public MCompartment ( MCrossSection section , MEnumCompartmentType compId )
        {
            _compartmentId = compId;
            _crossSection = section;
            Simplified = false; CSISCompChildID = -1;
        }
        #endregion

        #region propetries
        public MList<MCell> Cells { get { return _cells; } }
        public MCrossSection CrossSection { get { return _crossSection; } set { _crossSection = value; } }
        public int CSISCompID { get { return _CSIS_Comp_ID; } set { _CSIS_Comp_ID = value; } }
        public int mirrorCSISCompID { get { return _mirror_CSIS_Comp_ID; } set { _mirror_CSIS_Comp_ID = value; } }
        #endregion
        public virtual bool IsMirrorObject { get { return _mirrorCompartment; } set { _mirrorCompartment = value; } }

        public bool SymmetricCompartment { get { return _symmetricCompartment; } set { _symmetricCompartment = value; } }

        public BoundingBox Bounding { get { return _bounding; } set { _bounding = value; } }

        public string GroupText { get { return _GroupText; } set { _GroupText = value; } }

        public string SideText { get { return _SideText; } set { _SideText = value; } }

        /// <summary>
        /// Excluded from XML serialization, so this reference is null after deserialization until
        /// code assigns it again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public MCompartment3D PointInTankRef { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool Simplified { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int CSISCompChildID { get; set; }

        /// <summary>
        /// Sets both outputs to 0, then collects the Level1Position of every segment in every cell.
        /// Each value is added once, and the set goes to the rule chain. If no rule matches, the
        /// caller gets (0, 0).
        /// </summary>
        public void GetCompartmentTypeFromPanelRefs(ref Int32 compType, ref Int32 compCategory, bool isContainerShip)
        {
            compType = 0; compCategory = 0;
            // Contains is checked before each Add, so each position appears once. The rules below
            // test membership only, so the order of the list has no effect.
            List<MEnumLevel1> positions = new List<MEnumLevel1>();

            foreach (MCell cell in Cells)
            {
                foreach (MSegment seg in cell.Segments)
                {
                    if(!positions.Contains(seg.Level1Position))
                        positions.Add(seg.Level1Position);
                }
            }
            GetCompartmentTypeFromLevel1Positions(positions, ref compType, ref compCategory, isContainerShip);
        }

        /// <summary>
        /// Ordered rule chain: the first rule whose conditions hold writes compType and
        /// compCategory and returns. An earlier rule therefore hides any later one that the same
        /// set also meets. The method itself never resets the outputs, so on no match they keep the
        /// values passed in; GetCompartmentTypeFromPanelRefs zeroes them first. Example: {TTOP,
        /// SIDE} fails the first two rules (no VBHD) and the third (no GBOTTOM), then matches the
        /// fourth, giving (1, 13).
        /// </summary>
        protected void GetCompartmentTypeFromLevel1Positions(List<MEnumLevel1> level1Positions
                                                            , ref Int32 compType, ref Int32 compCategory
                                                            , bool isContainerShip)
        {
            // Needs a corrugated bulkhead or tank top together with VBHD, plus SIDE or TTOP, and
            // none of the five excluded positions. isContainerShip only changes the result of this
            // rule and the next one.
            if ((level1Positions.Contains(MEnumLevel1.BHD_Corrugrated)
                 || level1Positions.Contains(MEnumLevel1.TTOP_Corrugated))
                 &&
                 level1Positions.Contains(MEnumLevel1.VBHD))
            {
                if(level1Positions.Contains(MEnumLevel1.SIDE)
                || level1Positions.Contains(MEnumLevel1.TTOP))
                {
                    if (!level1Positions.Contains(MEnumLevel1.GBOTTOM)
                        && !level1Positions.Contains(MEnumLevel1.SIDE_corrugated)
                        && !level1Positions.Contains(MEnumLevel1.SIDE_LONG)
                        && !level1Positions.Contains(MEnumLevel1.LONGBHD)
                        && !level1Positions.Contains(MEnumLevel1.LongWatertight))
                    { 
                        if (isContainerShip)
                        {
                            compType = 12;
                            compCategory = 8;
                        }
                        else
                        {
                            compType = 2;
                            compCategory = 9;
                        }
                        return;
                    }
                }
            }
            // Same checks as the previous rule, except that HorizontalWatertight_corru takes the
            // place of the corrugated bulkhead or tank top.
            if (level1Positions.Contains(MEnumLevel1.HorizontalWatertight_corru) &&
                    level1Positions.Contains(MEnumLevel1.VBHD))
            {
                if (level1Positions.Contains(MEnumLevel1.SIDE)
                || level1Positions.Contains(MEnumLevel1.TTOP))
                {
                    if (!level1Positions.Contains(MEnumLevel1.GBOTTOM)
                        && !level1Positions.Contains(MEnumLevel1.SIDE_corrugated)
                        && !level1Positions.Contains(MEnumLevel1.SIDE_LONG)
                        && !level1Positions.Contains(MEnumLevel1.LONGBHD)
                        && !level1Positions.Contains(MEnumLevel1.LongWatertight))
                    {
                        if (isContainerShip)
                        {
                            compType = 12;
                            compCategory = 8;
                        }
                        else
                        {
                            compType = 2;
                            compCategory = 9;
                        }
                        return;
                    }
                }
            }
            // Needs all four of GBOTTOM, SIDE, VBHD and TTOP. It must stay ahead of the TTOP+SIDE
            // rule, because any set it matches would also give (1, 13) there.
            if (level1Positions.Contains(MEnumLevel1.GBOTTOM) &&
                    level1Positions.Contains(MEnumLevel1.SIDE)
                    && level1Positions.Contains(MEnumLevel1.VBHD) &&
                    level1Positions.Contains(MEnumLevel1.TTOP))
            {
                compType = 1;
                compCategory = 12;
                return;
            }
            if (level1Positions.Contains(MEnumLevel1.TTOP) && level1Positions.Contains(MEnumLevel1.SIDE))
            {
                compType = 1;
                compCategory = 13;
                return;
            }
            // Only reached when TTOP and SIDE are not both present. VBHD must be absent.
            if (level1Positions.Contains(MEnumLevel1.HorizontalWatertight_corru)
                && level1Positions.Contains(MEnumLevel1.DeckWatertight)
                && !level1Positions.Contains(MEnumLevel1.VBHD))
            {
                compType = 1;
                compCategory = 6;
                return;
            }

            // VerticalWatertight with a bottom or side panel, but no VBHD, gives (1, 5). With VBHD
            // present, the set falls through to later rules such as GBOTTOM+VBHD.
            if (level1Positions.Contains(MEnumLevel1.VerticalWatertight))
            {
                if (level1Positions.Contains(MEnumLevel1.GBOTTOM) ||
                    level1Positions.Contains(MEnumLevel1.SIDE_corrugated) || 
                    level1Positions.Contains(MEnumLevel1.SIDE))
                {
                    if (!level1Positions.Contains(MEnumLevel1.VBHD))
                    {
                        compType = 1;
                        compCategory = 5;
                        return;
                    }
                }
            }
            if (level1Positions.Contains(MEnumLevel1.GBOTTOM)
                && level1Positions.Contains(MEnumLevel1.VBHD))
            {
                compType = 1;
                compCategory = 4;
                return;
            }
            // Needs SIDE_LONG and DeckWatertight without TTOP or SIDE, plus either VBHD or
            // GBOTTOM.
            if (!level1Positions.Contains(MEnumLevel1.TTOP) 
                && !level1Positions.Contains(MEnumLevel1.SIDE) 
                && level1Positions.Contains(MEnumLevel1.SIDE_LONG)
                && level1Positions.Contains(MEnumLevel1.DeckWatertight))
            {
                if (level1Positions.Contains(MEnumLevel1.VBHD) ||
                    level1Positions.Contains(MEnumLevel1.GBOTTOM))
                {
                    compType = 3;
                    compCategory = 1;
                    return;
                }
            }
            if (level1Positions.Contains(MEnumLevel1.TTOP)
                && level1Positions.Contains(MEnumLevel1.DeckWatertight)
                && level1Positions.Contains(MEnumLevel1.VBHD))
            {
                compType = 3;
                compCategory = 3;
                return;
            }
            // The four rules from here give compType 6. Their categories 15, 14, 17 and 16 are the
            // ones CreateCompartmentGroupNameFromPanelRefs names individually.
            if (level1Positions.Contains(MEnumLevel1.DeckWatertight)
                && level1Positions.Contains(MEnumLevel1.VoidInner)
                && !level1Positions.Contains(MEnumLevel1.TTOP)
                && !level1Positions.Contains(MEnumLevel1.VBHD))
            {
                compType = 6;
                compCategory = 15;
                return;
            }
            if (level1Positions.Contains(MEnumLevel1.VBHD)
                && level1Positions.Contains(MEnumLevel1.LONGBHD)
                && !level1Positions.Contains(MEnumLevel1.TTOP)
                && !level1Positions.Contains(MEnumLevel1.DeckWatertight))
            {
                compType = 6;
                compCategory = 14;
                return;
            }
            // Only reached when earlier rules failed, so a set with DeckWatertight, VoidInner and
            // neither TTOP nor VBHD has already returned 15.
            if (level1Positions.Contains(MEnumLevel1.DeckWatertight)
                && level1Positions.Contains(MEnumLevel1.VoidTop))
            {
                compType = 6;
                compCategory = 17;
                return;
            }
            // Last rule. A set matching nothing leaves the outputs untouched.
            if (level1Positions.Contains(MEnumLevel1.VBHD)
                || level1Positions.Contains(MEnumLevel1.VerticalWatertight))
            {
                if (level1Positions.Contains(MEnumLevel1.VoidBot))
                {
                    compType = 6;
                    compCategory = 16;
                    return;
                }
            }
        }

        /// <summary>
        /// Always classifies with isContainerShip false, so the container-ship pair (12, 8) never
        /// occurs here. Type 2 and type 3 both give "Cargo", type 1 gives "WB", and type 6 is split
        /// by category. Any other pair, including the (0, 0) no-match result, gives "VoidSpace".
        /// </summary>
        public string CreateCompartmentGroupNameFromPanelRefs()
        {
            Int32 compType = 0;
            Int32 compCategory = 0;
            GetCompartmentTypeFromPanelRefs(ref compType, ref compCategory, false);
            if (compType == 2 )
                return "Cargo";
            else if(compType == 1)
                return "WB";
            else if(compType == 3)
                return "Cargo"; // Why write CF?  Better aggragated with Cargo.
            else if(compType == 6)
            {
                // Category 15 or 14 gives a stool name with the Lbhd suffix, 17 or 16 gives one
                // without it, and any other type-6 category falls back to "VoidSpace".
                if(compCategory == 15)
                    return "UpperStoolLbhd";
                else if (compCategory == 14)
                    return "LowerStoolLbhd";
                else if (compCategory == 17)
                    return "UpperStool";
                else if (compCategory == 16)
                    return "LowerStool";
                else
                    return "VoidSpace";
            }
            else
                return "VoidSpace";
        }

        #region methods

        /// <summary>
        /// Sums cell areas and area moments into the compartment area and geometric centroid, and
        /// returns the area. It also sets _openAtCL, which GetTopBreadth reads later.
        /// </summary>
        public double CalcArea ()
        {
            int loop, cellCount;
            double xCg = 0;
            double yCg = 0;
            bool symmetric = false;
            // Area and the open flag are reset on every call, so repeated calls recompute rather
            // than accumulate.
            _openAtCL = false;
            _compArea = 0.0;
            cellCount = Cells.GetItemsInContainer();
            MContainerIterator<MCell> iter = _cells.InitIterator();
            for (loop = 1; loop <= cellCount; loop++)
            {
                MCell cell = iter.Current();
                // Once any cell reports IsSymmetric, symmetric stays true for the rest of the
                // loop.
                symmetric = symmetric || cell.IsSymmetric;
                _compArea += cell.Area;
                // The local xCg adds up area times the cell's zCg, which is the vertical moment
                // later divided into _zCgGeom. yCg adds up the horizontal moment.
                xCg += cell.Area * cell.zCg;
                yCg += cell.Area * cell.yCg;
                if (cell.OpenAtCL) 
                    _openAtCL = true;
                ++iter;
            }
            // The sum covers one half only when the section is symmetric. Area and vertical moment
            // are then doubled, so the z centroid is unchanged and the y centroid becomes 0.
            // _crossSection is dereferenced only on this path.
            if (symmetric || _openAtCL)
            {
                if (_crossSection.IsSymmetric)
                {
                    _compArea *= 2;
                    xCg *= 2;
                    yCg = 0;   //symmetry
                }
            }
            // Example: cells of area 2 and 3 with zCg 1 and 4 give area 5 and moment 14, so
            // _zCgGeom is 2.8. After doubling, 10 and 28 give the same 2.8. Near-zero area sets
            // the centroid to 0 instead of dividing.
            if (_compArea > MConst.TOLERANCE)
            {
                _yCgGeom = yCg / _compArea;
                _zCgGeom = xCg / _compArea;
            }
            else
            {
                _yCgGeom = 0;
                _zCgGeom = 0;
            }
            _yCg = _yCgGeom;
            _zCg = _zCgGeom;
            return _compArea;
        }

        /// <summary>
        /// Finds each side's highest node, walks left and right from it while segments stay within
        /// 10 degrees of level, and takes the span of the nodes reached as that side's breadth. It
        /// returns the larger side breadth and stores the free-surface midpoints. It needs
        /// _openAtCL and _xCg from an earlier CalcArea.
        /// </summary>
        public double GetTopBreadth ( double shipD )
        {
            double deltaY, deltaZ;
            double bOne;
            double bTwo;
            double maxBreadth;
            // tan(pi/18) is the tangent of 10 degrees, about 0.176. A segment whose rise over run
            // exceeds it ends a walk.
            double tvalue = Math.Tan(MConst.PI / 18.0);
            int cellCount;
            bool isMaxFoundLeft = false;
            bool symmetric = false;
            bOne = bTwo = maxBreadth = 0; //values computed for left and right hand compartment areas
            _yFreeSfL = _zFreeSfL = _bFreeSfL = 0;
            _yFreeSfR = _zFreeSfR = _bFreeSfR = 0;
            _yFreeSfLGeom = _zFreeSfLGeom = 0;
            _yFreeSfRGeom = _zFreeSfRGeom = 0;

            cellCount = _cells.GetItemsInContainer();
            // With no cells the method returns 0 and leaves every free-surface value at 0.
            if (cellCount <= 0)
                return maxBreadth;

            MSegment topSegment;
            MNode currentNode;
            MNode topNodeL = null; //start node at top of compartment
            MNode topNodeR = null;

            MNode maxNodeL = null;
            MNode maxNodeR = null;

            MNode minNodeL = null;
            MNode maxNode1L = null;
            MEnumDirection traversalDir;

            _xFreeSf = _xCg;

            MContainerIterator<MCell> cellIterate = _cells.InitIterator();
            for (int cellLoop = 0; cellLoop < cellCount; cellLoop++)
            {
                MCell cell = cellIterate.Current();  

                symmetric = symmetric || cell.IsSymmetric;
                int segmentCount = cell.Segments.GetItemsInContainer();

                MContainerIterator<MSegment> segIterate = cell.Segments.InitIterator();
                for (int segLoop = 0; segLoop < segmentCount; segLoop++)
                {
                    MSegment seg = segIterate.Current();
                    // A segment's side is decided by its start node only. A start at Y = 0 counts
                    // as right. The end node can still become that side's top node even when it
                    // lies on the other side.
                    if (seg.StartNode.Y < -MConst.TOLERANCE)
                    {
                        if (topNodeL == null)
                        {
                            topNodeL = seg.StartNode;
                        }
                        else if (seg.StartNode.Z > topNodeL.Z)
                        {
                            topNodeL = seg.StartNode;
                        }

                        if (seg.EndNode.Z > topNodeL.Z)
                        {
                            topNodeL = seg.EndNode;
                        }
                    }
                    else
                    {
                        if (topNodeR == null)
                        {
                            topNodeR = seg.StartNode;
                        }
                        else if (seg.StartNode.Z > topNodeR.Z)
                        {
                            topNodeR = seg.StartNode;
                        }
                        if (seg.EndNode.Z > topNodeR.Z)
                        {
                            topNodeR = seg.EndNode;
                        }
                    }
                    ++segIterate;
                }
                ++cellIterate;
            }

            if (topNodeL != null)
                maxNodeL = topNodeL; //min/max node will not only be the top node BUT bottom of compartment
            if (topNodeR != null)
                maxNodeR = topNodeR;

            // Each half starts from its own top node. If that node was never found (null), the
            // half is skipped and its breadth and midpoint stay 0.
            for (int compIterate = 1; compIterate <= 2; compIterate++) //for each half of compartment
            {
                if (compIterate == 1)
                {
                    currentNode = topNodeL;
                    // The extreme nodes are reset per half but shared by the LEFT and RIGHT walks,
                    // so after both walks they hold the smallest and largest Y reached in either
                    // direction.
                    minNodeL = topNodeL;
                    maxNode1L = topNodeL;
                }
                else
                {
                    currentNode = topNodeR;
                    minNodeL = topNodeR;
                    maxNode1L = topNodeR;
                }

                if (currentNode != null)
                {
                    for (int iTrv = 1; iTrv <= 2; iTrv++) //left or right hand class of compartment
                    {
                        //set traverse direction
                        if (iTrv == 1)
                            traversalDir = MEnumDirection.LEFT;
                        else
                            traversalDir = MEnumDirection.RIGHT;

                        MNode traverseNode = currentNode;

                        isMaxFoundLeft = false; //initial value - true if we need to stop traversing a half and start traversing the other

                        do
                        {
                            topSegment = getHighestSegmentAtNode(traversalDir, traverseNode);
                            if (topSegment == null)
                                break;

                            MNode startNode = topSegment.StartNode;
                            MNode endNode = topSegment.EndNode;
                            deltaY = Math.Abs(startNode.Y - endNode.Y);
                            deltaZ = Math.Abs(startNode.Z - endNode.Z);

                            // A vertical segment (deltaY under tolerance) or one steeper than 10
                            // degrees ends the walk. Its nodes are not added to the extremes.
                            if (deltaY < MConst.TOLERANCE)
                            {
                                isMaxFoundLeft = true;
                            }
                            else if (deltaZ / deltaY > tvalue)
                            {
                                isMaxFoundLeft = true;
                            }

                            if (!isMaxFoundLeft)
                            {
                                if (startNode.Y < minNodeL.Y)
                                    minNodeL = startNode;
                                if (endNode.Y < minNodeL.Y)
                                    minNodeL = endNode;

                                if (startNode.Y > maxNode1L.Y)
                                    maxNode1L = startNode;
                                if (endNode.Y > maxNode1L.Y)
                                    maxNode1L = endNode;

                                // The next step starts from the furthest node found so far in the
                                // walk direction. getHighestSegmentAtNode only offers segments
                                // whose other end lies strictly further that way.
                                if (iTrv == 1)
                                    traverseNode = minNodeL;
                                else
                                    traverseNode = maxNode1L;
                            }
                        }
                        while (!isMaxFoundLeft);
                    }
                    // In symmetric mode, a half that touches the centreline is doubled from its
                    // widest |Y|; otherwise its breadth is the span between extremes. Example:
                    // extremes at Y 0 and 4000 give 8000, while -3000 and -1000 give 2000.
                    if (symmetric)
                    {
                        if (Math.Abs(minNodeL.Y) < MConst.TOLERANCE
                            || Math.Abs(maxNode1L.Y) < MConst.TOLERANCE)
                        {
                            if (compIterate == 1)
                            {
                                bOne = Math.Max(Math.Abs(minNodeL.Y), Math.Abs(maxNode1L.Y)) * 2;
                            }
                            else
                            {
                                bTwo = Math.Max(Math.Abs(minNodeL.Y), Math.Abs(maxNode1L.Y)) * 2;
                            }
                        }
                        else
                        {
                            if (compIterate == 1)
                            {
                                bOne = Math.Abs(minNodeL.Y - maxNode1L.Y);
                            }
                            else
                            {
                                bTwo = Math.Abs(minNodeL.Y - maxNode1L.Y);
                            }
                        }
                    }
                    else
                    {
                        if (compIterate == 1)
                        {
                            // Without symmetry the breadth is the Y span, clamped at 0.
                            bOne = Math.Max(maxNode1L.Y - minNodeL.Y, 0);
                        }
                        else
                        {
                            bTwo = Math.Max(maxNode1L.Y - minNodeL.Y, 0);
                        }

                    }
                    if (compIterate == 1)
                    {
                        maxNodeL = maxNode1L;
                        _yFreeSfLGeom = 0.5 * (minNodeL.Y + maxNode1L.Y);
                        _zFreeSfLGeom = 0.5 * (minNodeL.Z + maxNode1L.Z);
                    }
                    else
                    {
                        // The right half stores its minimum-Y node in maxNodeR. The symmetric
                        // fallback below reads that node when the left midpoint is missing.
                        maxNodeR = minNodeL;
                        _yFreeSfRGeom = 0.5 * (minNodeL.Y + maxNode1L.Y);
                        _zFreeSfRGeom = 0.5 * (minNodeL.Z + maxNode1L.Z);
                    }
                }
            }
            maxBreadth = Math.Max(bOne, bTwo);

            // If the left midpoint height is near 0 while the right one is not, the left side is
            // filled from the right. It is mirrored in Y when the compartment is open at the
            // centreline, taken from maxNodeR for symmetric cells, and copied otherwise. The next
            // block does the same in the other direction.
            if (_zFreeSfLGeom < MConst.TOLERANCE && _zFreeSfRGeom > MConst.TOLERANCE)
                if (_openAtCL)
                {
                    _yFreeSfLGeom = -_yFreeSfRGeom;
                    _zFreeSfLGeom = _zFreeSfRGeom;
                }
                else
                    if (symmetric)
                {
                    _yFreeSfLGeom = maxNodeR.Y;
                    _zFreeSfLGeom = maxNodeR.Z;
                    _yFreeSfRGeom = _yFreeSfLGeom;
                    _zFreeSfRGeom = _zFreeSfLGeom;
                }
                else
                {
                    _yFreeSfLGeom = _yFreeSfRGeom;
                    _zFreeSfLGeom = _zFreeSfRGeom;
                }

            if (_zFreeSfRGeom < MConst.TOLERANCE && _zFreeSfLGeom > MConst.TOLERANCE)
                if (_openAtCL)
                {
                    _yFreeSfRGeom = -_yFreeSfLGeom;
                    _zFreeSfRGeom = _zFreeSfLGeom;
                }
                else
                    if (symmetric)
                {
                    _yFreeSfRGeom = maxNodeL.Y;
                    _zFreeSfRGeom = maxNodeL.Z;
                    _yFreeSfLGeom = _yFreeSfRGeom;
                    _zFreeSfLGeom = _zFreeSfRGeom;
                }
                else
                {
                    _yFreeSfRGeom = _yFreeSfLGeom;
                    _zFreeSfRGeom = _zFreeSfLGeom;
                }

            // Each side normally keeps its own midpoint. When the two heights straddle 0.5 * shipD
            // * 1000, the lower side takes the higher side's point. Example: shipD 20 sets the
            // threshold at 10000, so left z 8000 and right z 12000 make the left point equal the
            // right one.
            if (_zFreeSfLGeom < 0.5 * shipD * 1000 && _zFreeSfRGeom > 0.5 * shipD * 1000)
            {
                _yFreeSfL = _yFreeSfRGeom;
                _zFreeSfL = _zFreeSfRGeom;
                _bFreeSfL = maxBreadth;
            }
            else
            {
                _yFreeSfL = _yFreeSfLGeom;
                _zFreeSfL = _zFreeSfLGeom;
                _bFreeSfL = maxBreadth;
            }


            if (_zFreeSfRGeom < 0.5 * shipD * 1000 && _zFreeSfLGeom > 0.5 * shipD * 1000)
            {
                _yFreeSfR = _yFreeSfLGeom;
                _zFreeSfR = _zFreeSfLGeom;
                _bFreeSfR = maxBreadth;
            }
            else
            {
                _yFreeSfR = _yFreeSfRGeom;
                _zFreeSfR = _zFreeSfRGeom;
                _bFreeSfR = maxBreadth;
            }

            return maxBreadth;
        }

        /// <summary>
        /// Scans every segment of every cell for one joined to pNode0 whose far node lies strictly
        /// left (LEFT) or right (RIGHT) of it in Y. It returns the one whose far node is highest;
        /// on a tie the first found is kept.
        /// </summary>
        private MSegment getHighestSegmentAtNode ( MEnumDirection travDir, MNode pNode0 )
        {
            MSegment highSeg = null;
            MNode maxNode = null;

            MContainerIterator<MCell> cellIter = _cells.InitIterator();

            int cellCount = _cells.GetItemsInContainer();

            for (int loop = 0; loop < cellCount; loop++)
            {
                MCell cell = cellIter.Current();
                MContainerIterator<MSegment> segIter = cell.Segments.InitIterator();
                int totSegments = cell.Segments.GetItemsInContainer();

                for (int iLoop = 0; iLoop < totSegments; iLoop++)
                {
                    MSegment curSeg = segIter.Current();

                    MNode sNode = curSeg.StartNode;
                    MNode eNode = curSeg.EndNode;
                  
                    // Nodes are matched with ==, so a segment connects only if it shares this node
                    // object under MNode's equality. A different node at the same coordinates does
                    // not connect.
                    if (sNode == pNode0)
                    {
                        if ((travDir == MEnumDirection.LEFT) && (eNode.Y < pNode0.Y))
                        {
                            if (maxNode == null)
                            {
                                highSeg = curSeg;
                                maxNode = eNode;
                            }
                            else if (eNode.Z > maxNode.Z)
                            {
                                highSeg = curSeg;
                                maxNode = eNode;
                            }
                        }
                        else if ((travDir == MEnumDirection.RIGHT) && (eNode.Y > pNode0.Y))
                        {
                            if (maxNode == null)
                            {
                                highSeg = curSeg;
                                maxNode = eNode;
                            }
                            else if (eNode.Z > maxNode.Z)
                            {
                                highSeg = curSeg;
                                maxNode = eNode;
                            }
                        }
                    }
                    else if (eNode == pNode0)
                    {
                        if ((travDir == MEnumDirection.LEFT) && (sNode.Y < pNode0.Y))
                        {
                            if (maxNode == null)
                            {
                                highSeg = curSeg;
                                maxNode = sNode;
                            }
                            else if (sNode.Z > maxNode.Z)
                            {
                                highSeg = curSeg;
                                maxNode = sNode;
                            }
                        }
                        else if ((travDir == MEnumDirection.RIGHT) && (sNode.Y > pNode0.Y))
                        {
                            if (maxNode == null)
                            {
                                highSeg = curSeg;
                                maxNode = sNode;
                            }
                            else if (sNode.Z > maxNode.Z)
                            {
                                highSeg = curSeg;
                                maxNode = sNode;
                            }
                        }
                    }
                    ++segIter;
                }
                ++cellIter;
            }
            // Null means no qualifying neighbour. GetTopBreadth then ends that walk with the
            // extremes it has.
            return highSeg;
        }
        #endregion

    }
}
