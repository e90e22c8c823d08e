/*
 * Models a transverse stiffener lying across a panel between two points. It holds its span and
 * spacing values, rule inputs such as BoundaryCondition and SupportFixity, and its section
 * properties, material and main-frame data. The point constructor registers the stiffener with its
 * panel and sets a default span and spacing. GetEndConnections classifies each end from the
 * nearest stiffener, node and segment on that panel, and GetEndPointsOfMainFrameBrackets turns
 * those end angles into bracket tip points. The stiffener can be split into
 * MTransverseStiffenerSpan pieces held in a lazily created list; while that list is non-empty, the
 * span and spacing setters throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CrossSection {
    [Guid("D326059E-DC52-4776-9136-EC9AA183FB46")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [RuleInterfaceVisible("TransverseStiffener", "object", false, "The Transverse Stiffener object type")]
    public class MTransverseStiffener : MPanelObject {
        public MMaterial Material = new();

        /// <summary>
        /// Stays null until the first span is added or requested.
        /// </summary>
        List<MTransverseStiffenerSpan> _stiffenerSpans;

        MStiffenerProperties _properties = new();

        /// <summary>
        /// CreateDefaultSpan copies this into the default span, and WebPlateAngle reads it; unlike
        /// Span or Spacing it is not locked once spans exist.
        /// </summary>
        public double WebPP;
        double _span;
        double _spanBending;
        double _spanShear;
        double _spacing;
        double _spacingUpper;
        double _spacingLower;
        double _iceBoundaryCondition;
        bool _iceFrameEndBracket;
        int _loadDistribStringer;
        int _supportFixity;

        MEnumSegmentSide _panelSide;

        public double HBktEnd1;
        public double HBktEnd2;
        public double Kstress;
        public double KstressEnd2;

        [RuleInterfaceVisible("Properties", "object", false, "The stiffener properties")]
        public MStiffenerProperties Properties {
            get => _properties;
            set => _properties = value;
        }

        public bool Updated { get; set; }

        public MMainFrame MainFrameData = new();

        int _numberOfTrvStiffeners;

        MWelding _welding;


        /// <summary>
        /// Sets only ElementType. Panel, the points and ScriptId stay unset, and the stiffener is
        /// not added to any panel.
        /// </summary>
        public MTransverseStiffener() => ElementType = MEnumLevel3Element.Undefined;

        /// <summary>
        /// aPanel must not be null. Position, EndPoint and CurveDistance are set before setBreadth,
        /// which takes the curve length from Position to point2. The stiffener joins the panel's
        /// list before Span and Spacing are assigned.
        /// </summary>
        public MTransverseStiffener(MPanel aPanel, MPoint point1, MPoint point2) {
            ElementType = MEnumLevel3Element.Undefined;
            
            Panel = aPanel;
            // The unique ID is computed from the panel's existing transverse stiffeners before
            // this one is added, so it is never compared with itself.
            ScriptId = GetUniqueScriptID(aPanel.TransverseStiffeners.GetArrayList(), "TransverseStiffener");
            
            Position = point1;
            EndPoint = point2;
            CurveDistance = Panel.curLen(point1);
            setBreadth(aPanel.curLen(Position, point2));
            aPanel.TransverseStiffeners.Add(this);

            // The default span is the straight-line distance between the points rounded down, so
            // 2499.7 becomes 2499, and Spacing starts as the cross section's StdTrvSpacing. Both
            // setters pass their lock because a new stiffener has no spans.
            Span = Math.Floor(point1.Distance(point2));
            Spacing = aPanel.CrossSection.StdTrvSpacing;

            // The side comes from the lower Y of the two points: anything below minus TOLERANCE
            // gives MRight, so points at Y = 0 or above give MLeft.
            if (Math.Min(point1.Y, point2.Y) < -MConst.TOLERANCE) {
                PanelSide = MEnumSegmentSide.MRight;
            }
            else {
                PanelSide = MEnumSegmentSide.MLeft;
            }
        }

        /// <summary>
        /// Any stored value other than MLeft, MRight, MFront or MAft reads back as MLeft; the
        /// setter stores whatever it is given.
        /// </summary>
        public MEnumSegmentSide PanelSide {
            get {
                var result = _panelSide;
                if (result != MEnumSegmentSide.MLeft && _panelSide != MEnumSegmentSide.MRight && _panelSide != MEnumSegmentSide.MFront && _panelSide != MEnumSegmentSide.MAft)
                    result = MEnumSegmentSide.MLeft;
                return result;
            }

            set => _panelSide = value;
        }

        public MEnumLevel3Element ElementType { get; set; }

        public double Spacing {
            get => _spacing;
            set {
                // CreateDefaultSpan copies Span, Spacing, SpanBending, SpanShear and WebPP into
                // the spans it builds. Changing this value while spans exist is therefore refused
                // with an exception until ClearStiffenerSpans empties the list.
                if (HasSpans()) {
                    ThrowInvalidOperationWhenHavingSpansException();
                }

                // The assignment sits between __ScriptProperty and __EndScriptProperty, which
                // receive the property name and new value. The other scripted setters below use
                // the same wrapper; SpacingUpper and SpacingLower do not.
                __ScriptProperty("Spacing", value);
                _spacing = value;
                __EndScriptProperty();
            }
        }

        public double SpacingUpper {
            get => _spacingUpper;
            set {
                if (HasSpans()) {
                    ThrowInvalidOperationWhenHavingSpansException();
                }

                _spacingUpper = value;
            }
        }

        /// <summary>
        /// True only for values above TOLERANCE, so a zero or negative upper spacing counts as not
        /// set; HasSpacingLower works the same way.
        /// </summary>
        public bool HasSpacingUpper => _spacingUpper > MConst.TOLERANCE;

        public double SpacingLower {
            get => _spacingLower;
            set {
                if (HasSpans()) {
                    ThrowInvalidOperationWhenHavingSpansException();
                }

                _spacingLower = value;
            }
        }

        public bool HasSpacingLower => _spacingLower > MConst.TOLERANCE;

        public double Span {
            get => _span;
            set {
                if (HasSpans()) {
                    ThrowInvalidOperationWhenHavingSpansException();
                }

                __ScriptProperty("Span", value);
                _span = value;
                __EndScriptProperty();
            }
        }

        public double SpanBending {
            get => _spanBending;
            set {
                if (HasSpans()) {
                    ThrowInvalidOperationWhenHavingSpansException();
                }

                __ScriptProperty("SpanBending", value);
                _spanBending = value;
                __EndScriptProperty();
            }
        }

        public double SpanShear {
            get => _spanShear;
            set {
                if (HasSpans()) {
                    ThrowInvalidOperationWhenHavingSpansException();
                }

                __ScriptProperty("SpanShear", value);
                _spanShear = value;
                __EndScriptProperty();
            }
        }

        public int NumberOfTrStiffeners {
            get => _numberOfTrvStiffeners;
            set {
                __ScriptProperty("NumberOfTrStiffeners", value);
                _numberOfTrvStiffeners = value;
                __EndScriptProperty();
            }
        }

        public double BoundaryCondition {
            get => _iceBoundaryCondition;
            set {
                __ScriptProperty("BoundaryCondition", value);
                _iceBoundaryCondition = value;
                __EndScriptProperty();
            }
        }

        public bool IceFrameEndBracket {
            get => _iceFrameEndBracket;
            set {
                __ScriptProperty("IceFrameEndBracket", value);
                _iceFrameEndBracket = value;
                __EndScriptProperty();
            }
        }

        public int LoadDistribStringer {
            get => _loadDistribStringer;
            set {
                __ScriptProperty("LoadDistribStringer", value);
                _loadDistribStringer = value;
                __EndScriptProperty();
            }
        }

        public int SupportFixity {
            get => _supportFixity;
            set {
                __ScriptProperty("SupportFixity", value);
                _supportFixity = value;
                __EndScriptProperty();
            }
        }

        public MWelding Welding {
            get => _welding;
            set => _welding = value;
        }

        public bool IsBucklingStiffener { get; set; }

        [XmlIgnore]
        public bool IsCorrosionAdditionWebOverridden { get; set; }

        [XmlIgnore]
        public double CorrosionAdditionWebOverrideValue { get; set; }

        [XmlIgnore]
        public bool IsCorrosionAdditionFlangeOverridden { get; set; }

        [XmlIgnore]
        public double CorrosionAdditionFlangeOverrideValue { get; set; }


        public MTransverseFrameHULS TransverseFrameHULS { get; set; }


        /// <summary>
        /// Points the Parent of Material, Properties and MainFrameData back at this stiffener,
        /// skipping any that are null. Call it after assigning new instances to those members.
        /// </summary>
        public void UpdateRelations() {
            if (Material != null) {
                Material.Parent = this;
            }

            if (Properties != null) {
                Properties.Parent = this;
            }

            if (MainFrameData != null) {
                MainFrameData.Parent = this;
            }
        }


        /// <summary>
        /// Hit test that returns 0 when mousepoint counts as on this stiffener and 100000
        /// otherwise, with no graded distance in between.
        /// </summary>
        public double distPoint2TrvStiff(MPoint mousepoint, MPoint q) {
            // HORIZONTAL stiffener
            if (Math.Round(StartPoint.Z) == Math.Round(EndPoint.Z) && mousepoint.Z >= StartPoint.Z - 350 && mousepoint.Z <= StartPoint.Z + 350)
            {
                // For a horizontal stiffener, meaning start and end Z are equal after rounding, a
                // point hits when it lies within 350 of that Z and inside the Y extent widened by
                // 350 at each end. The vertical case below swaps Y and Z. Example: a stiffener
                // from Y 4000 to 1000 at Z 2000 hits the point (4300, 2200).
                if (StartPoint.Y > EndPoint.Y && mousepoint.Y <= StartPoint.Y + 350 && mousepoint.Y >= EndPoint.Y - 350) { return 0; }

                if (EndPoint.Y > StartPoint.Y && mousepoint.Y <= EndPoint.Y + 350 && mousepoint.Y >= StartPoint.Y - 350) { return 0; }
            }
   
            // VERTICAL stiffener
            if (Math.Round(StartPoint.Y) == Math.Round(EndPoint.Y) && mousepoint.Y >= StartPoint.Y - 350 && mousepoint.Y <= StartPoint.Y + 350)
            {
                if (StartPoint.Z > EndPoint.Z && mousepoint.Z <= StartPoint.Z + 350 && mousepoint.Z >= EndPoint.Z - 350) { return 0; }

                if (EndPoint.Z > StartPoint.Z && mousepoint.Z <= EndPoint.Z + 350 && mousepoint.Z >= StartPoint.Z - 350) { return 0; }
            }

            // For any other stiffener, the point must lie inside the box spanned by the two end
            // points, with no 350 margin. The nearest segment must also be within 2000 and belong
            // to this panel.
            MPoint maxPoint = new ();
            MPoint minPoint = new ();

            if (StartPoint.Y > EndPoint.Y) { maxPoint.Y = StartPoint.Y;              minPoint.Y = EndPoint.Y; }
            else {maxPoint.Y = EndPoint.Y;                                           minPoint.Y = StartPoint.Y;}

            if (StartPoint.Z > EndPoint.Z) { maxPoint.Z = StartPoint.Z;              minPoint.Z = EndPoint.Z; }
            else {maxPoint.Z = EndPoint.Z;                                           minPoint.Z = StartPoint.Z;}
            
            if (mousepoint.Y <= maxPoint.Y && mousepoint.Y >= minPoint.Y && mousepoint.Z <= maxPoint.Z && mousepoint.Z >= minPoint.Z)    {
                getSegmentAtStartPoint();
                getSegmentAtEndPoint();

                MPilotObject pilotObject = new();
                if (Panel.NearestSegment(mousepoint, ref pilotObject) <= 2000 && Panel.Segments.Contains((MSegment)pilotObject)) return 0;
            }

            return 100000;
        }

        /// <summary>
        /// Classifies each end and returns the results through the ref arguments. Type 3 means a
        /// same-side stiffener on this panel lies within 5 curve-length units of that end, and its
        /// web angle is used. Type 2 means a segment found at the nearest node passes the sine test
        /// below, and its direction is used. Type 1 means neither, and the angle is set square to
        /// the panel curve. Only type 2 fills ppSeg and only type 3 fills ppStiff. Angles are
        /// normalised in radians and converted to degrees at the end. The method returns 0 on every
        /// path that completes.
        /// </summary>
        public int GetEndConnections(
            ref int connType1,
            ref int connType2,
            ref double yAngle1,
            ref double yAngle2,
            ref MSegment ppSeg1,
            ref MSegment ppSeg2,
            ref MStiffener ppStiff1,
            ref MStiffener ppStiff2
        ) {
            int err;
            int integerIndex = 0;

            double angle1;
            double angle2;
            double CurveDistance1;
            double CurveDistance2;

            MNode pNode1;
            MNode pNode2;
            MStiffener pStiffener1 = null;
            MStiffener pStiffener2 = null;
            MSegment pSegment1 = null;
            MSegment pSegment2 = null;

            MPoint PositionPointer = null;

            MPoint end = new();
            MPoint pt = new();

            // err is not an error code. It is 1 for MLeft and 0 for any other side, and it chooses
            // the rotation direction of the segment search and the sign of the angle test.
            err = PanelSide == MEnumSegmentSide.MLeft ? 1 : 0;

            var panel = Panel;
            PositionPointer = Position;

            end = EndPoint;

            CurveDistance1 = CurveDistance;
            CurveDistance2 = getEndCurveDistance();

            pSegment1 = getSegmentAtStartPoint();
            pSegment2 = getSegmentAtEndPoint();

            // Find Prolongated CSP
            Panel.curNewPoint(PositionPointer, .1, MEnumDistRef.DISTCURVE, pt, ref integerIndex);


            // angle1 is the curve direction at pt, a point 0.1 further along the curve than
            // Position, while angle2 is taken at the end point itself; both are brought into [0,
            // 2π).
            angle1 = MUtil.uniqueAngle(MEnumAngMode.RADIANS, Panel.curAngle(pt));
            angle2 = MUtil.uniqueAngle(MEnumAngMode.RADIANS, Panel.curAngle(end));
            connType1 = 0;
            connType2 = 0;
            yAngle1 = 0.0;
            yAngle2 = 0.0;
            ppSeg1 = null;
            ppSeg2 = null;
            ppStiff1 = null;
            ppStiff2 = null;

            MPilotObject pilotObject = new();
            panel.NearestNode(PositionPointer, ref pilotObject);
            pNode1 = (MNode)pilotObject;

            panel.NearestStiffener(PositionPointer, ref pilotObject);
            pStiffener1 = (MStiffener)pilotObject;

            // A matching stiffener takes priority over any node: its CurveDistance must be within
            // 5 of this end's curve distance and it must sit on the same side. The end then
            // becomes type 3 and the segment search is skipped.
            if (pStiffener1 != null &&
                Math.Abs(pStiffener1.CurveDistance - CurveDistance1) < 5 &&
                pStiffener1.Side == PanelSide
               ) {
                connType1 = 3;
                yAngle1 = MUtil.uniqueAngle(MEnumAngMode.RADIANS, pStiffener1.Properties.AngleWeb);
                ppStiff1 = pStiffener1;
            }

            // From the nearest node, the search rotates counter-clockwise for MLeft and clockwise
            // otherwise, starting from the segment under the stiffener end. The last argument
            // passes whether that segment is straight.
            if (connType1 != 3 && pNode1 != null) {
                if (err == 1)
                    pSegment1 = pNode1.getNearestSegment(pSegment1, MEnumRotationDirection.CounterClockwise, pSegment1.Form == MEnumForm.Straight);
                else
                    pSegment1 = pNode1.getNearestSegment(pSegment1, MEnumRotationDirection.Clockwise, pSegment1.Form == MEnumForm.Straight);

                if (pSegment1 != null) {
                    // yAngle1 is the segment's direction pointing away from the node: its start
                    // orientation if the node is its start, otherwise its end orientation turned
                    // by π.
                    if (pSegment1.StartNode == pNode1)
                        yAngle1 = MUtil.uniqueAngle(MEnumAngMode.RADIANS, pSegment1.OrientationAtStart());
                    else
                        yAngle1 = MUtil.uniqueAngle(MEnumAngMode.RADIANS, pSegment1.OrientationAtEnd() + Math.PI);
                }

                if (err == 1) {
                    // The expression equals sin(yAngle1 − angle1). For MLeft it must exceed 0.087,
                    // and for other sides it must be below −0.087, to make the end type 2;
                    // otherwise yAngle1 is zeroed and the fallback applies. Example: angle1 = 0
                    // and yAngle1 = π/2 give 1, so an MLeft end becomes type 2.
                    if ((Math.Cos(angle1) * Math.Sin(yAngle1) - Math.Sin(angle1) * Math.Cos(yAngle1)) > 0.087) {
                        connType1 = 2;
                        ppSeg1 = pSegment1;
                    }
                    else
                        yAngle1 = 0.0;
                }
                else if ((Math.Cos(angle1) * Math.Sin(yAngle1) - Math.Sin(angle1) * Math.Cos(yAngle1)) < -0.087) {
                    connType1 = 2;
                    ppSeg1 = pSegment1;
                }
                else
                    yAngle1 = 0.0;
            }

            // The fallback turns the curve direction by π/2 for MLeft or by 3π/2 otherwise. For
            // example, angle1 = 0 is reported as 90 degrees for MLeft and 270 degrees for other
            // sides.
            if (connType1 == 0) {
                connType1 = 1;
#pragma warning disable CS1690
                yAngle1 = err == 1 ?
                        MUtil.uniqueAngle(MEnumAngMode.RADIANS, angle1 + (MConst.PI / 2.0)) :
                        MUtil.uniqueAngle(MEnumAngMode.RADIANS, angle1 + (1.5 * MConst.PI))
                    ;
#pragma warning restore CS1690
            }

            pilotObject = null;
            
            panel.NearestNode(end, ref pilotObject);
            pNode2 = (MNode)pilotObject;

            pilotObject = null;
            panel.NearestStiffener(end, ref pilotObject);
            pStiffener2 = (MStiffener)pilotObject;

            // The end point repeats the same checks, using CurveDistance2 and angle2.
            if (pStiffener2 != null &&
                Math.Abs(pStiffener2.CurveDistance - CurveDistance2) < 5 &&
                pStiffener2.Side == PanelSide
               ) {
                connType2 = 3;
                yAngle2 = MUtil.uniqueAngle(MEnumAngMode.RADIANS, pStiffener2.Properties.AngleWeb);
                ppStiff2 = pStiffener2;
            }

            // The rotation directions are the reverse of those used at the start: clockwise for
            // MLeft, counter-clockwise otherwise.
            if (connType2 != 3 && pNode2 != null) {
                pSegment2 = err == 1 ? pNode2.getNearestSegment(pSegment2, MEnumRotationDirection.Clockwise, pSegment2.Form == MEnumForm.Straight) :
                        pNode2.getNearestSegment(pSegment2, MEnumRotationDirection.CounterClockwise, pSegment2.Form == MEnumForm.Straight);

                if (pSegment2 != null) {
                    yAngle2 = (pSegment2.StartNode == pNode2) ?
                        MUtil.uniqueAngle(MEnumAngMode.RADIANS, pSegment2.OrientationAtStart()) :
                        MUtil.uniqueAngle(MEnumAngMode.RADIANS, pSegment2.OrientationAtEnd() + Math.PI);
                }

                if (err == 1) {
                    if ((Math.Cos(angle2) * Math.Sin(yAngle2) -
                         Math.Sin(angle2) * Math.Cos(yAngle2)) > 0.087
                       ) {
                        connType2 = 2;
                        ppSeg2 = pSegment2;
                    }
                    else
                        yAngle2 = 0.0;
                }
                else if ((Math.Cos(angle2) * Math.Sin(yAngle2) -
                          Math.Sin(angle2) * Math.Cos(yAngle2)) < -0.087
                        ) {
                    connType2 = 2;
                    ppSeg2 = pSegment2;
                }
                else
                    yAngle2 = 0.0;
            }

            if (connType2 == 0) {
                connType2 = 1;

#pragma warning disable CS1690
                yAngle2 = err == 1 ? MUtil.uniqueAngle(MEnumAngMode.RADIANS, angle2 + (MConst.PI / 2.0))
                        : MUtil.uniqueAngle(MEnumAngMode.RADIANS, angle2 + (1.5 * MConst.PI))
                    ;
#pragma warning restore CS1690
            }


            // convert from radian to DEG
            yAngle1 *= MConst.DEGPERRAD;
            yAngle2 *= MConst.DEGPERRAD;

            return 0;
        }


        /// <summary>
        /// Returns 90 minus WebPP; for example, WebPP = 15 gives 75.
        /// </summary>
        public double WebPlateAngle() => 90.0 - WebPP;


        public void GetEndPointsOfMainFrameBrackets(out MPoint endBkt1, out MPoint endBkt2) {
            GetEndPointsOfMainFrameBrackets(0, out endBkt1, out endBkt2);
        }

        /// <summary>
        /// Steps from Position a distance Lb2, and from EndPoint a distance Lb1, along the end
        /// angles from GetEndConnections; each distance is lengthened by bracketAddition. Both
        /// outputs stay null when MainFrameData is null.
        /// </summary>
        public void GetEndPointsOfMainFrameBrackets(double bracketAddition, out MPoint endBkt1, out MPoint endBkt2) {
            endBkt1 = null;
            endBkt2 = null;
            if (MainFrameData != null) {
                double Lb2 = MainFrameData.Lb2 + bracketAddition;
                double Lb1 = MainFrameData.Lb1 + bracketAddition;

                int err = 0;
                int outInt = 0;

                double angle1 = 0.0;
                double angle2 = 0.0;

                // These instances are placeholders, because GetEndConnections overwrites every ref
                // argument.
                MSegment pSegment1 = new ();
                MSegment pSegment2 = new ();

                MStiffener pStiffener1 = new ();
                MStiffener pStiffener2 = new () ;

                GetEndConnections(ref err, ref outInt, ref angle1, ref angle2, ref pSegment1, ref pSegment2, ref pStiffener1, ref pStiffener2);

                // The angles come back in degrees, so dividing by DEGPERRAD gives radians for Cos
                // and Sin. Example: Position (1000, 500), Lb2 = 300, bracketAddition = 50 and
                // angle1 = 90 give endBkt1 = (1000, 850).
                endBkt1 = new MPoint(Position.Y + Lb2 * Math.Cos(angle1 / MConst.DEGPERRAD), Position.Z + Lb2 * Math.Sin(angle1 / MConst.DEGPERRAD));
                endBkt2 = new MPoint(EndPoint.Y + Lb1 * Math.Cos(angle2 / MConst.DEGPERRAD), EndPoint.Z + Lb1 * Math.Sin(angle2 / MConst.DEGPERRAD));
            }
        }


        /// <summary>
        /// Reads the level codes of the panel segment under Position; both stay 0 when there is no
        /// panel or no segment there.
        /// </summary>
        public void CalculatePositionCodes(out MEnumLevel1 level1Pos, out MEnumLevel2 level2Pos) {
            level1Pos = 0;
            level2Pos = 0;
            if (Panel == null) {
                return;
            }

            var s = Panel.GetSegment(Position);
            if (s == null) {
                return;
            }

            level1Pos = s.Level1Position;
            level2Pos = s.Level2Position;

            // A TRANSVERSE_BHD_BETWEEN_DECKS segment with a level-2 code of 0 takes its codes from
            // a neighbour instead. The segment 1 unit back along the curve is used if it differs
            // from s, otherwise the one 1 unit forward if that differs. Example: at curve length
            // 5000, a different segment at 4999 supplies the codes.
            if (level1Pos == MEnumLevel1.TRANSVERSE_BHD_BETWEEN_DECKS && level2Pos == 0) {
                var d1 = Panel.curLen(Position);

                var ps = Panel.GetSegment(d1 - 1);
                var ns = Panel.GetSegment(d1 + 1);

                if (ps != null && ps != s) {
                    level1Pos = ps.Level1Position;
                    level2Pos = ps.Level2Position;
                }
                else if (ns != null && ns != s) {
                    level1Pos = ns.Level1Position;
                    level2Pos = ns.Level2Position;
                }
            }
        }


        /// <summary>
        /// Appends without checking for duplicates or for the span's owner. Once one span is
        /// stored, the span and spacing setters are locked.
        /// </summary>
        public void AddStiffenerSpan(MTransverseStiffenerSpan span) {
            _stiffenerSpans ??= new List<MTransverseStiffenerSpan>();
            _stiffenerSpans.Add(span);
        }

        /// <summary>
        /// Empties the list but keeps it, so the setters accept changes again; does nothing when no
        /// list exists yet.
        /// </summary>
        public void ClearStiffenerSpans() => _stiffenerSpans?.Clear();

        /// <summary>
        /// Returns the stored list itself, not a copy. With createDefaultIfEmpty true and no spans,
        /// one span covering the whole stiffener is built first, which also locks the setters. With
        /// false, an empty list is returned.
        /// </summary>
        public IEnumerable<MTransverseStiffenerSpan> GetStiffenerSpans(bool createDefaultIfEmpty) {
            _stiffenerSpans ??= new List<MTransverseStiffenerSpan>();

            if (_stiffenerSpans.Count == 0 & createDefaultIfEmpty) {
                CreateDefaultSpan();
            }

            return _stiffenerSpans;
        }


        void CreateDefaultSpan() {
            var point1 = new MPoint(StartPoint);
            var point2 = new MPoint(EndPoint);

            // The object initializer runs after the span constructor, so the stiffener's values
            // replace the defaults that constructor derived from the points and panel.
            // SpacingUpper and SpacingLower are not copied.
            var span = new MTransverseStiffenerSpan(this, point1, point2) {
                Span = Span,
                Spacing = Spacing,
                SpanBending = SpanBending,
                SpanShear = SpanShear,
                WebPP = WebPP,
            };

            AddStiffenerSpan(span);
        }


        /// <summary>
        /// Compares by reference with the first stored span, and returns false when there is no
        /// list, the list is empty or span is null. IsLastSpan does the same with the last element,
        /// so a single span is both first and last.
        /// </summary>
        public bool IsFirstSpan(MTransverseStiffenerSpan span) {
            if (_stiffenerSpans == null || _stiffenerSpans.Count == 0 || span == null) {
                return false;
            }

            return _stiffenerSpans[0] == span;
        }

        public bool IsLastSpan(MTransverseStiffenerSpan span) {
            if (_stiffenerSpans == null || _stiffenerSpans.Count == 0 || span == null) {
                return false;
            }

            return _stiffenerSpans[_stiffenerSpans.Count - 1] == span;
        }


        void ThrowInvalidOperationWhenHavingSpansException() => throw new Exception("Cannot modify properties on MTransverseStiffener after MTransverseStiffenerSpan objects have been generated!");

        /// <summary>
        /// _stiffenerSpans?.Count yields null when no list exists, and null &gt; 0 is false, so a
        /// missing list counts as having no spans.
        /// </summary>
        bool HasSpans() {
            return _stiffenerSpans?.Count > 0;
        }
    }
}
