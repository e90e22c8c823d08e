using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        /// <summary>
        /// The <see cref="ParentConceptScriptableName"/> property stores the name by which the parent concept is known in scripting scenarios.
        /// </summary>
        public string ParentConceptScriptableName { get; set; } = String.Empty;
        private string name = "";
        public List<CurvePoint> ProjectionPoints = new List<CurvePoint>();
        public bool DoSortProjectionPoints = true;
        public List<CurvePoint> CurvePoints = new List<CurvePoint>();
        public List<Vector3DS> Normals = new List<Vector3DS>();
        public bool DoSortCurvePoints = true;
        public List<CurveSegment> Segments = new List<CurveSegment>();
        public List<CurveSegment> ProjectionSegments = new List<CurveSegment>();
        public EnumSplineType SplineType = EnumSplineType.Cubic;

        /// <summary>
        /// List containing all the seams associated with this particular curve.
        /// </summary>
        public List<string> SeamNames { get; set; } = new List<string>();
        /// <summary>
        /// List containing all the vessel limits that this curve is associated with.
        /// </summary>
        public List<string> LimitNames { get; set; } = new List<string>();
        
        /// <summary>
        /// Can be used to mark certain points on a curve. The marked point will keep track of itself, so it will be correct even if the curve is modified.
        /// If no reference is supplied to this list when creating an intersection curve, the reference to the original curve will retain.
        /// </summary>
        public List<CurvePoint> IntersectionReferences = new List<CurvePoint>();
        public List<CurvePoint> RoundKnuckles = new List<CurvePoint>();

        private readonly List<IPanelIntersection> _panels = new List<IPanelIntersection>();

        public Curve()
        {
        }

        /// <summary>
        /// Moves the input end of the curve (or first two points) such that the specified distance in the specified direction matches. This method was initially created
        /// to support moving the end of a bulwark on a round knuckle.
        /// </summary>
        public bool ExtendEndNotCenterLine(double distance, bool firstEnd)
        {
            // Needs two points, because the new end position is computed along the line through
            // the end point and its neighbour.
            if (CurvePoints.Count < 2) return false;

            // Squared target length, so the step along each axis can be solved without an extra
            // square root per term.
            double l2 = distance * distance;
            CurvePoint pNewStart = CurvePoints[0];
            CurvePoint p2 = CurvePoints[1];
            // For the last end the same math runs on the last point and the one before it, so the
            // code below needs no knowledge of which end is moved.
            if (!firstEnd)
            {
                pNewStart = CurvePoints[CurvePoints.Count - 1];
                p2 = CurvePoints[CurvePoints.Count - 2];
            }
            double a1 = 0;
            double a2 = 0;
            double b1 = 0;
            double b2 = 0;

            // Maps the projection plane onto two in-plane coordinates (a, b). For X the pair is
            // (Y, Z), for Y it is (X, Z), for Z it is (X, Y).
            if (ProjectionPlane == EnumProjection.X)
            {
                a1 = pNewStart.Y;
                b1 = pNewStart.Z;
                a2 = p2.Y;
                b2 = p2.Z;
                // An end lying on the centre plane (Y near zero) while its neighbour is off it is
                // left unchanged, so an end on the centre line is never moved.
                if (Math.Abs(a1) <= Tolerance.Default && Math.Abs(a2) > Tolerance.Default)
                    return false;
            }
            else if (ProjectionPlane == EnumProjection.Y)
            {
                a1 = pNewStart.X;
                b1 = pNewStart.Z;
                a2 = p2.X;
                b2 = p2.Z;
            }
            else if (ProjectionPlane == EnumProjection.Z)
            {
                a1 = pNewStart.X;
                b1 = pNewStart.Y;
                a2 = p2.X;
                b2 = p2.Y;
                // Same centre-line guard for the Z projection, where the half-breadth is the b
                // coordinate (Y).
                if (Math.Abs(b1) <= Tolerance.Default && Math.Abs(b2) > Tolerance.Default)
                    return false;
            }
            double a12 = a1 - a2;
            double b12 = b1 - b2;
            double slope;
            bool swap = false;
            // Divides by the larger-than-tolerance difference so the slope stays finite. When b
            // varies, the slope is a/b and "swap" marks that the roles of the two axes are
            // exchanged in the result.
            if (Math.Abs(b12) > Tolerance.Default)
            {
                slope = a12 / b12;
                swap = true;
            }
            else if (Math.Abs(a12) > Tolerance.Default)
            {
                slope = b12 / a12;
            }
            else
            {
                // Identical points
                return false;
            }
            // slope2 becomes 1 + slope², so shortenPoint = distance / sqrt(1 + slope²). For
            // example, distance 5 and slope 0.75 give 5 / 1.25 = 4 along the driving axis and 0.75
            // * 4 = 3 across it, which is a 3-4-5 step.
            double slope2 = slope * slope;
            slope2++;

            double shortenPoint = Math.Sqrt(l2 / slope2);
            double longenPoint = Math.Abs(slope * shortenPoint);

            // Each offset is added in the sign of the difference from the neighbour to the end, so
            // the point moves outward along the line, away from p2.
            double newX, newY;
            if (swap)
            {
                newY = b12 >= 0 ? b1 + shortenPoint : b1 - shortenPoint;
                newX = a12 >= 0 ? a1 + longenPoint : a1 - longenPoint;
            }
            else
            {
                newX = a12 >= 0 ? a1 + shortenPoint : a1 - shortenPoint;
                newY = b12 >= 0 ? b1 + longenPoint : b1 - longenPoint;
            }

            // Don't allow this operation to generate negative half-breadth points
            if (ProjectionPlane == EnumProjection.X)
            {
                // For X, newX holds the Y (half-breadth) value. The move is rejected if it would
                // carry a positive half-breadth across zero.
                if (newX < 0 && a1 > 0 || newX < 0 && a1 > 0)
                {
                    return false;
                }

                // Only the two in-plane coordinates change; the coordinate along the projection
                // axis is kept. The CurvePoint in the list is updated in place, so segments built
                // from it are not rebuilt here.
                pNewStart.Point3D = new Point3D(pNewStart.Point3D.X, newX, newY);
                return true;
            }
            if (ProjectionPlane == EnumProjection.Y)
            {
                pNewStart.Point3D = new Point3D(newX, pNewStart.Point3D.Y, newY);
                return true;
            }
            if (ProjectionPlane == EnumProjection.Z)
            {
                // For Z, newY holds the Y (half-breadth) value, and the same sign-crossing guard
                // applies.
                if (newY < 0 && b1 > 0 || newY < 0 && b1 > 0)
                {
                    return false;
                }

                pNewStart.Point3D = new Point3D(newX, newY, pNewStart.Point3D.Z);
                return true;
            }

            // Reached for any other projection plane; the curve is left untouched.
            return false;
        }

        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(this.Name))
                return base.ToString();

            // The single limit or seam name is appended only when it is unambiguous. With several
            // names, only the curve name is shown.
            if (this.LimitNames?.Count == 1)
                return $"Curve: {this.Name} - {this.LimitNames[0]}";

            if (this.SeamNames?.Count == 1)
                return $"Curve: {this.Name} - {this.SeamNames[0]}";

            return this.Name;
        }
        
        /// <summary>
        /// Maps each signed global axis direction to the coordinate plane perpendicular to it; both
        /// signs of an axis give the same plane.
        /// </summary>
        private static readonly List<Tuple<Vector3D, EnumProjection>> _listOfProjections = new List<Tuple<Vector3D, EnumProjection>>()
        {
            new Tuple<Vector3D, EnumProjection>(new Vector3D(-1, 0, 0), EnumProjection.YZ),
            new Tuple<Vector3D, EnumProjection>(new Vector3D(1, 0, 0), EnumProjection.YZ),
            new Tuple<Vector3D, EnumProjection>(new Vector3D(0, -1, 0), EnumProjection.XZ),
            new Tuple<Vector3D, EnumProjection>(new Vector3D(0, 1, 0), EnumProjection.XZ),
            new Tuple<Vector3D, EnumProjection>(new Vector3D(0, 0, -1), EnumProjection.XY),
            new Tuple<Vector3D, EnumProjection>(new Vector3D(0, 0, 1), EnumProjection.XY)
        };


        

        /// <summary>
        /// Determines whether this curve is a modified version of the input curve.
        /// </summary>
        /// <param name="curve"> The input curve </param>
        /// <remarks> Since curves can be trimmed, this might not be a reference comparison. </remarks>
        /// <returns> True, if this curve is an untrimmed version of the input curve. Otherwise false. </returns>
        public bool IsUntrimmedOriginalCurve(Curve curve)
        {
            // Reference comparison, which deliberately skips any overloaded equality on Curve.
            if (unSplitOriginal?.Curve == curve)
                return true;
            
            // A curve that records an unsplit original is matched only by that reference, never by
            // name.
            if (unSplitOriginal?.Curve != null)
                return false;
            
            // Without a recorded original, the check falls back to a name prefix. For example,
            // "Deck1_2" matches "Deck1", and so would "Deck10". An empty input name matches every
            // curve.
            var curveNameLength = curve.Name.Length;
            return this.Name.Length >= curveNameLength && this.Name.Substring(0, curveNameLength) == curve.Name;
        }

        public Curve Offset(Vector3D offset)
        {
            // The points are re-added and the segments rebuilt, so the copy gets fresh segments
            // rather than sharing this curve's segments.
            var curve = CreateIntersectionCurve();
            foreach (var cp in this.CurvePoints)
            {
                CurvePoint cp2 = new CurvePoint(cp.Point3D + offset);
                curve.AddCurvePoint(cp2);
            }

            curve.CreateCurveSegments();
            return curve;
        }

        /// <summary>
        /// Attempts to find the main direction of a curve based solely on its geometry. This method is useful if
        /// objects do not provide a planned direction. It is primarily intended for seams and attachments,
        /// since limits have HorizontalDirection and VerticalDirection properties.
        /// </summary>
        /// <returns> The main direction of this curve. <see cref="EnumCoordinate.Undefined"/> if it cannot be
        /// determined. </returns>
        /// <remarks> Returns undefined if the curve is rotated an X or Z axis. </remarks>
        public EnumCoordinate GetMainDirectionFromGeometry()
        {
            // Uses only the chord from the first to the last point and ignores the shape in
            // between. The list must not be empty, or First and Last throw. The chord must lie
            // within 45 degrees of an axis to return that axis.
            var axisList = Vector3DHelper.GetAxesClosestToVector(CurvePoints.Last().Point3D - CurvePoints.First().Point3D, 45);

            return axisList.Count > 0 ? axisList.First().Axis : EnumCoordinate.Undefined;
        }

        /// <summary>
        /// Re-adjust the input <see cref="Vector3DS"/> if rounding errors in the curve points will allow a projected direction
        /// to "cross" the curve. This can occur in <see cref="DirectionalEvaluator"/>, <see cref="AreaAlongPositionEvaluator"/>
        /// etc. The most robust way to avoid the issue is to use the GetIntersections algorithm in Limits.cs. But that requires
        /// a massive rewrite.
        /// </summary>
        /// <remarks>
        /// The method solves a more specific version of the problem, where the curve's axes are in global direction and the projectionPlane
        /// is XYZ - creating rounding issues because of little rounding errors in the curve points. I.e. the curve points lie in e.g. the Z-axis, but
        /// one point deviates a tiny bit from the others. Set it to zero.
        /// </remarks>
        private Vector3DS PreventOvershooting(Vector3DS direction, EnumProjection curvePlane, List<CurvePoint> curvePoints, CurveSegment curveSegment)
        {
            // For a single-plane curve, it is enough to zero the off-plane component of the
            // direction.
            if (curvePlane != EnumProjection.XYZ && curvePlane != EnumProjection.Undefined)
                return ProjectVectorToCurvePlane(direction, curvePlane);

            if (curvePlane != EnumProjection.XYZ)
                return direction;

            // curvePlane == EnumProjection.XYZ.
            // Check if curvePoints contains more than a single point.
            if ((curvePoints?.Count > 1 && curveSegment != null) == false)
                return direction;
            
            // Is the curveSegments EndPoint index within the curvePoints count?
            int count = curvePoints.Count;
            // A segment outside the list, or one that is empty or reversed, is ignored instead of
            // throwing.
            if (curveSegment.StartIndex < 0 || curveSegment.EndIndex >= count || curveSegment.StartIndex >= curveSegment.EndIndex)
                return direction;

            CurvePoint firstCurvePoint = curvePoints[curveSegment.StartIndex];
            double refX = firstCurvePoint.X;
            double refY = firstCurvePoint.Y;
            double refZ = firstCurvePoint.Z;
            // Each flag stays true while every point of the segment matches the first point on
            // that axis within Tolerance.Snap. A flag that stays true means the segment is flat on
            // that axis.
            bool xAxed = true;
            bool yAxed = true;
            bool zAxed = true;

            // Start from StartIndex + 1 to skip the already considered first point.
            for (int i = curveSegment.StartIndex + 1; i <= curveSegment.EndIndex; i++)
            {
                CurvePoint curvePoint = curvePoints[i];

                if (xAxed && Math.Abs(curvePoint.X - refX) >= Tolerance.Snap)
                    xAxed = false;

                if (yAxed && Math.Abs(curvePoint.Y - refY) >= Tolerance.Snap)
                    yAxed = false;

                if (zAxed && Math.Abs(curvePoint.Z - refZ) >= Tolerance.Snap)
                    zAxed = false;

                // Stops early once every axis varies, since no flag can become true again.
                if (!xAxed && !yAxed && !zAxed) break;
            }

            // A flat axis gets a zero component, so the direction cannot leave the segment's plane
            // through point noise.
            if (xAxed || yAxed || zAxed)
            {
                // Create the Vector3DS from existing vector.
                // Set any existing xAxed, yAxed or zAxed to zero in the new vector.
                // Return the generated vector.
                return new Vector3DS(
                    xAxed ? 0 : direction.X,
                    yAxed ? 0 : direction.Y,
                    zAxed ? 0 : direction.Z);
            }

            return direction;
        }


        /// <summary>
        /// Projects the input <see cref="Vector3DS"/> to curvePlan.
        /// </summary>
        /// <remarks>
        /// The projection is done by setting zero to the axes values not included in the final plane.
        /// </remarks>
        private static Vector3DS ProjectVectorToCurvePlane(Vector3DS vector, EnumProjection curvePlane)
        {
            switch (curvePlane)
            {
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    return new Vector3DS(vector.X, 0, vector.Z);
                case EnumProjection.XY:
                case EnumProjection.YX:
                    return new Vector3DS(vector.X, vector.Y, 0);
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    return new Vector3DS(0, vector.Y, vector.Z);
                default:
                    return vector;
            }
        }

        
    }
}
