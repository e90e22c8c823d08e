using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using GALDALOR.Nauticus.Hull.CsisModel.Enums;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// A single segment of a panel between two nodes, either straight or a circular arc. Its start
    /// node, end node and optional left and right cells keep back-references to it, which Remove
    /// and the node setters keep in step.
    /// </summary>
    [Guid("7BB45C9F-0A33-4c0c-89D2-F6B33BBDE0A0")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MSegment: MPanelObject
    {
        public double[] Sigmaxl_f 
        {
            get
            {
                return sigmaxl_f;
            }
            set
            {
                sigmaxl_f = value;
            }
        }
        public double[] Sigmaxl_b 
        {
            get
            {
                return sigmaxl_b;
            }
            set
            {
                sigmaxl_b = value;
            }
        }
        public double[] Sigmay_f 
        {
            get
            {
                return sigmay_f;
            }
            set
            {
                sigmay_f = value;
            }
        }
        public double[] Sigmay_b 
        {
            get
            {
                return sigmay_b;
            }
            set
            {
                sigmay_b = value;
            }
        }
        public double[] Taul_f 
        {
            get
            {
                return taul_f;
            }
            set
            {
                taul_f = value;
            }
        }

        public double[] Taul_b 
        {
            get
            {
                return taul_b;
            }
            set
            {
                taul_b = value;
            }
        }

        private MNode _startNode = new MNode();
        private MNode _endNode = new MNode();
        private MPoint _centre = new MPoint();
        private MEnumForm _form = MEnumForm.Straight;  //circular(angle) / straight
        private bool _isRadiusLocked = true;    //An internal radius is locked while placing a segment. When the segment is placed, the radius is unlocked.

        /// <summary>
        /// Each stress array holds two values and is indexed only by the Get_/Set_ accessors below.
        /// Any index other than 0 or 1 throws IndexOutOfRangeException.
        /// </summary>
        private double[] sigmaxl_f = new double[2];
        private double[] sigmaxl_b = new double[2];
        private double[] sigmay_f = new double[2];
        private double[] sigmay_b = new double[2];
        private double[] taul_f = new double[2];
        private double[] taul_b = new double[2];

        public MSegment()
        {
            // An ID of -1 means no compartment override. IsCsisCompartmentsUsedForOverride treats
            // only values of 0 or above as set.
            LeftSideCsisCompartmentID = -1;
            RightSideCsisCompartmentID = -1;
        }

        //***********************************************************************
        /// <summary>
        /// Segment is part of a panel. There are two nodes, which define the segment end positions. 
        /// Further is the radius of the segment, the rotation direction, the line type 
        /// </summary>
        /// <param name="panel"> the panel, where the segment beleongs to</param>
        /// <param name="start"> Node Point on Main Frame of Segment</param>
        /// <param name="end"> Node Point on Main Frame of Segment</param>
        /// <param name="newForm">Curve type = circular/straight</param>
        /// <param name="newRadius">If the cuve is a circular then we need radius</param>
        /// <param name="newRotDirection"> if we have radius then we have also rotation direction</param> 
        public MSegment(MPanel panel, MNode start, MNode end, MEnumForm newForm, double newRadius, MEnumRotationDirection newRotDirection)
        {
            Panel = panel;

            _startNode = start;
            _endNode = end;
            _form = newForm;
            _radius = newRadius;
            _rotationDirection = newRotDirection;

            // Passing the not-set marker makes init derive the curve distance itself: 0 for the
            // first segment, otherwise the curve length from the panel start to this start node.
            double newCurveDistance = MConst.MCurveDistanceNotSet; //We do not know the curve distance because the panel has not been built
            init(panel, start, end, newCurveDistance, newForm, newRadius, newRotDirection);

            // Both constructors set these IDs, since the int default of 0 counts as an override in
            // IsCsisCompartmentsUsedForOverride.
            LeftSideCsisCompartmentID = -1;
            RightSideCsisCompartmentID = -1;
        }

        public bool IsRadiusLocked
        {
            get
            {
                return _isRadiusLocked;
            }
            set
            {
                _isRadiusLocked = value;
            }
        }

        // -----------------------------------------------------------------------------
        /// <summary>
        /// Create a new segment of a panel. Initialize basic attributes.
        /// Used while building a panel. 
        /// Can dynamically add segments to an existing panel.
        /// Tangency is maintained with an already existing segment or panel, 
        /// by changing direction of a positioning vector if required.
        /// </summary>
        /// <param name="panel">Panel holding the segment
        /// </param>
        /// <param name="start">Node Point on Main Frame of Segment</param>
        /// <param name="end">Node Point on Main Frame of Segment</param>
        /// <param name="newCurveDistance">Curve distance of Segment</param>
        /// <param name="newForm">Curve type = circular/straight</param>
        /// <param name="newRadius">Segment radius</param>
        /// <param name="newRotDirection">Segment rotation direction</param>
        public MSegment(MPanel panel, MNode start, MNode end, double newCurveDistance, MEnumForm newForm, double newRadius, MEnumRotationDirection newRotDirection)
        {
            Panel = panel;

            _startNode = start;
            _endNode = end;
            _form = newForm;
            _radius = newRadius;
            _rotationDirection = newRotDirection;

            init(panel, start, end, newCurveDistance, newForm, newRadius, newRotDirection);

            LeftSideCsisCompartmentID = -1;
            RightSideCsisCompartmentID = -1;
        }

        public override MPoint Position
        {
            get
            {
                // Reads return the start node, not base.Position. Writes still go to the base, so
                // a value that is set is not the value that is read back.
                return _startNode;
            }
            set
            {
                base.Position = value;
            }
        }

        // -----------------------------------------------------------------------------
        /// <summary>
        /// Locking and releasing of the segment components. 
        /// During the placing of the segment we need information if the segment is a circular arc or straight
        /// and that would lead to possible conflict, which would than lead to wrong meshing.
        /// with locking functions we took care about this arbitrary effect.
        /// </summary>
        public bool isRadiusLocked()
        {
            return _isRadiusLocked;
        }

        public void SetRadiusLocked()
        {
            _isRadiusLocked = true;
        }

        public void SetRadiusReleased()
        {
            _isRadiusLocked = false;
        }

        public void Set_sigmaxl_f(int i, double value)
        {
            sigmaxl_f[i] = value;
        }

        public double Get_sigmaxl_f(int i)
        {
            return sigmaxl_f[i];
        }

        public void Set_sigmaxl_b(int i, double value)
        {
            sigmaxl_b[i] = value;
        }

        public double Get_sigmaxl_b(int i)
        {
            return sigmaxl_b[i];
        }

        public void Set_sigmay_f(int i, double value)
        {
            sigmay_f[i] = value;
        }

        public double Get_sigmay_f(int i)
        {
            return sigmay_f[i];
        }

        public void Set_sigmay_b(int i, double value)
        {
            sigmay_b[i] = value;
        }

        public double Get_sigmay_b(int i)
        {
            return sigmay_b[i];
        }

        public void Set_taul_f(int i, double value)
        {
            taul_f[i] = value;
        }

        public double Get_taul_f(int i)
        {
            return taul_f[i];
        }

        public void Set_taul_b(int i, double value)
        {
            taul_b[i] = value;
        }

        public double Get_taul_b(int i)
        {
            return taul_b[i];
        }

        public override double getEndCurveDistance()
        {
            return Panel.GetCurveLengthAtPoint(EndNode);
        }

        public override double Breadth
        {
            get
            {
                // Breadth is the curve length along the panel between the two end nodes, taken as
                // an absolute value so node order does not matter. For example, curve lengths 1200
                // and 2000 give 800.
                double startCurveLength = Panel.GetCurveLengthAtPoint(StartNode);
                double endCurveLength = Panel.GetCurveLengthAtPoint(EndNode);
                return Math.Abs(startCurveLength - endCurveLength);
            }
        }

        /// <summary>
        /// _segStat encodes cell discovery: 1 means the left cell is found, 2 the right, 3 both,
        /// and 4 a free end. Zeroing it resets the search.
        /// </summary>
        public void Zero_segStat()
        {
            _segStat = 0;
        }

        public void SetFreeEndSegm()
        {
            _segStat = 4;
        }

        // -----------------------------------------------------------------------------
        /// <summary>
        /// Derived from Pilots RLib. This function is used to find a relative position of the y axis in the centre of panel height
        /// </summary>
        /// <param name="p">The line which is divided</param>
        /// <param name="q">The line which divides</param>
        public double distPoint2Seg(MPoint p, MPoint q)
        {
            MSegment segment = this;
            return MCurLib.distPoint2Seg(ref segment, ref p, ref q);
        }

        // -----------------------------------------------------------------------------
        /// <summary>
        /// Derived from Pilots RLib Function.
        /// Find centre of a circular arc defined by two positions and a vector.
        /// Used to calculate the centre of a vertical corrugation, from the end point vector.
        /// </summary>
        /// <param name="p1">Segment start position</param>
        /// <param name="p2">Segment end position</param>
        /// <param name="p3">Vector position </param>
        /// <param name="radius">Radius</param>
        public int cir2Vect(MPoint p1, MPoint p2, MPoint p3, double radius)
        {
            MSegment segment = this;
            return MCurLib.cir2Vect(p1, p2, p3, radius, ref segment);
        }

        // -----------------------------------------------------------------------------
        /// <summary>
        /// Derived from Pilots RLib Function.
        /// generates a circular arc with the given radius, passing through two given positions.
        /// Updates the circular arc attributes of a panel segment.
        /// </summary>
        /// <returns>1 if the circle cannot pass through the two positions</returns>
        public int cir2Points(MPoint start, MPoint end, double radius, MEnumRotationDirection rotDir)
        {
            MSegment segment = this;
            return MCurLib.cir2Points(start, end, radius, rotDir, ref segment);
        }

        // -----------------------------------------------------------------------------
        /// <summary>
        /// Derived from Pilots RLib Function.
        /// Calculate positions optimum angle in segment.
        /// </summary>
        /// <param name="pointToFindCurveAngleAt">Position to find angle for</param>
        /// <returns>Angle in radians</returns>
        public double cirAngle(MPoint pointToFindCurveAngleAt)
        {
            return MCurLib.cirAngle(this, pointToFindCurveAngleAt, 1e-05);
        }

        // -----------------------------------------------------------------------------
        /// <summary>
        /// Derived from Pilots RLib Function.
        /// This function is used to find a radius vector in a curve
        /// </summary>
        public double cirRadiusVector(MPoint pointToFindCurveAngleAt)
        {
            return MCurLib.cirRadiusVector(this, pointToFindCurveAngleAt);
        }

        // -----------------------------------------------------------------------------
        /// <summary>
        /// Derived from Pilots RLib Function.
        /// Calculate one or two new points where a straight line or a part of a straight line 
        /// in Y or Z direction intersects the circular arc.
        /// </summary>
        /// <param name="lineDir">Line direction
        /// </param>
        /// <param name="yz">Y or Z coordinate
        /// </param>
        /// <param name="pNew1">First intersection position</param>
        /// <param name="pNew2">Second intersection position</param>
        /// <returns>How many new intersection points
        /// </returns>
        public MEnumIntersect cirxLine(MEnumLineDirection lineDir, double yz, ref MPoint pNew1, ref MPoint pNew2)
        {
            return MCurLib.cirxLine(this, lineDir, yz, ref pNew1, ref pNew2);
        }

        /// <summary>
        /// Derived from Pilots RLib Function.
        /// Check if a position is on a segment
        /// </summary>
        /// <param name="p">Position to check
        /// </param>
        /// <returns>True if position is on, false if not
        /// </returns>
        public bool curSegChk(MPoint p)
        {
            return MCurLib.curSegChk(this, p, 1e-05);
        }

        public void MoveToPanel(MPanel newPanel)
        {
            // The segment leaves the old panel's list before it joins the new one. Its Panel
            // property then points to the new panel.
            Panel.Segments.Detach(this);
            newPanel.Segments.Add(this);
            Panel = newPanel;
        }

        public override void Remove()
        {
            if (Panel != null)
            {
                Panel.Segments.Detach(this);
            }

            // StartNode and EndNode are dereferenced without a null check, so Remove requires both
            // nodes to be set.
            StartNode.Segments.Detach(this);
            EndNode.Segments.Detach(this);

            if (LeftCell != null)
            {
                LeftCell.Segments.Detach(this);
            }
            if (RightCell != null)
            {
                RightCell.Segments.Detach(this);
            }
        }

        public override void Update(MPilotObject objToUpdateFrom)
        {
            MSegment updateFromSegm = (MSegment)objToUpdateFrom;

            Level1Position = updateFromSegm.Level1Position;
            Level2Position = updateFromSegm.Level2Position;
            Form = updateFromSegm.Form;
            _radius = updateFromSegm.Radius;
            // The lock state is copied through the setters rather than the field, so the same code
            // path runs as for any other lock change.
            if (updateFromSegm.isRadiusLocked())
            {
                SetRadiusLocked();
            }
            else
            {
                SetRadiusReleased();
            }
            FlangeB = updateFromSegm.FlangeB;
            FlangeT = updateFromSegm.FlangeT;
            FlangeYield = updateFromSegm.FlangeYield;
        }

        /// <summary>
        /// Splits a segment on a given position.
        /// </summary>
        /// <param name="newNode">New node</param>
        /// <returns>Reference to the new segment. Null on failure</returns>
        public MSegment SplitSegment(MNode newNode)
        {
            //1/ Do not split cofferdam segments
            if (Level1Position == MEnumLevel1.COF)
                return null;

            //2/ Do not split on the positions at the segment ends
            if (newNode.Distance(_startNode) < MConst.MIN_SEGMENT_LENGTH)
                return null;

            // A node within MIN_SEGMENT_LENGTH of either end would leave a zero-length or
            // degenerate piece, so no split happens.
            if (newNode.Distance(EndNode) < MConst.MIN_SEGMENT_LENGTH)
                return null;

            //3/ We need to know the original rotation for creating the new segment
            MEnumForm newForm = MEnumForm.Circular;
            // The form is derived from the rotation direction rather than copied from Form, so a
            // circular segment with no rotation becomes straight.
            if (RotationDirection == MEnumRotationDirection.NoRotation)
                newForm = MEnumForm.Straight;

            // The second half is built before EndNode is moved. It therefore captures the original
            // end node, and its constructor registers it in the panel's segment list through init.
            MSegment secondHalf = new MSegment(Panel, newNode, EndNode, Panel.curLen(newNode), newForm, Radius, RotationDirection);
            // The EndNode setter registers this segment on newNode and prunes invalid segments
            // from the old end node.
            EndNode = newNode;
            secondHalf.Level1Position = Level1Position;
            secondHalf.Level2Position = Level2Position;

            // Curve distances of every segment after the split point shift, so the panel
            // recomputes them once both halves exist.
            Panel.updateCurveDistance();

            return secondHalf;
        }


        // -----------------------------------------------------------------------------
        /// <summary>
        /// Used during setup of a segment, during placing of the end node when placing
        /// a panel or segment. Initializes a segments attributes.
        /// if curveDistance = -99.9, ie. is not defined during the call. 
        /// Derived from Pilots RLib function.
        /// </summary>
        /// <param name="panel">Segments panel</param>
        /// <param name="start">Segments starting node</param>
        /// <param name="end">Segments ending node </param>
        /// <param name="newCurveDistance">Segments curve length</param>
        /// <param name="newForm">Segments form</param>
        /// <param name="newRadius">Segments radius</param>
        /// <param name="newRotDirection">Segments rotational direction</param>
        /// <returns>True if there are no internal errors, false otherwise</returns>
        public bool init(MPanel panel, MNode start, MNode end, double newCurveDistance, MEnumForm newForm, double newRadius, MEnumRotationDirection newRotDirection)
        {
            // The return value is false when a derived curve distance is not positive, or when a
            // circular form was given without a rotation direction. The segment is still added to
            // the panel in both cases.
            bool res = true;

            // The script ID is numbered from the segment count before this segment is added. For
            // example, a panel holding 3 segments gives "Segment4". Removing a segment earlier can
            // produce duplicate IDs.
            int num = panel.Segments.Count + 1;
            ScriptId = "Segment" + num;
            // The +0.1 margin catches the not-set marker despite floating-point noise. Any value
            // at or below the marker counts as not set.
            if (newCurveDistance < MConst.MCurveDistanceNotSet + 0.1)
            {
                if (panel.Segments.IsEmpty())
                {
                    CurveDistance = 0;
                }
                else
                {
                    CurveDistance = panel.curLen(panel.StartPoint, start);

                    // Only the first segment may start at curve distance 0. A later segment at 0
                    // or below means its start node was not found along the panel.
                    if (CurveDistance <= 0)
                        res = false;
                }
            }
            else
            {
                CurveDistance = newCurveDistance;
            }

            Form = newForm;
            _radius = newRadius;
            RotationDirection = newRotDirection;

            if (Form == MEnumForm.Circular)
            {
                // A circular form without a rotation direction cannot define an arc, so the
                // segment falls back to straight and the call reports failure.
                if (RotationDirection == MEnumRotationDirection.NoRotation)
                {
                    Form = MEnumForm.Straight;
                    _radius = 0;
                    RotationDirection = MEnumRotationDirection.NoRotation;
                    res = false;
                }
                else
                {
                    // cir2Points fills in the centre and arc attributes from the two nodes. It
                    // runs before the nodes are assigned below, so it works on the start and end
                    // arguments directly.
                    cir2Points(start, end, Radius, RotationDirection);
                }
            }
            else
            {
                Form = MEnumForm.Straight;
                _radius = 0;
                RotationDirection = MEnumRotationDirection.NoRotation;
            }

            // The nodes are assigned through their setters last, which registers this segment on
            // both nodes. Position is set to the start node, matching the Position getter.
            Panel = panel;
            panel.Segments.Add(this);
            StartNode = start;
            Position = start;
            EndNode = end;

            return res;
        }

        public double GetMinimumBendingEfficiency()
        {
            // 100 is the starting value, so 100 comes back when no plate overlaps the segment.
            double minimumBendingEfficiency = 100.0;
            foreach (MPlate plate in Panel.Plates)
            {
                // A plate counts only if it overlaps the segment's curve range by more than
                // TOLERANCE. Plates that merely touch at an end are ignored.
                if (plate.CurveDistance + MConst.TOLERANCE < getEndCurveDistance() && plate.getEndCurveDistance() > CurveDistance + MConst.TOLERANCE && plate.BendingEfficiency < minimumBendingEfficiency)
                {
                    minimumBendingEfficiency = plate.BendingEfficiency;
                }
            }

            return minimumBendingEfficiency;
        }

        public double GetMinimumShearEfficiency()
        {
            double minimumShearEfficiency = 100.0;
            foreach (MPlate plate in Panel.Plates)
            {
                if (plate.CurveDistance + MConst.TOLERANCE < getEndCurveDistance() && plate.getEndCurveDistance() > CurveDistance + MConst.TOLERANCE && plate.ShearEfficiency < minimumShearEfficiency)
                {
                    minimumShearEfficiency = plate.ShearEfficiency;
                }
            }

            return minimumShearEfficiency;
        }

        /// <summary>
        /// Derived from Pilots RLib function.
        /// Calculates the angle between seg2 and self
        /// returns positive angle if one decreases self clockwise to become seg2
        /// returns negative angle if one decreases self counter clockwise to become seg2
        /// </summary>
        /// <param name="seg2">Segment to calculate angle to</param>
        /// <param name="straightLines">Consider lines as straight lines or as arcs</param>
        /// <returns>The angle to seg2 (radians)</returns>
        public double GetAngleToSegment(MSegment seg2, bool straightLines)
        {
            // Zero comes back when the two segments share no node. When segments share both nodes,
            // the end-node match is checked first.
            bool ok = true;
            double res = 0;
            double ang;
            MNode seg1Start, seg1End, seg2Start, seg2End;
            MPoint VecPointToSeg1 = new MPoint();
            MPoint COMMONPOINT = new MPoint();
            MPoint VecPointToSeg2 = new MPoint();

            seg1Start = _startNode;
            seg1End = _endNode;
            seg2Start = seg2._startNode;
            seg2End = seg2._endNode;

            if (seg1End == seg2Start || seg1End == seg2End)
            {
                COMMONPOINT = seg1End;

                // For a straight segment, or when straightLines is set, the direction is toward
                // the segment's other node. For an arc it is the tangent at the shared node, drawn
                // as a point 1000 units away.
                if (_radius < MConst.TOLERANCE || straightLines)
                {
                    VecPointToSeg1 = seg1Start;
                }
                else
                {
                    ang = cirAngle(COMMONPOINT);
                    // The sign of the 1000-unit offset makes each vector point from the shared
                    // node into its own segment. The sign is minus when the shared node is that
                    // segment's end and plus when it is its start.
                    VecPointToSeg1.Y = COMMONPOINT.Y - 1000 * Math.Cos(ang);
                    VecPointToSeg1.Z = COMMONPOINT.Z - 1000 * Math.Sin(ang);
                }

                if (seg1End == seg2Start)
                {
                    if (seg2.Radius < MConst.TOLERANCE || straightLines)
                    {
                        VecPointToSeg2 = seg2End;
                    }
                    else
                    {
                        ang = seg2.cirAngle(COMMONPOINT);
                        VecPointToSeg2.Y = COMMONPOINT.Y + 1000 * Math.Cos(ang);
                        VecPointToSeg2.Z = COMMONPOINT.Z + 1000 * Math.Sin(ang);
                    }
                }
                else
                {
                    if (seg2.Radius < MConst.TOLERANCE || straightLines)
                    {
                        VecPointToSeg2 = seg2Start;
                    }
                    else
                    {
                        ang = seg2.cirAngle(COMMONPOINT);
                        VecPointToSeg2.Y = COMMONPOINT.Y - 1000 * Math.Cos(ang);
                        VecPointToSeg2.Z = COMMONPOINT.Z - 1000 * Math.Sin(ang);
                    }
                }
            }
            else if (seg1Start == seg2Start || seg1Start == seg2End)
            {
                COMMONPOINT = seg1Start;
                if (Radius < MConst.TOLERANCE || straightLines)
                {
                    VecPointToSeg1 = seg1End;
                }
                else
                {
                    ang = cirAngle(COMMONPOINT);
                    VecPointToSeg1.Y = COMMONPOINT.Y + 1000 * Math.Cos(ang);
                    VecPointToSeg1.Z = COMMONPOINT.Z + 1000 * Math.Sin(ang);
                }

                if (seg1Start == seg2Start)
                {
                    if (seg2.Radius < MConst.TOLERANCE || straightLines)
                    {
                        VecPointToSeg2 = seg2End;
                    }
                    else
                    {
                        ang = seg2.cirAngle(COMMONPOINT);
                        VecPointToSeg2.Y = COMMONPOINT.Y + 1000 * Math.Cos(ang);
                        VecPointToSeg2.Z = COMMONPOINT.Z + 1000 * Math.Sin(ang);
                    }
                }
                else
                {
                    if (seg2.Radius < MConst.TOLERANCE || straightLines)
                    {
                        VecPointToSeg2 = seg2Start;
                    }
                    else
                    {
                        ang = seg2.cirAngle(COMMONPOINT);
                        VecPointToSeg2.Y = COMMONPOINT.Y - 1000 * Math.Cos(ang);
                        VecPointToSeg2.Z = COMMONPOINT.Z - 1000 * Math.Sin(ang);
                    }
                }
            }
            else
            {
                ok = false;
            }

            if (ok)
            {
                res = COMMONPOINT.VectorAng(VecPointToSeg1, VecPointToSeg2);
            }

            return res;
        }

        public int getVCorrugFlange(MEnumSegmentSide sideNo, MPoint pSeg, ref MPoint pFlange)
        {
            int i = 0;

            int lSegNoEndConn = 0;
            int lOldPosEndConn = 0;
            double dMinAngleDiff = 0.0;
            double dAngToTangentDir = 0.0;
            MSegment sgFirst = new MSegment();
            MSegment sgSecond = new MSegment();

            MPanel panel = this.Panel;
            MPoint cvStart;
            MPoint cvEnd;
            MCrossSection cs;
            bool isLeft;

            isLeft = (sideNo == MEnumSegmentSide.MLeft);

            cvStart = panel.StartNode;
            cvEnd = panel.EndNode;

            cs = panel.CrossSection;

            // pFlange is reset to (0,0) before any check. Callers receive the origin when 1 is
            // returned for a panel that is not vertically corrugated.
            pFlange.SetCoordinates(0.0, 0.0);

            if (panel.Form != MEnumForm.VerticalCorrugated)
            {
                i = 1;
                return i;
            }

            double dToStart, dToEnd;
            double dTangAng, dToFlangeAng, dDist, dVcorrHeight;
            MEnumSegmentSide enSide;

            dToStart = pSeg.Distance(cvStart);
            dToEnd = pSeg.Distance(cvEnd);
            dTangAng = MUtil.uniqueAngle(MEnumAngMode.RADIANS, panel.curAngle(pSeg));

            //Apply that the base is a centered, a left or a right vertical corrug.
            enSide = panel.getVCorrugSide();
            // The flange offset depends on the panel's corrugation side. For example, with a
            // left-sided corrugation the left flange sits at the full hVCorrug and the right at 0,
            // while a centred one places both at half.
            switch (enSide)
            {
                case MEnumSegmentSide.MLeft:
                    if (sideNo == MEnumSegmentSide.MLeft)
                        dVcorrHeight = panel.hVCorrug;
                    else
                        dVcorrHeight = 0.0;
                    break;
                case MEnumSegmentSide.MRight:
                    if (sideNo == MEnumSegmentSide.MLeft)
                        dVcorrHeight = 0.0;
                    else
                        dVcorrHeight = panel.hVCorrug;
                    break;
                case MEnumSegmentSide.MNoSide:
                    dVcorrHeight = 0.5 * panel.hVCorrug;
                    break;
                default:
                    dVcorrHeight = 0.5 * panel.hVCorrug;
                    break;
            }

            // Within 1 unit of a panel end, the flange direction comes from the end-connection
            // angles, which are in degrees and converted here. Elsewhere it is perpendicular to
            // the panel tangent, on the side requested.
            if (dToStart < 1.0 || dToEnd < 1.0)
            {
                //At an end.
                panel.getEndConnections(isLeft, ref lOldPosEndConn, ref lSegNoEndConn, ref dMinAngleDiff, ref dAngToTangentDir, ref sgFirst, ref sgSecond);
                if (dToStart < 1.0) //i.e. at start end.
                    dToFlangeAng = dMinAngleDiff / MConst.DEGPERRAD;
                else                //i.e. at the end.
                    dToFlangeAng = dAngToTangentDir / MConst.DEGPERRAD;

            }
            else
            {
                //At middle. 
                if (sideNo == MEnumSegmentSide.MLeft)
                    dToFlangeAng = RLibMisc.uniqueAngle('r', dTangAng + 0.5 * MConst.PI);
                else
                    dToFlangeAng = RLibMisc.uniqueAngle('r', dTangAng - 0.5 * MConst.PI);
            }

            //Check if the flange angle is orthogonal to the panel.
            if (sideNo == MEnumSegmentSide.MLeft)
                dDist = Math.Abs(Math.Cos(dToFlangeAng) * Math.Cos(dTangAng + MConst.PI / 2) + Math.Sin(dToFlangeAng) * Math.Sin(dTangAng + MConst.PI / 2));
            else
                dDist = Math.Abs(Math.Cos(dToFlangeAng) * Math.Cos(dTangAng - MConst.PI / 2) + Math.Sin(dToFlangeAng) * Math.Sin(dTangAng - MConst.PI / 2));
            if (dDist < MConst.TOLERANCE)
                dVcorrHeight = (dVcorrHeight);
            else
                dVcorrHeight = (dVcorrHeight) / dDist; //Calculate flange position back from panel.

            //Special case: If the web plate forms a vertical corrugation along the x-axis.
            if (Math.Abs(cvStart.Y) < MConst.TOLERANCE && Math.Abs(cvEnd.Y) < MConst.TOLERANCE && cs.IsSymmetric && !cs.IsTransverseBulkhead && isLeft)
                dVcorrHeight = 0.0;

            pFlange.SetCoordinates((pSeg.Y + dVcorrHeight * Math.Cos(dToFlangeAng)), (pSeg.Z + dVcorrHeight * Math.Sin(dToFlangeAng)));

            return 0;
        }

        public int getVCorrugEnds(ref MPoint leftEnd1, ref MPoint leftEnd2, ref MPoint rightEnd1, ref MPoint rightEnd2)
        {
            int i = 0;
            // Returns 1 with all four points set to (0,0) when the panel is not vertically
            // corrugated. Otherwise it returns the left and right flange points at both segment
            // ends.
            MPanel panel = this.getSegment().Panel;
            leftEnd1.SetCoordinates(0.0, 0.0);
            leftEnd2.SetCoordinates(0.0, 0.0);
            rightEnd1.SetCoordinates(0.0, 0.0);
            rightEnd2.SetCoordinates(0.0, 0.0);

            if (panel.Form != MEnumForm.VerticalCorrugated)
            {
                i = 1;
                return i;
            }

            MPoint pSegStart, pSegEnd;
            // The segment ends are copied into new points, so getVCorrugFlange cannot alter the
            // nodes through its arguments.
            pSegStart = new MPoint(this.StartNode.Y, this.StartNode.Z);
            pSegEnd = new MPoint(this.EndNode.Y, this.EndNode.Z);

            this.getVCorrugFlange(MEnumSegmentSide.MLeft, pSegStart, ref leftEnd1);
            this.getVCorrugFlange(MEnumSegmentSide.MLeft, pSegEnd, ref leftEnd2);
            this.getVCorrugFlange(MEnumSegmentSide.MRight, pSegStart, ref rightEnd1);
            this.getVCorrugFlange(MEnumSegmentSide.MRight, pSegEnd, ref rightEnd2);

            return 0;
        }

        #region Relations
        /// <summary>
        /// Updates an objects relations to other objects in a CSCrossSection by their ScriptID.
        /// </summary>
        /// <param name="cs">Reference to owning cross section</param>
        /// <param name="panel">Panel, which is the owner of the segment</param>
        public void UpdateRelations(MCrossSection cs, MPanel panel)
        {
            // After deserialization the nodes hold only their script IDs. They are swapped for the
            // cross section's own node instances, and this segment is registered on them.
            Panel = panel;
            if (StartNode != null)
            {
                StartNode = cs.GetNode(StartNode.ScriptId);
                if (StartNode != null)
                    StartNode.AddSegment(this);
            }
            if (EndNode != null)
            {
                EndNode = cs.GetNode(EndNode.ScriptId);
                if (EndNode != null)
                    EndNode.AddSegment(this);
            }
        }
        #endregion
    
        private double _radius;
        private MEnumRotationDirection _rotationDirection;
        private double _sectorAngle; //for circular segments only
        private MEnumLevel1 _level1Position;
        private MEnumLevel2 _level2Position;
        private MCell _leftCellTemp;
        private MCell _rightCellTemp;
        private MCell _leftCell;
        private MCell _rightCell;
        private MFace _leftFace;
        private MFace _rightFace;
        private bool _isExposedPartOfMachineryCasing;
        private int _segStat;
        private double _flangeB;
        private double _flangeT;
        private double _flangeYield;

        #region PlacementType

        public MEnumLevel1 Level1Position
        {
            get
            {
                // Recess positions are reported as INN. Callers that must keep the stored recess
                // value use SetLevel1Position and this setter, while reading through the getter
                // always yields INN.
                if (_level1Position == MEnumLevel1.STRRECESS || _level1Position == MEnumLevel1.PERRECESS)
                {
                    return MEnumLevel1.INN;
                }
                else
                {
                    return _level1Position;
                }
            }
            set
            {
                _level1Position = value;
            }
        }

        /// <summary>
        /// For setting Level1 without side effect (see get method)
        /// </summary>
        public void SetLevel1Position(MEnumLevel1 level1)
        {
            _level1Position = level1;
        }

        public MEnumLevel2 Level2Position
        {
            get
            {
                return _level2Position;
            }
            set
            {
                _level2Position = value;
            }
        }

        #endregion
        #region Nodes
        public MNode StartNode
        {
            get
            {
                return _startNode;
            }
            set
            {
                // The old node is kept so that, once this segment has moved on, its stale segment
                // links can be pruned.
                MNode oldNode = _startNode;
                _startNode = value;
                if (_startNode != null)
                {
                    _startNode.AddSegment(this);
                }

                //remove invalidated segments from old node
                RemoveInvalidSegments(oldNode);
            }
        }

        public MNode EndNode
        {
            get
            {
                return _endNode;
            }
            set
            {
                MNode oldNode = _endNode;
                _endNode = value;
                if (_endNode != null)
                {
                    _endNode.AddSegment(this);
                }

                //remove invalidated segments from old node
                RemoveInvalidSegments(oldNode);
            }
        }

        #endregion
        public double FlangeB
        {
            get
            {
                return _flangeB;
            }
            set
            {
                _flangeB = value;
            }
        }

        public double FlangeT
        {
            get
            {
                return _flangeT;
            }
            set
            {
                _flangeT = value;
            }
        }

        public double FlangeYield
        {
            get
            {
                return _flangeYield;
            }
            set
            {
                _flangeYield = value;
            }
        }

        /// <summary>
        /// A straight segment whose ends lie at the same height.
        /// </summary>
        public bool IsHorizontal
        {
            get
            {
                return Math.Abs(StartNode.Z - EndNode.Z) < MConst.TOLERANCE && Math.Abs(Radius) < MConst.TOLERANCE;
            }
        }

        public bool IsOnCL
        {
            get
            {
                if (Math.Abs(StartNode.Y) < MConst.TOLERANCE && Math.Abs(EndNode.Y) < MConst.TOLERANCE && Math.Abs(Radius) < MConst.TOLERANCE)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A negative status is replaced rather than added to. Otherwise the left flag adds 1 and
        /// the right flag adds 2, so calling either one twice gives a value outside the 1, 2 and 3
        /// meanings.
        /// </summary>
        public void SetLeftCellFound()
        {
            if (_segStat < 0)
                _segStat = 1;
            else
                ++_segStat;
        }

        public void SetRightCellFound()
        {
            if (_segStat < 0)
                _segStat = 2;
            else
                _segStat += 2;
        }

        public bool IsLeftCellFound()
        {
            return (_segStat == 1 || _segStat == 3);
        }
        public bool IsRightCellFound()
        {
            return (_segStat == 2 || _segStat == 3);
        }
        public bool IsFreeEndSegm()
        {
            return (_segStat == 4);
        }

        private void RemoveInvalidSegments(MNode oldNode)
        {
            // A null old node means first assignment, so there is nothing to prune and the new
            // nodes are not checked either.
            if (oldNode == null)
                return;

            oldNode.RemoveInvalidSegments();

            if (_startNode != null)
                _startNode.RemoveInvalidSegments();

            if (_endNode != null)
                _endNode.RemoveInvalidSegments();
        }

        public MPoint Centre
        {
            get
            {
                return _centre;
            }
            set
            {
                _centre = value;
            }
        }

        /// <summary>
        /// A segment is transverse if either its level-1 or its level-2 position is in a transverse
        /// set. Level1Position is read through its getter, so recess positions count as INN.
        /// </summary>
        public bool IsTransverse()
        {
            bool transv = false;
            MEnumLevel1 enumLevel1 = Level1Position;
            switch (enumLevel1)
            {
                case MEnumLevel1.BHD:
                case MEnumLevel1.BHDAXI:
                case MEnumLevel1.TST:
                case MEnumLevel1.TSTAXI:
                case MEnumLevel1.SSL:
                case MEnumLevel1.SSLAXI:
                case MEnumLevel1.GIR:
                case MEnumLevel1.GIRAXI:
                case MEnumLevel1.LSTOOL:
                case MEnumLevel1.USTOOL:
                    {
                        transv = true;
                        break;
                    }
            }
            MEnumLevel2 level2 = Level2Position;
            switch (level2)
            {
                case MEnumLevel2.STRBULK:
                case MEnumLevel2.PERBULK:
                case MEnumLevel2.STRSSL:
                    {
                        transv = true;
                        break;
                    }
            }

            return transv;
        }

        /// <summary>
        /// Gets or sets the radius. Positive values = counter clockwise rotation, negative values is clockwise rotation. 
        /// </summary>
        public double Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                _radius = value;
            }
        }

        /// <summary>
        /// Sets a new radius. Positive values = counter clockwise rotation, negative values is clockwise rotation. The line shapes are updated accordingly
        /// </summary>
        public void SetRadius(double newRadius)
        {
            // The sign of newRadius selects the direction, and the stored radius is always
            // non-negative. A positive value keeps an existing clockwise direction rather than
            // forcing counter-clockwise.
            _radius = Math.Abs(newRadius);

            // A radius below TOLERANCE turns the segment straight and clears the centre.
            if (_radius < MConst.TOLERANCE)
            {
                _form = MEnumForm.Straight;
                _radius = 0;
                _rotationDirection = MEnumRotationDirection.NoRotation;
                _centre.Y = 0;
                _centre.Z = 0;
            }
            else
            {
                if (newRadius < -MConst.TOLERANCE)
                {
                    _rotationDirection = MEnumRotationDirection.Clockwise;
                }
                else
                {
                    if (_rotationDirection == MEnumRotationDirection.Clockwise)
                    {
                        _rotationDirection = MEnumRotationDirection.Clockwise;
                    }
                    else
                    {
                        RotationDirection = MEnumRotationDirection.CounterClockwise;
                    }
                }
                cir2Points(_startNode, _endNode, _radius, _rotationDirection);

                // The form is checked again after cir2Points, so any change it makes to the radius
                // is reflected.
                if (_radius > MConst.TOLERANCE)
                {
                    _form = MEnumForm.Circular;
                }
                else
                {
                    _form = MEnumForm.Straight;
                }
            }
        }

        public MEnumRotationDirection RotationDirection
        {
            get
            {
                return _rotationDirection;
            }
            set
            {
                _rotationDirection = value;
            }
        }

        public double SectorAngle
        {
            get
            {
                return _sectorAngle;
            }
            set
            {
                _sectorAngle = value;
            }
        }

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


        [XmlIgnore]
        public int SegStat
        {
            get
            {
                return _segStat;
            }

            set
            {
                _segStat = value;
            }
        }

        [XmlIgnore]
        public MCell LeftCellTemp
        {
            get
            {
                return _leftCellTemp;
            }

            set
            {
                _leftCellTemp = value;
            }
        }

        [XmlIgnore]
        public MCell RightCellTemp
        {
            get
            {
                return _rightCellTemp;
            }

            set
            {
                _rightCellTemp = value;
            }
        }

        [XmlIgnore]
        public MCell LeftCell
        {
            get
            {
                return _leftCell;
            }

            set
            {
                _leftCell = value;
            }
        }

        [XmlIgnore]
        public MCell RightCell
        {
            get
            {
                return _rightCell;
            }

            set
            {
                _rightCell = value;
            }
        }

        [XmlIgnore]
        public MFace LeftFace
        {
            get
            {
                return _leftFace;
            }
            set
            {
                _leftFace = value;
            }
        }

        [XmlIgnore]
        public MFace RightFace
        {
            get
            {
                return _rightFace;
            }
            set
            {
                _rightFace = value;
            }
        }

        [XmlIgnore]
        public object UVSegment 
        { 
            get;
            set;
        }

        public bool IsExposedPartOfMachineryCasing
        {
            get
            {
                return _isExposedPartOfMachineryCasing;
            }
            set
            {
                _isExposedPartOfMachineryCasing = value;
            }
        }

        [XmlIgnore]
        internal CCompartment __leftCsisCompartment { get; private set; }
        [XmlIgnore]
        internal CCompartment __rightCsisCompartment { get; private set; }

        [XmlIgnore]
        public bool IsCsisCompartmentsUsedForOverride
        {
            // An override is active when either compartment object is set or either ID is 0 or
            // above. An ID of -1 means unset.
            get { return __rightCsisCompartment != null || __leftCsisCompartment != null || LeftSideCsisCompartmentID >= 0 || RightSideCsisCompartmentID >= 0; }
        }

        public void SetCsisCompartmentsOverride(CCompartment leftCsisCompartment, CCompartment rightCsisCompartment)
        {
            __leftCsisCompartment = leftCsisCompartment;
            __rightCsisCompartment = rightCsisCompartment;
        }

        public int LeftSideCsisCompartmentID { get; set; }

        public int RightSideCsisCompartmentID { get; set; }

        public void SetCsisCompartmentIDsOverride(int leftCsisCompartmentID, int rightCsisCompartmentID)
        {
            this.LeftSideCsisCompartmentID = leftCsisCompartmentID;
            this.RightSideCsisCompartmentID = rightCsisCompartmentID;
        }

        /// <summary>
        /// Gets the orientation of the segment at the start node.
        /// Only used if segment is curved.
        /// </summary>
        /// <returns>Orientation at the start </returns>
        public double OrientationAtStart()
        {
            // Meaningful only for circular segments, since cirAngle works from the arc centre.
            return cirAngle(_startNode);
        }

        /// <summary>
        /// Gets the orientation of the segment at the end node.
        /// Only used if segment is curved.
        /// </summary>
        /// <returns>Orientation at the end </returns>
        public double OrientationAtEnd()
        {
            return cirAngle(EndNode);
        }
    }
}
