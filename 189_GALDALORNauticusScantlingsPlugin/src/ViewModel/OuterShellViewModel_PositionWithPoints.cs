/*
 * Models one hull section at a fixed position along an axis, with an ordered list of profile
 * points whose A and B expressions give the two in-plane coordinates. Points receive their A and B
 * axes from the section direction when added. CreateUVCurve first classifies each point's AutoType
 * as flat bottom, round or flat side, then turns each point into a PointWithSegmentInput for a UV
 * curve command. TryGetCurve and TryGetPoint3Ds check that the expressions have values before
 * converting. Geometry here is in metres, millimetre values being divided by 1000.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using Commands = GALDALOR.Commons.SurfaceConcepts.Commands;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class OuterShellViewModel_PositionWithPoints : Observable
    {
        private readonly EnumCoordinate _direction;

        public HullExpression Position { get; }

        public bool IsX => _direction == EnumCoordinate.X;

        /// <summary>
        /// The two in-plane axes follow the mapping PointsOnCollectionChanged gives to A and B: X
        /// gives Y and Z, Y gives X and Z, Z gives X and Y.
        /// </summary>
        public EnumCoordinate FirstCoordinate => _direction != EnumCoordinate.X ? EnumCoordinate.X : EnumCoordinate.Y;
        public EnumCoordinate SecondCoordinate => _direction != EnumCoordinate.Z ? EnumCoordinate.Z : EnumCoordinate.Y;
        public string FirstCoordinateName => _direction != EnumCoordinate.X ? "X" : "Y";
        public string SecondCoordinateName => _direction != EnumCoordinate.Z ? "Z" : "Y";

        public ObservableCollection<OuterShellViewModel_PointWithSegmentInfo> Points { get; set; } = new ObservableCollection<OuterShellViewModel_PointWithSegmentInfo>();

        public OuterShellViewModel_PositionWithPoints(EnumCoordinate direction)
        {
            _direction = direction;
            Position = new HullExpression() {Direction = direction};
            Points.CollectionChanged += PointsOnCollectionChanged;
        }

        private void PointsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions are processed, so a point gets its A and B axes when it is
            // inserted.
            if (e.Action != NotifyCollectionChangedAction.Add)
            {
                return;
            }

            foreach (OuterShellViewModel_PointWithSegmentInfo item in e.NewItems)
            {
                switch (_direction)
                {
                    case EnumCoordinate.X:
                        item.A.Direction = EnumCoordinate.Y;
                        item.B.Direction = EnumCoordinate.Z;
                        break;
                    case EnumCoordinate.Y:
                        item.A.Direction = EnumCoordinate.X;
                        item.B.Direction = EnumCoordinate.Z;
                        break;
                    case EnumCoordinate.Z:
                        item.A.Direction = EnumCoordinate.X;
                        item.B.Direction = EnumCoordinate.Y;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public bool TryGetPoint3Ds(out IEnumerable<Point3D> points)
        {
            var result = new List<Point3D>();
            // points is assigned before any check, so on a false return the caller still receives
            // the points converted so far, possibly none.
            points = result;
            if (!Position.HasValue)
            {
                return false;
            }

            foreach (var point in Points)
            {
                if (!point.A.HasValue || !point.B.HasValue)
                {
                    return false;
                }
                result.Add(GetPoint3D(point));
            }

            // True needs at least two fully valued points.
            return result.Count > 1;
        }

        private Point3D GetPoint3D(OuterShellViewModel_PointWithSegmentInfo point)
        {
            // The section position always becomes X, with A as Y and B as Z, whatever the
            // direction.
            return new Point3D(Position.ValueInMillimeter / 1000, point.A.ValueInMillimeter / 1000, point.B.ValueInMillimeter / 1000);
        }

        public bool TryGetCurve(out Curve curve)
        {
            curve = null;
            if (!Position.HasValue || Points.Count < 2)
            {
                return false;
            }

            foreach (var point in Points)
            {
                if (!point.A.HasValue || !point.B.HasValue)
                {
                    return false;
                }
            }

            // CreateUVCurve also writes AutoType on the points, raising their property
            // notifications.
            var input = CreateUVCurve();
            curve = input.CreateCurve();
            return true;
        }

        public GALDALOR.Commons.SurfaceConcepts.Commands.Global3DModel_UVCurveInput CreateUVCurve()
        {
            var pointsInput = new List<GALDALOR.Commons.SurfaceConcepts.Commands.PointWithSegmentInput>();

            // Must run before the loop, because GetSegmentType reads AutoType for points left on
            // Automatic.
            SetAutoSegmentTypes();
            for (var i = 0; i < Points.Count; i++)
            {
                var point = Points[i];
                // The first point starts the curve and has no incoming segment, so both of its
                // flags are false.
                if (i == 0)
                {
                    pointsInput.Add(new GALDALOR.Commons.SurfaceConcepts.Commands.PointWithSegmentInput(point.A.Expression, point.B.Expression, false, false));
                }
                else if (point.GetSegmentType() == OuterShellViewModel_SegmentTypes.Straight)
                {
                    pointsInput.Add(new GALDALOR.Commons.SurfaceConcepts.Commands.PointWithSegmentInput(point.A.Expression, point.B.Expression, true, point.IsKnuckle));
                }
                else if (point.GetSegmentType() == OuterShellViewModel_SegmentTypes.Radius)
                {
                    pointsInput.Add(new GALDALOR.Commons.SurfaceConcepts.Commands.PointWithSegmentInput(point.A.Expression, point.B.Expression, new LengthParameter(point.Radius.Expression)));
                }
                else
                {
                    pointsInput.Add(new GALDALOR.Commons.SurfaceConcepts.Commands.PointWithSegmentInput(point.A.Expression, point.B.Expression, false, point.IsKnuckle));
                }
            }
            var input = new GALDALOR.Commons.SurfaceConcepts.Commands.Global3DModel_UVCurveInput()
            {
                Coordinate = _direction,
                CoordinateValue = new LengthParameter(Position.ExpressionUI)

            };
            input.Points.AddRange(pointsInput);
            return input;
        }

        /// <summary>
        /// Classifies AutoType in passes, with later ones overwriting earlier ones: flat bottom
        /// Straight, the round up to the flat side Radius or Spline, then the flat side Straight.
        /// Example with (A,B) in mm: (0,0), (2000,0), (4121,879), (5000,3000), (5000,5000) gives
        /// flat bottom end 1 and flat side start 3. Point 1 becomes Straight, points 2 and 3 become
        /// Radius 3 m if left on Automatic, point 4 becomes Straight, and point 0 is untouched.
        /// </summary>
        private void SetAutoSegmentTypes()
        {
            // Fewer than two points get no classification; with exactly two, the second is
            // Straight.
            if (Points.Count < 2)
            {
                return;
            }

            if (Points.Count == 2)
            {
                Points[1].AutoType = OuterShellViewModel_SegmentTypes.Straight;
                return;
            }

            //first straight lines at flat bottom
            var indexOfLastFlatBottom = FindIndexOfLastPointAtFlatBottom();

            for (var i = 1; i <= indexOfLastFlatBottom; i++)
            {
                Points[i].AutoType = OuterShellViewModel_SegmentTypes.Straight;
            }

            //secondly splines along the round
            var indexOfFirstFlatSide = FindIndexOfFirstPointAtFlatSide();
            // The round is fitted only when a flat bottom beyond the first point and a flat side
            // were both found.
            if (indexOfLastFlatBottom > 0 && indexOfFirstFlatSide > 0)
            {
                // Stays true only while every point in the round range has SegmentType Automatic;
                // any explicit choice gives splines for the range.
                var shellContinuesWithStraightSegments = true;
                for (var i = indexOfLastFlatBottom + 1; i <= indexOfFirstFlatSide; i++)
                {
                    if (Points[i].SegmentType != OuterShellViewModel_SegmentTypes.Automatic)
                    {
                        shellContinuesWithStraightSegments = false;
                        break;
                    }
                }

                LengthParameter radius;

                if (shellContinuesWithStraightSegments 
                    && CanBeModelledAsCircleArc(indexOfLastFlatBottom, indexOfFirstFlatSide, out radius))
                {
                    for (var i = indexOfLastFlatBottom + 1; i <= indexOfFirstFlatSide; i++)
                    {
                        Points[i].AutoType = OuterShellViewModel_SegmentTypes.Radius;
                        Points[i].SetRadiusWithoutValueChangedEvent(radius.Expression);
                    }
                }
                else
                {
                    for (var i = indexOfLastFlatBottom + 1; i <= indexOfFirstFlatSide; i++)
                    {
                        Points[i].AutoType = OuterShellViewModel_SegmentTypes.Spline;
                    }
                }
            }
            else
            {
                // Without both bounds, splines run from the flat bottom end (or index 0) to the
                // flat side start (or the last point).
                var lowerIndex = indexOfLastFlatBottom > 0 ? indexOfLastFlatBottom : 0;
                var upperIndex = indexOfFirstFlatSide > 0 ? indexOfFirstFlatSide : Points.Count - 1;
                for (var i = lowerIndex; i <= upperIndex; i++)
                {
                    Points[i].AutoType = OuterShellViewModel_SegmentTypes.Spline;
                }
            }

            //lastly straight lines at flat side
            for (var i = Points.Count - 1; i > indexOfFirstFlatSide; i--)
            {
                Points[i].AutoType = OuterShellViewModel_SegmentTypes.Straight;
            }
        }

        /// <summary>
        /// Also exposes the detected bounds. The fit is attempted only when both are positive;
        /// otherwise radius stays null and the result is false.
        /// </summary>
        internal bool CanBeModelledAsCircleArc(out int indexStart, out int indexEnd, out LengthParameter radius)
        {
            indexStart = FindIndexOfLastPointAtFlatBottom();
            indexEnd = FindIndexOfFirstPointAtFlatSide();
            radius = null;
            return indexStart > 0 && indexEnd > 0 && CanBeModelledAsCircleArc(indexStart, indexEnd, out radius);
        }

        private bool CanBeModelledAsCircleArc(int segmentsStartIndex, int segmentsEndIndex, out LengthParameter radius)
        {
            radius = null;
            var start = GetPoint3D(Points[segmentsStartIndex]);
            var end = GetPoint3D(Points[segmentsEndIndex]);

            // The centre comes from fixed end directions, Y at the bottom end and Z at the side
            // end. The endpoint distances must agree within 1e-3 m, and every point in between
            // must be within 7e-2 m of that radius. Start (2,0) and end (5,3) give centre (2,3)
            // and radius 3.
            if (TryGetPotentialCircleCentre(start, end, new Vector3D(0, 1, 0), new Vector3D(0, 0, 1), out var centre))
            {
                var radiusStart = start.DistanceTo(centre);
                var radiusEnd = end.DistanceTo(centre);
                if (Math.Abs(radiusStart - radiusEnd) > 1E-3)
                {
                    return false;
                }

                for (int i = segmentsStartIndex + 1; i <= segmentsEndIndex; i++)
                {
                    var distance = GetPoint3D(Points[i]).DistanceTo(centre);
                    if (Math.Abs(distance - radiusStart) > 7e-2)
                    {
                        return false;
                    }
                }
                // The start radius is tried first; if its expression fails the minimum check, the
                // end radius is tried instead.
                radius = new LengthParameter(radiusStart);
                if (IsRadiusValid(start, end, radius.Expression))
                {
                    return true;
                }

                radius = new LengthParameter(radiusEnd);
                return IsRadiusValid(start, end, radius.Expression);
            }

            return false;
        }

        private static bool TryGetPotentialCircleCentre(Point3D start, Point3D end, Vector3D startDir, Vector3D endDir, out Point3D centre)
        {
            centre = default;
            // An angle above 90 (plus 1e-3) between the directions gives no centre.
            var angle = Vector3D.AngleBetween(startDir, endDir);
            if (angle > 90 + 1E-3)
            {
                return false;
            }

            // Each direction is turned 90 degrees in the YZ plane, (0,y,z) becoming (0,-z,y),
            // giving the normal line through each end, and their intersection is the centre. For
            // (0,1,0) the normal is (0,0,1), vertical through start; for (0,0,1) it is (0,-1,0),
            // horizontal through end.
            var vecA = new Vector3D(0, -startDir.Z, startDir.Y);
            var vecB = new Vector3D(0, -endDir.Z, endDir.Y);
            var ptOnLineA = start + vecA;
            var ptOnLineB = end + vecB;
            if (Poly3D.IntersectTwoInfiniteLines(start, new Point3D(start.X, ptOnLineA.Y, ptOnLineA.Z), 
                end, new Point3D(end.X, ptOnLineB.Y, ptOnLineB.Z), Tolerance.Snap, out var intersection))
            {
                centre = intersection;
                return true;
            }

            return false;
        }

        private static bool IsRadiusValid(Point3D start, Point3D end, string radiusExpression)
        {
            var radiusCalculated = new LengthParameter {Expression = radiusExpression};
            var minRadiusInMeter = GetMinRadiusInMeter(start, end) - Tolerance.Default;
            // Rejects only a radius below the minimum that is not essentially zero, so a zero
            // radius passes.
            if (radiusCalculated.ValueInMeter < minRadiusInMeter && Math.Abs(radiusCalculated.ValueInMeter) > Tolerance.Snap1D)
            {
                return false;
            }

            return true;
        }

        private static double GetMinRadiusInMeter(Point3D start, Point3D end)
        {
            var vec = end - start;
            // Chord length divided by sqrt(2), the radius of a quarter circle over that chord:
            // start (2,0) and end (5,3) give a chord of 4.243 and a minimum of 3.
            var halfRadius = vec.Length / Math.Sqrt(2);
            return halfRadius;
        }

        private int FindIndexOfLastPointAtFlatBottom()
        {
            if (!Points.Any())
            {
                return -1;
            }

            // Points count as flat bottom while B stays within 0.1 mm of zero, starting from the
            // first point. Returns the last such index, -1 when the first point is off the bottom,
            // and 0 when no later point leaves it.
            if (Math.Abs(Points[0].B.ValueInMillimeter) < 1E-1)
            {
                for (var i = 1; i < Points.Count; i++)
                {
                    if (Math.Abs(Points[i].B.ValueInMillimeter) > 1E-1)
                    {
                        return i - 1;
                    }
                }
                return 0;
            }
            return -1;
        }

        private int FindIndexOfFirstPointAtFlatSide()
        {
            if (!Points.Any())
            {
                return -1;
            }

            // The last point's A is the flat-side value. Walking backwards, the first point
            // differing by more than 0.1 mm marks the side start at the next index; if every point
            // shares that A, including a single point, the result is -1.
            var maxValueA = Points.Last().A.ValueInMillimeter;

            for (var i = Points.Count - 2; i >= 0; i--)
            {
                if (Math.Abs(Points[i].A.ValueInMillimeter - maxValueA) > 1E-1)
                {
                    return i + 1;
                }
            }

            return -1;
        }

        public override string ToString()
        {
            // A Y section at zero (within 0.001 mm) is shown as CL; others show the position
            // expression.
            if (_direction == EnumCoordinate.Y && Math.Abs(Position.ValueInMillimeter) < 0.001)
            {
                return "CL";
            }

            return Position.ExpressionUI;
        }
    }
}
