using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using log4net;
using GALDALOR.Commons.SurfaceGeometryJson;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// A planar curve
    /// </summary>
    public partial class Curve : GALDALOR.Commons.Plugin.Interfaces.IEditable2D, IIntersection2D, GALDALOR.Commons.Plugin.Interfaces.ICurve
    {       
        /// <summary>
        /// Method that will remove round points from a line and set the radius field of the point to atleast 0.2
        /// </summary>
        public void RevertRound()
        {
            // tmpProj is a snapshot of the points before any removal; indices are looked up in it
            // so that each segment's StartPoint and EndPoint resolve against the original order
            // even after earlier rounds have already been taken out of CurvePoints.
            List<CurvePoint> tmpProj = CurvePoints.ToList();
            foreach (var segment in Segments)
            {
                if (segment.IsSegmentBasedOnRoundKnuckle())
                {
                    // The start point of a round segment is replaced by the reverted point and the
                    // end point is removed, so each round reduces the point count by one.
                    CurvePoints[tmpProj.IndexOf(segment.StartPoint)] = SurfaceGeometry.Round.RevertRound(segment, false); //get rid of round
                    CurvePoints.RemoveAt(tmpProj.IndexOf(segment.EndPoint)); //remove second point defining round
                    // Removing the start point from the snapshot keeps later IndexOf lookups in
                    // step with CurvePoints, which has just lost one entry before the next round.
                    tmpProj.Remove(segment.StartPoint);
                }
            }
            // The segments were built from the old point list and no longer match it, so they are
            // cleared and have to be rebuilt before the next use.
            Segments.Clear();
        }

        /// <summary>
        /// Method that will remove round points from a line and set the radius field of the point to atleast 0.2
        /// </summary>
        public void RevertRoundOnLocationSegments()
        {
            // Same scheme as RevertRound, applied to the location points; the snapshot keeps index
            // lookups aligned with ProjectionPoints while entries are removed.
            List<CurvePoint> tmpProj = ProjectionPoints.ToList();

            foreach (var segment in ProjectionSegments)
            {
                if (segment.IsSegmentBasedOnRoundKnuckle())
                {
                    // The second argument is true here, so the round is reverted on the location
                    // plane instead of the curve plane.
                    ProjectionPoints[tmpProj.IndexOf(segment.StartPoint)] = SurfaceGeometry.Round.RevertRound(segment, true); //get rid of round
                    ProjectionPoints.RemoveAt(tmpProj.IndexOf(segment.EndPoint)); //remove second point defining round
                    tmpProj.Remove(segment.StartPoint);
                }
            }
            // The location segments are stale after points were removed and have to be rebuilt.
            ProjectionSegments.Clear();
        }

        /// <summary>
        /// Get a direction vector based on the sidecode and the side normal in point.
        /// Will handle 3 cases: EnumSideCode.KnuckleLine, EnumSideCode.Plane and EnumSideCode.MainFrame
        /// </summary>
        /// <param name="curvePoint"></param>
        /// <param name="directionIn">Set if the direction should point in or out</param>
        private void VectorFromSideCode(CurvePoint curvePoint,
            bool directionIn)
        {
            // Side codes not listed here leave the tangents unchanged.
            switch (curvePoint.SideCode)
            {
                default:
                    return;
                case EnumSideCode.Plane:
                    VectorFromSideCodePlane(curvePoint); //set new tangent vector
                    return;
                case EnumSideCode.MainFrame:
                    VectorFromSideCodeNormal(curvePoint, directionIn); //set new tangent vector
                    return;
                case EnumSideCode.KnuckleLine:
                    // A knuckle line does not set a tangent; it frees both angle codes, so the
                    // spline is not held to a side direction at this point.
                    curvePoint.AngleInCode = EnumAngleCode.Free;
                    curvePoint.AngleOutCode = EnumAngleCode.Free;
                    return;
            }
        }

        /// <summary>
        /// Sets the tangent to the part of the current direction that lies in the side plane. The
        /// triple product (n x d) x n removes the part along the normal; for example n = (0,0,1)
        /// and d = (1,0,1) give (1,0,0).
        /// </summary>
        private void VectorFromSideCodePlane(CurvePoint point)
        {
            var oldIn = (Vector3D) point.DirectionIn;
            // The in direction may be unset, for example at a start point, so the out direction is
            // used instead.
            if (oldIn.Length < Tolerance.Default)
            {
                oldIn = (Vector3D) point.DirectionOut;
            }

            var projDiff = (Vector3DS) Vector3D.CrossProduct(Vector3D.CrossProduct((Vector3D) point.SideNormal, oldIn),
                (Vector3D) point.SideNormal);
            // A zero result means the old direction was parallel to the side normal, and there is
            // no in-plane direction to use.
            if (projDiff.LengthSquared > Tolerance.Default * Tolerance.Default)
            {
                projDiff.Normalize();
                // Fixed angles belong to the user and are never overwritten.
                if (point.AngleInCode != EnumAngleCode.Fixed)
                {
                    point.DirectionIn = projDiff;
                }

                if (point.AngleOutCode != EnumAngleCode.Fixed)
                {
                    point.DirectionOut = projDiff;
                }
            }
            else
            {
                // The side code cannot give a direction, so it is reset and the point is no longer
                // treated as side-constrained.
                point.SideCode = EnumSideCode.Undefined; //Nonsense side code
            }
        }

        /// <summary>
        /// Sets the tangent along the side normal, flipped so that it keeps the general sense of
        /// the existing tangent chosen by directionIn.
        /// </summary>
        private void VectorFromSideCodeNormal(CurvePoint point, bool directionIn)
        {
            var side = (Vector3D) point.SideNormal;
            var angle = directionIn
                ? Vector3D.AngleBetween((Vector3D) point.DirectionIn, (Vector3D) point.SideNormal) //the angle between in tangent and sideNormal
                : Vector3D.AngleBetween((Vector3D) point.DirectionOut, (Vector3D) point.SideNormal); //the angle between out tangent and sideNormal
            // AngleBetween returns degrees here. Above 90 the normal points against the tangent,
            // so it is negated to avoid reversing the curve direction.
            if (angle > 90)
            {
                side *= -1 ;
            }

            if (point.AngleInCode != EnumAngleCode.Fixed)
            {
                point.DirectionIn = (Vector3DS) side;
            }

            if (point.AngleOutCode != EnumAngleCode.Fixed)
            {
                point.DirectionOut = (Vector3DS) side;
            }
        }

        /// <summary>
        /// Get a direction vector from an angle in the curve plane.
        /// The vector is flipped if it points away from the given straight direction.
        /// </summary>
        protected Vector3D VectorFromAngle(CurvePoint p, EnumProjection curvePlane, double angle, bool bProject, Vector3D dirVectStraight)
        {
            // The angle is given in degrees; cos and sin give the first and second axis of the
            // plane. For example 90 in XZ gives (0,0,1).
            var rotationInRadians = angle*Math.PI/180;
            var cos = Math.Cos(rotationInRadians);
            var sin = Math.Sin(rotationInRadians);
            // For any other plane value the direction stays zero; the flip test below then runs
            // against a zero vector.
            var direction = default(Vector3DS);

            switch (curvePlane)
            {
                case EnumProjection.XY:
                case EnumProjection.YX:
                    direction.Z = 0;
                    direction.X = cos;
                    direction.Y = sin;
                    break;
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    direction.Y = 0;
                    direction.X = cos;
                    direction.Z = sin;
                    break;
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    direction.X = 0;
                    direction.Y = cos;
                    direction.Z = sin;
                    break;
            }

            // The angle only fixes a line, so the vector is turned to agree with the straight
            // direction. The extra tolerance keeps a vector at exactly 90 degrees from flipping.
            if (Vector3D.AngleBetween(dirVectStraight, (Vector3D) direction) > 90 + Tolerance.ToleranceGrad)
            {
                direction *= -1;
            }
            return (Vector3D) direction;
        }

        /// <summary>
        /// Gets the projected vector from a CurvePoint p and a direction vector "retVec" by projecting it onto the
        /// projection plane, if possible
        /// </summary>
        /// <param name="retVec">Reference to the direction vector that will be turned into the projected vector</param>
        /// <param name="vectorStartPoint">The origin of the vector</param>
        /// <returns></returns>
        internal Vector3D GetProjectedVector(Vector3D retVec,
            Point3D vectorStartPoint,
            bool normalize = true)
        {
            // For a 3-point location plane the vector is projected directly onto that plane, and
            // the segment lookup below is skipped.
            if (ProjectionPlane == EnumProjection.Plane)
            {
                if (ProjectionPlane3Point != null)
                {
                    // Use new generic Plane.GetProjectedVector method to use the 3-point projection plane
                    retVec = ProjectionPlane3Point.Plane.GetProjectedVector( retVec );
                    return retVec;
                }
            }

            var curvePoint = new CurvePoint( vectorStartPoint );

            // Project the relevant curve point onto the projection plane and find the corresponding projection segment
            double u;

            // The tangent of the location curve at this point is needed; u is the spline parameter
            // of the found segment.
            var cs = GetProjectionSegmentAtPoint( curvePoint, out u );

            // With no location segment at the point the vector is returned unprojected.
            if (cs == null)
            {
                return retVec;
            }

            // Get the direction vector at the projected point
            Vector3D tangentOriginal;
            // The non-normalized tangent keeps the spline's parameter speed, which callers use
            // when they need derivative magnitude.
            if (normalize)
            {
                tangentOriginal = cs.Spline3D.GetDirectionVector(u);
            }
            else
            {
                tangentOriginal = cs.Spline3D.GetDirectionVectorNotNormalized(u);
            }

            // Get the normal vector of the projection plane
            var normal = SProjectionHelper.GetNormal(ProjectionPlane);

            // The normal vector we need should be should be perpendicular both to the normal of
            // the projection plane and the tangent origen, ergo:
            var pNormal = Vector3D.CrossProduct(tangentOriginal, normal);

            // Create the projection plane from the normal vector and the relevant point
            var projectionPlane = new ProjectionPlane();
            // The plane is spanned by the location tangent and the normal of the location plane
            // and passes through the start point; projecting onto it keeps the vector consistent
            // with the location curve.
            projectionPlane.CreatePointNormalPlane(vectorStartPoint, pNormal);

            // The vector's end point is moved onto the plane along the out-of-curve-plane axis;
            // only that one coordinate changes.
            var pRet = (Point3DS)(vectorStartPoint + retVec);
            // Project retVec to the projection plane
            if ((CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX))
            {
                // When the plane's normal has almost no component on the solved axis, the plane is
                // nearly parallel to that axis, the solve would divide by a near-zero value, and
                // the coordinate is left as is.
                if (Math.Abs(pNormal.Z) > Tolerance.Snap1D)
                {
                    pRet.Z = projectionPlane.ProjectZ(pRet.X, pRet.Y);
                }
            }
            if ((CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX))
            {
                if (Math.Abs(pNormal.Y) > Tolerance.Snap1D)
                {
                    pRet.Y = projectionPlane.ProjectY(pRet.X, pRet.Z);
                }
            }
            if ((CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY))
            {
                if (Math.Abs(pNormal.X) > Tolerance.Snap1D)
                {
                    pRet.X = projectionPlane.ProjectX(pRet.Y, pRet.Z);
                }
            }
            //Calculate and return vector from projection
            retVec = (Vector3D)(pRet - vectorStartPoint);
            return retVec;
        }

        /// <summary>
        /// Get a direction vector from an angle in degrees in the given curve plane.
        /// </summary>
        protected Vector3D VectorFromAngle(double angle, EnumProjection curvePlane)
        {
            // In this overload the plane is named by the missing axis: XT uses Y and Z, YT uses X
            // and Z, ZT uses X and Y. Other planes give a zero vector.
            var rotationInRadians = angle*Math.PI/180;
            double x = 0;
            double y = 0;
            double z = 0;

            switch (curvePlane)
            {
                case EnumProjection.XT:
                    x = 0;
                    y = Math.Cos(rotationInRadians);
                    z = Math.Sin(rotationInRadians);
                    break;
                case EnumProjection.YT:
                    x = Math.Cos(rotationInRadians);
                    y = 0;
                    z = Math.Sin(rotationInRadians);
                    break;
                case EnumProjection.ZT:
                    x = Math.Cos(rotationInRadians);
                    y = Math.Sin(rotationInRadians);
                    z = 0;
                    break;
            }
            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// Method to find all curve segments
        /// </summary>
        private void FindCurveSegments(ref List<CurveSegment> curveSegments, ref List<CurvePoint> curvePoints)
        {
            // Needs at least one point; an empty list throws here. A single point gives one
            // segment from index 0 to 0.
            var startPoint = curvePoints[ 0 ];
            int startIndex = 0;

            var pointCount = curvePoints.Count;
            // The first and last points are left out here because they are always segment ends.
            for (var i = 1; i < pointCount - 1; i++)
            {
                var point = curvePoints[ i ];

                if ( point.IsFixedOrFree() || point.SideCode != EnumSideCode.Undefined || point.FunctionTypeIn != point.FunctionTypeOut )
                {
                    // Add a segment including the last break point
                    AddCurveSegment( ref curveSegments, startPoint, point, startIndex, i );

                    // A break point ends one segment and starts the next, so neighbouring segments
                    // share it.
                    startPoint = point;
                    startIndex = i;
                }
            }

            // Always extend until the last point
            var lastPoint = curvePoints[ pointCount - 1 ];
            AddCurveSegment( ref curveSegments, startPoint, lastPoint, startIndex, pointCount - 1 );
        }

        private void AddCurveSegment( ref List<CurveSegment> curveSegments, CurvePoint startPoint, CurvePoint endPoint, int indexStart, int indexEnd )
        {
            var curveSegment = new CurveSegment()
            {
                Curve = this,
                StartPoint = startPoint,
                EndPoint = endPoint,
                StartIndex = indexStart,
                EndIndex = indexEnd,
                SplineType = SplineType
            };

            curveSegments.Add( curveSegment );
        }

        /// <summary>
        /// Determines which curve segments to use and which projection instruction to use for intersecting with a given plane.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="projectTo"></param>
        /// <param name="intersectionSegments"></param>
        private void GetIntersectionSegments(EnumIntersectPlane intersectAxis, out EnumProjectToPlane projectTo, out List<CurveSegment> intersectionSegments)
        {
            intersectionSegments = new List<CurveSegment>();

            projectTo = GetProjectionInstruction(intersectAxis, this);
            switch (projectTo)
            {
                // An unknown instruction gives an empty list, so the intersection finds nothing.
                default:
                    // If segments are not found, there is something wrong
                    return;
                case EnumProjectToPlane.CurvePlane:
                    intersectionSegments = ProjectionSegments;
                    break;
                case EnumProjectToPlane.ProjectionPlane:
                    intersectionSegments = Segments;
                    break;
                case EnumProjectToPlane.None:
                    intersectionSegments = Segments;
                    break;
            }
        }
        /// <summary>
        /// Determines which curve segments to use for intersecting with a given plane.
        /// </summary>
        /// <param name="projectTo"></param>
        /// <param name="intersectionSegments"></param>
        private void GetIntersectionSegments(EnumProjectToPlane projectTo, out List<CurveSegment> intersectionSegments)
        {
            intersectionSegments = new List<CurveSegment>();

            switch (projectTo)
            {
                default:
                    // If segments are not found, there is something wrong
                    return;
                case EnumProjectToPlane.CurvePlane:
                    intersectionSegments = ProjectionSegments;
                    break;
                case EnumProjectToPlane.ProjectionPlane:
                    intersectionSegments = Segments;
                    break;
                case EnumProjectToPlane.None:
                    intersectionSegments = Segments;
                    break;
            }
        }

        /// <summary>
        /// Tries to find only one solution; no choice is given as to which solution should be used if more than one solution exist.
        /// Returns null if no solutions are found.
        /// </summary>
        /// <param name="curveSegments"></param>
        /// <param name="intersectPlane"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private PointObject Intersect(List<CurveSegment> curveSegments, EnumIntersectPlane intersectPlane, double value)
        {
            var p = new PointObject();
            foreach( var cs in curveSegments )
            {
                double t;
                // The first segment that hits the plane wins; later segments are not searched, so
                // the result depends on segment order.
                if( cs.Spline3D.IntersectPlane( intersectPlane, value, out t ) )
                {
                    p.X = cs.Spline3D.GetX( t );
                    p.Y = cs.Spline3D.GetY( t );
                    p.Z = cs.Spline3D.GetZ( t );
                    return p;
                }
            }
            return null; 
        }

        /// <summary>
        /// Finds the intersection on the projection plane.
        /// Tries to find only one solution; no choice is given as to which solution should be used if more than one solution exist.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public CurvePoint IntersectAxis(EnumIntersectPlane intersectAxis, double value)
        {
            EnumProjectToPlane projectTo;
            List<CurveSegment> intersectionSegments;
            GetIntersectionSegments(intersectAxis, out projectTo, out intersectionSegments);
            // No cutting curve is given and the flag is false, so the first or only hit over the
            // whole curve is returned, or null.
            return Intersect(intersectionSegments, intersectAxis, EnumIntersectAsign.Eqal, value, null, false, projectTo);
        }

        /// <summary>
        /// Finds the intersection on the projection plane.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public CurvePoint IntersectAxis(EnumIntersectPlane intersectAxis, double value, Point3D pStart, Point3D pEnd)
        {
            // The search is limited to the part between pStart and pEnd; both must lie on the
            // curve within Tolerance.Snap or the result is null.
            return Intersect(Segments, intersectAxis, EnumIntersectAsign.Eqal, value, pStart, pEnd, null, false, EnumProjectToPlane.ProjectionPlane);
        }

        /// <summary>
        /// Finds the intersection on a specified plane.
        /// Tries to find only one solution; no choice is given as to which solution should be used if more than one solution exist.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public CurvePoint IntersectAxis(EnumIntersectPlane intersectAxis, double value, EnumProjectToPlane projectTo)
        {
            List<CurveSegment> intersectionSegments;
            GetIntersectionSegments(projectTo, out intersectionSegments);
            return Intersect(intersectionSegments, intersectAxis, EnumIntersectAsign.Eqal, value, null, false, projectTo);
        }

        private CurvePoint IntersectAxis(EnumIntersectPlane intersectAxis, EnumIntersectAsign asign, double value, Curve curve, bool bIsCurvePoint, EnumProjectToPlane projectTo)
        {
            List<CurveSegment> intersectionSegments;
            GetIntersectionSegments(projectTo, out intersectionSegments);
            return Intersect(intersectionSegments, intersectAxis, asign, value, curve, bIsCurvePoint, projectTo);
        }

        /// <summary>
        /// Finds the intersection on a specified plane.
        /// Finds all possible solutions.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public List<CurvePoint> IntersectAxisAllSolutions(EnumIntersectPlane intersectAxis, double value, EnumProjectToPlane projectTo )
        {
            List<CurveSegment> intersectionSegments;
            GetIntersectionSegments(projectTo, out intersectionSegments);
            return IntersectFindSolutionCandidates(intersectionSegments, intersectAxis, value, projectTo);
        }

        /// <summary>
        /// Finds the intersection on the projection plane.
        /// Finds all possible solutions.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public List<CurvePoint> IntersectAxisAllSolutions(EnumIntersectPlane intersectAxis, double value)
        {
            EnumProjectToPlane projectTo;
            List<CurveSegment> intersectionSegments;
            GetIntersectionSegments(intersectAxis, out projectTo, out intersectionSegments);
            return IntersectFindSolutionCandidates(intersectionSegments, intersectAxis, value, projectTo);
        }

        /// <summary>
        /// Finds the intersection(s) on a specified plane and returns the one closest to a given point.
        /// Finds all intersections and picks the one nearest to the point it is supposed to be nearest.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="value"></param>
        /// <param name="intersectToAxis"></param>
        /// <param name="nearestAxis"></param>
        /// <param name="nearestValue"></param>
        /// <returns>Nearest intersection to nearest coordinate value</returns>
        private CurvePoint IntersectAxis(EnumIntersectPlane intersectAxis, double value, EnumProjectToPlane projectTo, EnumIntersectPlane nearestAxis, double nearestValue)
        {
            
            // Picks, from all hits, the one whose coordinate on nearestAxis is closest to
            // nearestValue.
            return IntersectAxisAllSolutions(intersectAxis, value, projectTo).GetPointNearestCoordinatePlane(nearestAxis, nearestValue);
        }

        /// <summary>
        /// Determines which curve to project from and which to project to to find intersection points for a given intersection axis, in case one is available.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static EnumProjectToPlane GetProjectionInstruction(EnumIntersectPlane intersectAxis, Curve curve)
        {
            // Projections already defined
            if (intersectAxis == EnumIntersectPlane.X)
            {
                if (curve.CurvePlane == EnumProjection.XY ||
                    curve.CurvePlane == EnumProjection.YX ||
                    curve.CurvePlane == EnumProjection.XZ ||
                    curve.CurvePlane == EnumProjection.ZX)
                {
                    return EnumProjectToPlane.ProjectionPlane;
                }
            }
            if (intersectAxis == EnumIntersectPlane.X)
            {
                if (curve.ProjectionPlane == EnumProjection.XY ||
                    curve.ProjectionPlane == EnumProjection.YX ||
                    curve.ProjectionPlane == EnumProjection.XZ ||
                    curve.ProjectionPlane == EnumProjection.ZX)
                {
                    return EnumProjectToPlane.CurvePlane;
                }
            }
            if (intersectAxis == EnumIntersectPlane.Y)
            {
                if (curve.CurvePlane == EnumProjection.XY ||
                    curve.CurvePlane == EnumProjection.YX ||
                    curve.CurvePlane == EnumProjection.YZ ||
                    curve.CurvePlane == EnumProjection.ZY)
                {
                    return EnumProjectToPlane.ProjectionPlane;
                }
            }
            if (intersectAxis == EnumIntersectPlane.Y)
            {
                if (curve.ProjectionPlane == EnumProjection.XY ||
                    curve.ProjectionPlane == EnumProjection.YX ||
                    curve.ProjectionPlane == EnumProjection.YZ ||
                    curve.ProjectionPlane == EnumProjection.ZY)
                {
                    return EnumProjectToPlane.CurvePlane;
                }
            }
            if (intersectAxis == EnumIntersectPlane.Z)
            {
                if (curve.CurvePlane == EnumProjection.XZ ||
                    curve.CurvePlane == EnumProjection.ZX ||
                    curve.CurvePlane == EnumProjection.YZ ||
                    curve.CurvePlane == EnumProjection.ZY)
                {
                    return EnumProjectToPlane.ProjectionPlane;
                }
            }
            if (intersectAxis == EnumIntersectPlane.Z)
            {
                if (curve.ProjectionPlane == EnumProjection.XZ ||
                    curve.ProjectionPlane == EnumProjection.ZX ||
                    curve.ProjectionPlane == EnumProjection.YZ ||
                    curve.ProjectionPlane == EnumProjection.ZY)
                {
                    return EnumProjectToPlane.CurvePlane;
                }
            }

            // Neither plane contains the axis; the curve segments are still used, with no
            // projection.
            return EnumProjectToPlane.None;
        }

        /// <summary>
        /// Finds the intersection of a given curve.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="asign"></param>
        /// <param name="value"></param>
        /// <param name="curve"></param>
        /// <param name="bIsCurvePoint"></param>
        /// <returns></returns>
        public CurvePoint Intersect(EnumIntersectPlane intersectAxis, EnumIntersectAsign asign, double value, Curve curve, bool bIsCurvePoint )
        {
            return IntersectAxis(intersectAxis, asign, value, curve, bIsCurvePoint, GetProjectionInstruction(intersectAxis, this));
        }

        /// <summary>
        /// Finds the intersection(s) on a specified plane.
        /// Finds all possible solutions.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public List<CurvePoint> IntersectFindAll(EnumIntersectPlane intersectAxis, double value)
        {
            return IntersectAxisAllSolutions(intersectAxis, value, GetProjectionInstruction(intersectAxis, this));
        }

        /// <summary>
        /// Finds the intersection(s) on a specified plane and returns the one closest to a given point.
        /// Returns null if no intersections are found.
        /// Finds all intersections and picks the one nearest to the point it is supposed to be nearest.
        /// </summary>
        /// <param name="intersectAxis"></param>
        /// <param name="value"></param>
        /// <param name="nearestAxis"></param>
        /// <param name="nearestValue"></param>
        /// <returns></returns>
        public CurvePoint Intersect(EnumIntersectPlane intersectAxis, double value, EnumIntersectPlane nearestAxis, double nearestValue)
        {
            return IntersectAxis(intersectAxis, value, GetProjectionInstruction(intersectAxis, this), nearestAxis, nearestValue);
        }

        /// <summary>
        /// Tries to find only one solution; no choice is given as to which solution should be used if more than one solution exist.
        /// Returns null if no solutions are found.
        /// </summary>
        /// <param name="curveSegments"></param>
        /// <param name="intersectPlane"></param>
        /// <param name="value"></param>
        private CurvePoint Intersect(List<CurveSegment> curveSegments, EnumIntersectPlane intersectPlane, EnumIntersectAsign asign, double valueParam, Point3D start, Point3D end, Curve curve, bool bIsCurvePoint, EnumProjectToPlane projectToPlane)
        {
            double tStart;
            int startSegmentIndex;
            // The parameters and segment indices of the limits come from snapping the start and
            // end points onto the curve.
            if (!ICurvePointOnCurve(new CurvePoint(start), out tStart, out _, out startSegmentIndex, Tolerance.Snap))
            {
                return null; // The start point should be on the curve 
            }

            double tEnd;
            int endSegmentIndex;
            if (!ICurvePointOnCurve(new CurvePoint(end), out tEnd, out _, out endSegmentIndex, Tolerance.Snap))
            {
                return null; // The end point should be on the curve 
            }

            return Intersect(curveSegments, intersectPlane, asign, valueParam, startSegmentIndex, endSegmentIndex, tStart, tEnd, curve, bIsCurvePoint, projectToPlane);
        }

        /// <summary>
        /// Finds the intersection(s) between the curve and an intersection plane.
        /// </summary>
        /// <param name="curveSegments"></param>
        /// <param name="intersectPlane"></param>
        /// <param name="asign"></param>
        /// <param name="valueParam"></param>
        /// <param name="curve"></param>
        /// <param name="bIsCurvePoint"></param>
        /// <param name="projectToPlane"></param>
        /// <returns>null if nothing found</returns>
        public CurvePoint Intersect(List<CurveSegment> curveSegments, EnumIntersectPlane intersectPlane, EnumIntersectAsign asign, double  valueParam, Curve curve, bool bIsCurvePoint, EnumProjectToPlane projectToPlane)
        {
            if (curveSegments == null || curveSegments.Count <= 0)
            {
                return null;
            }
            // The whole curve is searched: from parameter 0 on the first segment to the full
            // length of the last.
            return Intersect(curveSegments, intersectPlane, asign, valueParam, 0, curveSegments.Count - 1, 0, curveSegments.Last().TLength, curve, bIsCurvePoint, projectToPlane);
        }

        /// <summary>
        /// Finds the intersection(s) between the curve between two internal parameters and an intersection plane.
        /// </summary>
        /// <param name="curveSegments"></param>
        /// <param name="intersectPlane"></param>
        /// <param name="asign"></param>
        /// <param name="valueParam"></param>
        /// <param name="startSegmentIndex">Start of interval when finding multiple solutions</param>
        /// <param name="endSegmentIndex">End of interval when finding multiple solutions</param>
        /// <param name="tStart">Start of interval when finding single solution</param>
        /// <param name="tEnd">End of interval when finding single solution</param>
        /// <param name="curve"></param>
        /// <param name="bIsCurvePoint"></param>
        /// <param name="projectTo"></param>
        /// <returns></returns>
        private CurvePoint Intersect(List<CurveSegment> curveSegments, EnumIntersectPlane intersectPlane, EnumIntersectAsign asign, double valueParam, int startSegmentIndex, int endSegmentIndex, double tStart, double tEnd, Curve curve, bool bIsCurvePoint, EnumProjectToPlane projectTo)
        {
            var value = valueParam;
            // With a cutting curve the point is built from it, and its intersect value may be
            // clamped into that curve's range; that value then replaces the requested one in the
            // later comparisons.
            var intersectionPoint = CreateIntersectionPoint(curve, intersectPlane, asign, value, bIsCurvePoint);

            // Override cut cross section so that it lies within the boundaries of the curve
            if (curve != null)
            {
                value = intersectionPoint.IntersectValue;
            }

            // Holds the in-plane result of the last candidate only; it is used below to log why
            // nothing was found.
            var m_PointInLocationPlane = false;

            if (asign == EnumIntersectAsign.Eqal) // Get first or nearest intersection, depending on last variable
            {
                // The original valueParam is searched here, not the clamped value.
                var points = GetIntersectionPoints(curveSegments, intersectPlane, valueParam, tStart, tEnd, startSegmentIndex, endSegmentIndex, projectTo);

                var possiblePointsList = new List<Point3D>(); // Possible intersection points
                foreach( var intersection in points )
                {
                    // One point object is reused for every candidate; only the coordinates are
                    // collected, and the side data set here is shared.
                    intersectionPoint.Point3D = intersection.Item3;
                    intersectionPoint.SideCode = SideCode;
                    intersectionPoint.SideNormal = (Vector3DS) GetSideNormal();
                    intersectionPoint.SideTangentValue = SideTangentValue;
                    intersectionPoint.SideTangentAxis = SideTangentAxis;
                    intersectionPoint.TangentFunction = TangentFunction;

                    if (curve != null)
                    {
                        // Check that the intersection point lies within the projection plane of the "to
                        // be cut" cross section.
                        m_PointInLocationPlane = curve.IsPointInLocationPlane(intersectionPoint);
                        if (m_PointInLocationPlane)
                        {
                            possiblePointsList.Add(intersectionPoint.Point3D);
                        }
                    }
                    else
                    {
                        // Accept the intersection point
                        possiblePointsList.Add(intersectionPoint.Point3D);
                    }
                }

                // check how many possible points are found return the correct one
                if (possiblePointsList.Count == 1)
                {
                    intersectionPoint.Point3D = possiblePointsList[0];
                    return intersectionPoint;
                }

                // Several hits give one result that carries every candidate as a possible point;
                // the main coordinates are those of the last candidate.
                if (possiblePointsList.Count > 0)
                {
                    // Multiple possible points found. Add them to IntersectionPoint.
                    foreach (var item in possiblePointsList)
                    {
                        intersectionPoint.AddPossiblePoint((Point3DS) item);
                    }
                    return intersectionPoint;
                }

                // Reached when no candidate was accepted. With no cutting curve and no hits at all
                // the flag is still false, so that case is logged too.
                if (!m_PointInLocationPlane)
                {
                    LogIntersectionPointNotInLocationPlaneError(intersectionPoint, curve, Name + "/" + intersectPlane + IntersectAsignToString(asign) + valueParam.ToString("0.###"), MethodInfo.GetCurrentMethod());
                    return null;
                }
            }
            else if (curve != null)
            {
                // A cutting curve with no location points and no 3-point plane cannot be
                // intersected.
                if (curve.ProjectionPoints.Count <= 0 && curve.ProjectionPlane != EnumProjection.Plane )// Intersection is not possible
                {
                    LogProjectionPlaneInvalidError(curve, Name + "/" + intersectPlane + IntersectAsignToString(asign) + valueParam.ToString("0.###"), MethodInfo.GetCurrentMethod());
                    return null;
                }

                // Find all intersections
                var possiblePoints = IntersectProjectionFindSolutionCandidates(curve);
                if (possiblePoints.Count > 0)
                {
                    // Less than and greater than choose the hit furthest in the requested
                    // direction, after removing false hits on straight segments; other signs use
                    // the plain best choice.
                    if (asign == EnumIntersectAsign.LessThan || asign == EnumIntersectAsign.GreaterThan)
                    {
                        return FindBestIntersectionAwayFrom(intersectPlane, asign, value, possiblePoints);
                    }
                    return FindBestIntersection(intersectPlane, asign, value, possiblePoints);
                }
            }

            return null;
        }

        /// <summary>
        /// Checks whether a curve point is in the location plane of this curve up to some tolerance.
        /// </summary>
        /// <param name="curvePoint"></param>
        /// <param name="tolerance"></param>
        /// <returns>true if the CurvePoint is in the projection plane, within  tolerance</returns>
        private bool IsPointInLocationPlane(CurvePoint curvePoint, double tolerance = 0.001)
        {
            // A copy keeps the old position, because ProjectPoint changes curvePoint in place; the
            // distance moved decides whether the point was already in the plane.
            var point = new CurvePoint(curvePoint);
            if(!ProjectPoint(ref curvePoint, false)) 
            {
                return false;
            }
            // For example with the default tolerance 0.001, a point that moves 0.0005 counts as in
            // the plane.
            return (point.Point3D - curvePoint.Point3D).LengthSquared < tolerance * tolerance;
        }

        /// <summary>
        /// Checks whether a point is in the location plane of this curve up to some tolerance.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns>true if the CurvePoint is in the projection plane, within  tolerance</returns>
        public bool IsPointInLocationPlane(Point3D point, double tolerance = 0.001)
        {
            return (this.ProjectPoint(point, EnumProjectToPlane.ProjectionPlane) - point).LengthSquared < tolerance * tolerance;
        }

        /// <summary>
        /// Straight segments can report several hits along the same line. A line can cross a plane
        /// only once, so hits strictly inside such a segment are removed and only those at its ends
        /// are kept.
        /// </summary>
        private CurvePoint FindBestIntersectionAwayFrom(EnumIntersectPlane intersectPlane, EnumIntersectAsign asign, double value, List<CurvePoint> pointList)
        {
            var realPointList = new List<CurvePoint>();
            realPointList.AddRange(pointList);

            // Remove false intersection points of straight segments

            foreach (var segment in Segments)
            {
                if (segment.IsSegmentStraight(false)) // Segments has been computed with rough tolerances
                {
                    var possibleSegmentIntersections = new List<int>(); // Can have length 1 even if segment == false
                    // The list is scanned from the end, so the collected indices are in descending
                    // order and removing them in that order does not shift indices that are still
                    // to be removed.
                    for (var i = realPointList.Count - 1; i >= 0; i--)
                    {
                        if (Poly3D.IsPointOnLineSegment(realPointList[i].Point3D, segment.StartPoint.Point3D, segment.EndPoint.Point3D, Tolerance.Snap)) // Segment == line, rough tolerances
                        {
                            //A line segment can not have a second intersection
                            possibleSegmentIntersections.Add(i);
                        }
                    }
                    // A single hit on a line is taken as real; only repeated hits are thinned out.
                    if (possibleSegmentIntersections.Count > 1) // Will need more than 1 intersection to go in the wrong directio
                    {
                        foreach (var intersectionIndex in possibleSegmentIntersections)
                        {
                            var point = realPointList[intersectionIndex];
                            if (point.DistanceToSquared(segment.StartPoint.Point3D) > Tolerance.SnapSquared &&
                                point.DistanceToSquared(segment.EndPoint.Point3D) > Tolerance.SnapSquared )
                            {
                                realPointList.RemoveAt(intersectionIndex);
                            }
                        }
                    }
                }
            }

            if (realPointList.Count == 0)
            {
                return null; // Intersection is not possible
            }

            // The first candidate gets the curve's side data. Later winners only replace its
            // coordinates, so that data stays.
            var bestIntersectPoint = realPointList[0]; // First possible point to use
            var lastCoordValue = GetCoord(intersectPlane, bestIntersectPoint.X, bestIntersectPoint.Y, bestIntersectPoint.Z);
            bestIntersectPoint.SideCode = SideCode; // Use curve's data for intersection point
            bestIntersectPoint.SideNormal = (Vector3DS) GetSideNormal();
            bestIntersectPoint.SideTangentValue = SideTangentValue;
            bestIntersectPoint.SideTangentAxis = SideTangentAxis;
            bestIntersectPoint.TangentFunction = TangentFunction;

            // Each candidate that passes the comparison against the requested value and the best
            // coordinate so far replaces the current best.
            for (var i = 1; i < realPointList.Count; i++) // Run the other points, if found
            {
                var point = realPointList[i];
                var coordValue = GetCoord(intersectPlane, point.X, point.Y, point.Z);
                if (TestIntersectExpression(asign, value, coordValue, lastCoordValue))
                {
                    bestIntersectPoint.X = point.X;
                    bestIntersectPoint.Y = point.Y;
                    bestIntersectPoint.Z = point.Z;
                    lastCoordValue = coordValue;
                }
            }

            return bestIntersectPoint;
        }

        private CurvePoint FindBestIntersection(EnumIntersectPlane intersectPlane, EnumIntersectAsign asign, double value, List<CurvePoint> pointList)
        {
            // Callers must pass a non-empty list; an empty list throws here.
            var bestIntersectPoint = pointList[0];
            var lastCoordValue = GetCoord(intersectPlane, bestIntersectPoint.X, bestIntersectPoint.Y, bestIntersectPoint.Z);
            bestIntersectPoint.SideCode = SideCode;
            bestIntersectPoint.SideNormal = (Vector3DS) GetSideNormal();
            bestIntersectPoint.SideTangentValue = SideTangentValue;
            bestIntersectPoint.SideTangentAxis = SideTangentAxis;
            bestIntersectPoint.TangentFunction = TangentFunction;

            for (var i = 1; i < pointList.Count; i++)
            {
                var point = pointList[i];
                var coordValue = GetCoord(intersectPlane, point.X, point.Y, point.Z);
                if (TestIntersectExpression(asign, value, coordValue, lastCoordValue))
                {
                    bestIntersectPoint.X = point.X;
                    bestIntersectPoint.Y = point.Y;
                    bestIntersectPoint.Z = point.Z;
                    lastCoordValue = coordValue;
                }
            }

            return bestIntersectPoint;
        }

        /// <summary>
        /// Short sign text used in log messages, for example "X&lt;5". Unknown signs give an empty
        /// string.
        /// </summary>
        private static string IntersectAsignToString(EnumIntersectAsign asign)
        {
            var retVal = "";
            switch (asign)
            {
                case EnumIntersectAsign.Eqal:
                    retVal = "=";
                    break;
                case EnumIntersectAsign.GreaterThan:
                    retVal = ">";
                    break;
                case EnumIntersectAsign.LessThan:
                    retVal = "<";
                    break;
                case EnumIntersectAsign.Nearest:
                    retVal = "=#";
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Intersects segments with a given plane.
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="checkEndPointsExplicitly"></param>
        /// <param name="toleranceSurfaceBoundaryOverride"></param>
        /// <returns></returns>
        public List<CurvePoint> Intersect(PlaneObject plane, bool checkEndPointsExplicitly = false, double? toleranceSurfaceBoundaryOverride = null)
        {
            // Only the curve segments are used; the location segments take no part.
            return IntersectFindSolutionCandidates(Segments, plane, checkEndPointsExplicitly, toleranceSurfaceBoundaryOverride);
        }

        /// <summary>
        /// Intersects the segments of this curve with a given plane.
        /// </summary>
        /// <param name="intersectPlane"></param>
        /// <param name="valueParam"></param>
        /// <returns></returns>
        public List<CurvePoint> Intersect(EnumIntersectPlane intersectPlane, double valueParam)
        {
            return IntersectFindSolutionCandidates(Segments, intersectPlane, valueParam, EnumProjectToPlane.ProjectionPlane);
        }

        public List<CurvePoint> IntersectFindSolutionCandidates(List<CurveSegment> curveSegments, EnumIntersectPlane intersectPlane, double valueParam, EnumProjectToPlane projectToPlane)
        {
            if (curveSegments == null || curveSegments.Count <= 0)
            {
                return new List<CurvePoint>();
            }

            var intersectCurvePoints = new List<CurvePoint>();

            // The whole curve is searched; only the 3D points are kept, and the segment index and
            // parameter are dropped.
            var p3DList = GetIntersectionPoints(curveSegments, intersectPlane, valueParam, 0, curveSegments[curveSegments.Count - 1].TLength, projectToPlane).Select(p => p.Item3);
            foreach (var p in p3DList)
            {
                // Each hit gets its own new point object, so later changes to one result do not
                // affect the others.
                var curvePoint = CreateIntersectionPoint(null, intersectPlane, EnumIntersectAsign.Eqal, valueParam, true);
                curvePoint.Point3D = p;
                intersectCurvePoints.Add(curvePoint);
            }

            return intersectCurvePoints;
        }

        /// <summary>
        /// Finds all intersection points of the segments with a given plane between tStart and tEnd.
        /// Returns an empty list if there are no segments.
        /// </summary>
        /// <param name="curveSegments"></param>
        /// <param name="intersectPlane"></param>
        /// <param name="value"></param>
        private List<Tuple<int,double, Point3D>> GetIntersectionPoints(List<CurveSegment> curveSegments, EnumIntersectPlane intersectPlane, double value, double tStart, double tEnd, EnumProjectToPlane projectTo)
        {
            if (curveSegments == null || curveSegments.Count <= 0 )
            {
                return new List<Tuple<int, double, Point3D>>();
            }

            // Without limits given, all segments from the first to the last are searched between
            // tStart and tEnd.
            return GetIntersectionPoints(curveSegments, intersectPlane, value, tStart, tEnd, 0, curveSegments.Count - 1, projectTo);
        }
    }
}
