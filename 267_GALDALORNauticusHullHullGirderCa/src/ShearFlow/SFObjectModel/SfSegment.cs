/*
 * Models one stretch of a panel between two nodes on the cross-section, straight or circular,
 * together with the cells on each side, the points sampled on it and its curve-distance range on
 * the panel. Assigning StartNode or EndNode also registers the segment with that node, which links
 * nodes and segments both ways. Arc geometry is derived on demand from the two nodes, Radius and
 * RotationDirection: CordLength feeds ArcAngle, and both feed RadiusCentrePoint and StartAngle.
 * The curve-distance range picks out the panel's plates that lie on the segment, whose lowest
 * shear efficiency is then reported.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfSegment
    {
        private SfCell _leftClosedCell;
        private SfCell _rightClosedCell;
        private SfCell _leftSlittedCell;
        private SfCell _rightSlittedCell;
        private SfNode _startNode;
        private SfNode _endNode;
        /// <summary>
        /// Panel must be set before GetMinimumShearEfficiencyFromPanelAndPlates is called, since
        /// its plates and efficiency are read.
        /// </summary>
        public SfPanel Panel;
        public bool HasSlitAtEndNode;
        public bool HasSlitAtStartNode;
        public bool ShearFlowIsCalculated;
        public MEnumRotationDirection RotationDirection;

        /// <summary>
        /// The closed cells on each side are kept apart from the slitted cells set through
        /// LeftSlittedCell and RightSlittedCell.
        /// </summary>
        public SfCell LeftCell
        {
            get => _leftClosedCell;
            set => _leftClosedCell = value;
        }

        public SfCell RightCell
        {
            get => _rightClosedCell;
            set => _rightClosedCell = value;
        }

        public SfCell LeftSlittedCell
        {
            get => _leftSlittedCell;
            set => _leftSlittedCell = value;
        }

        public SfCell RightSlittedCell
        {
            get => _rightSlittedCell;
            set => _rightSlittedCell = value;
        }

        public SfNode EndNode
        {
            get => _endNode;
            // Registers this segment with the new node; a null value throws, and a node that is
            // replaced keeps its registration.
            set
            {
                _endNode = value;
                value.AddSegment(this);
            }
        }

        public SfNode StartNode
        {
            get => _startNode;
            set
            {
                _startNode = value;
                value.AddSegment(this);
            }
        }

        public SfPoints ShearFlowPoints = new();
        /// <summary>
        /// Start of the segment's range along the panel; no constructor sets it, so it stays 0
        /// unless assigned, and it bounds the plate search.
        /// </summary>
        public SfLengthValue StartCurveDistance = 0.0;
        public SfLengthValue EndCurveDistance = 0.0;
        public SfLengthValue Radius = 0.0;

        public SfSegment()
        {
            ShearFlowIsCalculated = false;
        }

        public SfSegment(SfLengthValue segmentEndCurveDistanceOnPanel, SfLengthValue segmentRadius)
        {
            ShearFlowIsCalculated = false;
            EndCurveDistance = segmentEndCurveDistanceOnPanel;
            Radius = segmentRadius;
            // A radius above 0.001 marks the segment as a clockwise arc; otherwise
            // RotationDirection keeps the enum's default value.
            if (segmentRadius > 0.001)
                RotationDirection = MEnumRotationDirection.Clockwise;
        }

        /// <summary>
        /// Straight distance between the two nodes, e.g. nodes at (0, 0) and (3, 4) give 5; both
        /// nodes must be set.
        /// </summary>
        public SfLengthValue CordLength
        {
            get
            {
                double dYSlope = EndNode.GetY - StartNode.GetY;
                double dZSlope = EndNode.GetZ - StartNode.GetZ;
                return Math.Sqrt(dYSlope * dYSlope + dZSlope * dZSlope);
            }
        }

        /// <summary>
        /// For an arc the angle it spans is 2 asin(c / 2R), e.g. R = 5 and c = 5 give pi/3; it is 0
        /// when there is no rotation or when the chord is at least the diameter.
        /// </summary>
        public SfAngleValue ArcAngle => RotationDirection == MEnumRotationDirection.NoRotation
            ? 0.0 : 2.0 * Radius <= CordLength
                ? 0.0 : Math.Asin(CordLength / (2.0 * Radius)) * 2.0;

        public SfAngleValue StartAngle
        {
            get
            {
                double dYSlope, dZSlope;
                // For an arc, the angle is that of the line from the centre to the start node; for
                // a straight segment, that of the line from the end node to the start node, using
                // the same quadrant rules as SfPoint.Slope.
                if (Radius > 0.0)
                {
                    RadiusCentrePoint(out double yCentre, out double zCentre);
                    dYSlope = StartNode.GetY - yCentre;
                    dZSlope = StartNode.GetZ - zCentre;
                    if (dYSlope > 0.000001)
                        return Math.Atan(dZSlope / dYSlope);
                    if (dYSlope < -0.000001)
                        return Math.PI - Math.Atan(dZSlope / Math.Abs(dYSlope));
                    if (Math.Abs(dZSlope) > 0.000001)
                        return Math.PI / 2.0 * Math.Abs(dZSlope) / dZSlope;
                }
                else
                {
                    dYSlope = StartNode.GetY - EndNode.GetY;
                    dZSlope = StartNode.GetZ - EndNode.GetZ;
                    if (dYSlope > 0.000001)
                        return Math.Atan(dZSlope / dYSlope);
                    if (dYSlope < -0.000001)
                        return Math.PI - Math.Atan(dZSlope / Math.Abs(dYSlope));
                    if (Math.Abs(dZSlope) > 0.000001)
                        return Math.PI / 2.0 * Math.Abs(dZSlope) / dZSlope;
                }

                // Reached when the two points used coincide within 0.000001.
                return 0.0;
            }
        }

        public bool IsOnCentreLine
        {
            get
            {
                // Both end nodes must lie within 0.000001 of Y = 0.
                if ((Math.Abs(EndNode.GetY) <= 0.000001) && (Math.Abs(StartNode.GetY) <= 0.000001))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// The centre lies on the perpendicular through the chord midpoint, at distance R
        /// cos(arc/2). Example: start (0, 0), end (2, 0), R = 2, clockwise: the unit normal is (0,
        /// 1), the arc is pi/3, the offset is 2 cos(pi/6) = 1.732, so the centre is (1, 1.732),
        /// which is 2 from both nodes.
        /// </summary>
        public void RadiusCentrePoint(out double yPos, out double zPos)
        {
            double dYSlope = EndNode.GetY - StartNode.GetY;
            double dZSlope = EndNode.GetZ - StartNode.GetZ;
            double dYPrime = dZSlope; //Y component of vector perpendicular to cord
            double dZPrime = -dYSlope; //Z component of vector perpendicular to cord

            // Clockwise flips the normal to the other side of the chord, which moves the centre to
            // that side.
            if (RotationDirection == MEnumRotationDirection.Clockwise)
            {
                dYPrime = -dZSlope;
                dZPrime = dYSlope;
            }

            double dCordInM = CordLength;
            // A chord of near-zero length is not divided by, so the normal stays unscaled.
            if (dCordInM > 0.000001)
            {
                dYPrime /= dCordInM;
                dZPrime /= dCordInM;
            }

            double r2 = Radius * Math.Cos(ArcAngle / 2.0);
            yPos = StartNode.GetY + dYSlope / 2.0 + dYPrime * r2;
            zPos = StartNode.GetZ + dZSlope / 2.0 + dZPrime * r2;
        }


        public void CopyFrom(SfSegment anotherSegment)
        {
            // Panel, cells and the SfPoint objects are shared with the source, not copied; only
            // the points list itself is new.
            Panel = anotherSegment.Panel;
            LeftCell = anotherSegment.LeftCell;
            RightCell = anotherSegment.RightCell;
            HasSlitAtEndNode = anotherSegment.HasSlitAtEndNode;
            HasSlitAtStartNode = anotherSegment.HasSlitAtStartNode;
            ShearFlowIsCalculated = anotherSegment.ShearFlowIsCalculated;
            ShearFlowPoints = new SfPoints();
            foreach (SfPoint sfPoint in anotherSegment.ShearFlowPoints)
            {
                ShearFlowPoints.AddAtTail(sfPoint);
            }

            // Going through the node setters registers this segment with the source's nodes as
            // well; the slitted cells and StartCurveDistance keep this segment's own values.
            EndNode = anotherSegment.EndNode;
            StartNode = anotherSegment.StartNode;
            EndCurveDistance = anotherSegment.EndCurveDistance;
            Radius = anotherSegment.Radius;
            RotationDirection = anotherSegment.RotationDirection;
        }

        private SfPlates GetPlatesOnSegment()
        {
            SfPlates resultPlates = new SfPlates();
            foreach (SfPlate plate in Panel.Plates)
            {
                // A plate counts as on the segment when either its end or its start, taken as end
                // minus moulded breadth, lies within the segment's curve-distance range, or when it
                // spans the whole segment.
                double plateStartCurveDist = plate.EndCurveDistance.ValueInMeter - plate.MouldedBreadth.ValueInMeter;
                // The else-if chain adds a plate at most once even when it meets more than one
                // condition.
                if (plate.EndCurveDistance <= EndCurveDistance &&
                    plate.EndCurveDistance.ValueInMeter >= StartCurveDistance)
                    resultPlates.AddAtTail(plate);
                else if (plateStartCurveDist >= StartCurveDistance &&
                         plateStartCurveDist <= EndCurveDistance.ValueInMeter)
                    resultPlates.AddAtTail(plate);
                else if (plateStartCurveDist <= StartCurveDistance &&
                         plate.EndCurveDistance.ValueInMeter >= EndCurveDistance.ValueInMeter)
                    resultPlates.AddAtTail(plate);
            }

            return resultPlates;
        }


        public SfFractionValue GetMinimumShearEfficiencyFromPanelAndPlates()
        {
            // Without plates on the segment, the panel's own efficiency is returned.
            SfFractionValue minEfficiency = new SfFractionValue(Panel.ShearEfficiency);
            SfPlates plates = GetPlatesOnSegment();
            if (plates.Count() == 0) return minEfficiency;
            // Starts at 1.0 and keeps the smallest plate value, e.g. plates at 0.7 and 0.85 give
            // 0.7; with plates present the result comes from the plates only.
            SfFractionValue plateMinEfficiency = new SfFractionValue((SfFractionValue)1.0);
            foreach (SfPlate plate in plates)
            {
                if (plate.ShearEfficiency < plateMinEfficiency) plateMinEfficiency = plate.ShearEfficiency;
            }

            return plateMinEfficiency;
        }

        public override string ToString()
        {
            return $"SfSegment, endCurveDist = {(string)EndCurveDistance}, radius = {(string)Radius}";
        }
    }
}
