/*
 * Models a parametric surface patch that belongs to a Face. Derived types build the mesh and map
 * (u, v) to a 3D point. On top of that mapping, this base derives normals by finite differences,
 * finds directions pointing into the face from an edge, offsets edge point runs into splines, and
 * inverts the mapping with 2D root finders over coordinate-plane projections. The UV bounds limit
 * every root search. Create must run before the mesh is used; a failed creation leaves Mesh null,
 * so IsValid and GetArea then report an invalid patch with zero area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Derived patches supply evaluation, meshing, edge normals and copying. The shared UV bounds,
    /// Face and Mesh tie the helpers below together.
    /// </summary>
    [Serializable]
    public abstract class SurfacePatch
    {
        /// <summary>
        /// Used for the fallback normal, outside orientation, boundary polygon, plane intersection
        /// curves and log messages, so it must be set before those paths run.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Face Face;

        [System.Xml.Serialization.XmlIgnore]
        public MeshBase Mesh 
        { 
            get => _mesh;
            set => _mesh = value;
        }

        /// <summary>
        /// Defaults to the unit square. Derived types can narrow the range through the protected
        /// setters, and every root search below is confined to [UMin, UMax] × [VMin, VMax].
        /// </summary>
        public double UMin { get; protected set; } = 0;
        public double UMax { get; protected set; } = 1;
        public double VMin { get; protected set; } = 0;
        public double VMax { get; protected set; } = 1;
        /// <summary>
        /// Centre of the range, e.g. UMin 0.2 and UMax 0.6 give 0.4.
        /// </summary>
        public double UMid => (UMin + UMax) / 2.0;
        public double VMid => (VMin + VMax) / 2.0;
        protected virtual bool ForceUseFToleranceInIntersections => false;

        [System.Xml.Serialization.XmlIgnore]
        public int CountU;
        [System.Xml.Serialization.XmlIgnore]
        public int CountV;

        private MeshBase _mesh;

        [System.Xml.Serialization.XmlIgnore]
        public List<CurveReference> InternalBoundaries 
        { 
            get => _internalBoundaries;
            set => _internalBoundaries = value;
        }

        [System.Xml.Serialization.XmlIgnore]
        public Projection2D Projection2D
        {
            get => _projection2D;
            protected set => _projection2D = value;
        }
        /// <summary>
        /// Starts as an empty list, so it is null only if a caller assigns null.
        /// </summary>
        private List<CurveReference> _internalBoundaries = new List<CurveReference>();
        private Projection2D _projection2D;

        protected SurfacePatch()
        {
            // No Actions
        }

        /// <summary>
        /// Only the mesh is checked, so a patch whose Create threw (Mesh reset to null) reports
        /// invalid.
        /// </summary>
        public virtual bool IsValid()
        {
            return Mesh != null;
        }
        
        /// <summary>
        /// Any exception from Create_Core is caught and logged, never rethrown. Callers must check
        /// IsValid afterwards to learn whether creation worked.
        /// </summary>
        public void Create()
        {
            try
            {
                Create_Core();
            }
            catch (Exception e)
            {
                OnExceptionInCreate(e);
            }
        }        
        
        private void OnExceptionInCreate(Exception e)
        {
            LogService.Warning(Constants.LogServiceModellingCategory, "Failed to make internal geometry on " + Face.Name, e);
            // Clearing the mesh is the failure signal: IsValid then returns false and GetArea
            // returns 0.
            Mesh = null;
        }

        /// <summary>
        /// Must assign Mesh for the patch to count as valid.
        /// </summary>
        protected abstract void Create_Core();

        /// <summary>
        /// Every normal, grid and UV lookup below calls this repeatedly, so its cost drives theirs.
        /// </summary>
        public abstract Point3D GetPoint3D(double u, double v);

        public virtual Point3D[,] GetPointMatrix3D(double[] u, double[] v)
        {
            // Row i uses u[i] and column j uses v[j]. For example, u of length 3 and v of length 2
            // give a 3×2 matrix whose [2,1] entry is GetPoint3D(u[2], v[1]). An empty array gives
            // a zero-sized matrix.
            var returnMatrix = new Point3D[u.Length, v.Length];
            for (var i = 0; i < u.Length; i++)
            {
                for (var j = 0; j < v.Length; j++)
                {
                    returnMatrix[i, j] = GetPoint3D(u[i], v[j]);
                }
            }
            return returnMatrix;
        }
        
        public abstract Vector3D GetNormal(Point3D pointOnEdge, Edge edge, bool ignoreOutside = false);

        public abstract void CreateCopy(Face newFace, TransformationInfo transInfo, ICopyMappings copyMap);

        /// <summary>
        /// Builds the normal from one-sided finite differences with step 0.00001 and crosses the u
        /// difference with the v difference. Any pointAtUV passed in is replaced by a fresh
        /// evaluation at (u, v).
        /// </summary>
        public virtual Vector3D GetNormal(double u, double v, bool ignoreOutside = false, Point3D? pointAtUV = null)
        {
            pointAtUV = GetPoint3D(u, v);
            // Near UMin the u difference is forward (u+h minus the point); elsewhere it is
            // backward. The v difference is forward unless v is within h of VMax, where it is
            // backward. Each difference spans exactly one step.
            var point_plus_du = u < UMin + 0.00001 ? GetPoint3D(u + 0.00001, v) : pointAtUV.Value;
            var point_minus_du = u < UMin + 0.00001 ? pointAtUV.Value : GetPoint3D(u - 0.00001, v);
            var point_plus_dv = v < VMax - 0.00001 ? GetPoint3D(u, v + 0.00001) : pointAtUV.Value;
            var point_minus_dv = v < VMax - 0.00001 ? pointAtUV.Value : GetPoint3D(u, v - 0.00001);
            var du = point_plus_du - point_minus_du;
            var dv = point_plus_dv - point_minus_dv;
            var normal = (Vector3DS) Vector3D.CrossProduct(du, dv);
            normal.Normalize();
            var normalNonSingular = (Vector3D) normal;
            // A degenerate point, where one difference vanishes, gives a zero cross product.
            // Normalizing it leaves NaN components or near-zero length, so the face's overall
            // surface normal is used instead.
            if (Vector3DHelper.HasNaNComponent(normalNonSingular) || normalNonSingular.LengthSquared < Tolerance.SnapSquared)
            {
                normal = (Vector3DS) Face.GetSurfaceNormal(true);
                normal.Normalize();
            }

            // With ignoreOutside the raw parametric orientation is returned; otherwise the face
            // flips it to its outside.
            return ignoreOutside ? (Vector3D) normal : Face.GetOutsideNormal((Vector3D) normal);
        }
        
        /// <summary>
        /// The outward normal at the edge point is returned. faceDir receives a direction pointing
        /// from the edge into the face: a boundary-polygon parity test on planar faces, or a
        /// plane-intersection curve on curved faces.
        /// </summary>
        public Vector3DS GetNormalAndDirections(Point3D pointOnEdge, Edge edge, out Vector3DS edgeDir, out Vector3DS faceDir, double offset, Vector3D? edgeDirectionAtPoint = null)
        {
            edgeDir = default(Vector3DS);
            faceDir = default(Vector3DS);
            var normal = (Vector3DS) GetNormal(pointOnEdge, edge);

            if (Face.IsPlane)
            {
                faceDir = (Vector3DS) GetFaceDirectionFromBoundaryPointsInPlane(edge, (Vector3D) normal);
            }
            else
            {
                faceDir = (Vector3DS) GetFaceDirectionOnCurvedFaces(edge, pointOnEdge, edgeDirectionAtPoint);
            }
            
            return (Vector3DS) Face.GetOutsideNormal((Vector3D) normal);
        }
        
        public virtual double GetArea()
        {
            // A missing mesh counts as zero area, and NaN is also mapped to 0, so sums over
            // patches stay finite.
            var area = Mesh?.GetArea() ?? 0;
            if (double.IsNaN(area))
            {
                area = 0;
            }
            
            return area;
        }

        /// <summary>
        /// The base patch has no degenerate edges; derived patches may override this.
        /// </summary>
        public virtual bool IsAtDegeneratedEdge(double u, double v, double tolerance)
        {
            return false;
        }       
        
        public List<Point3D> GetPointListFromBoundary()
        {
            return Face.GetPointListFromBoundary();
        }

        /// <summary>
        /// Uses the edge midpoint (t = 0.5) and its tangent for the in-plane parity test.
        /// </summary>
        protected Vector3D GetFaceDirectionFromBoundaryPointsInPlane(Edge edge, Vector3D planeNormal)
        {
            var pointList3D = GetPointListFromBoundary();
            var (edgePoint, edgeDirection) = edge.GetPointAndDirectionAtT(0.5);
            return GetInsideFaceDirectionFromPointList(pointList3D, edgePoint, edgeDirection, planeNormal);
        }
        
        /// <summary>
        /// Cuts the face with a plane through the edge point whose normal is the edge tangent. The
        /// resulting curves lie on the face across the edge. The curve whose nearer endpoint is
        /// closest to the edge point gives the inward direction.
        /// </summary>
        protected Vector3D GetFaceDirectionOnCurvedFaces(Edge edge, Point3D? edgePoint = null, Vector3D? edgeDirection = null)
        {
            // With no point given, the edge midpoint and its tangent are used. With a point but no
            // direction, the tangent is taken at that point.
            if (!edgePoint.HasValue)
            {
                var edgePointDir = edge.GetPointAndDirectionAtT(0.5);
                edgePoint = edgePointDir.Item1;
                edgeDirection = edgePointDir.Item2;
            }
            else if(!edgeDirection.HasValue)
            {
                edgeDirection = edge.GetDirection(new CurvePoint(edgePoint.Value));
            }

            var totalPlane = new PlaneObject(new PointObject(edgePoint.Value), edgeDirection.Value);
            var intersectionCurves = Face.GetIntersectionCurves(totalPlane);
            // Null or empty curves score double.MaxValue, so they are chosen only when no usable
            // curve exists.
            var closestCurve = intersectionCurves.GetObjectWithMinValue(c => DistanceToNearestCurveEnd(c, edgePoint.Value));
            // When the end is nearer, the curve runs toward the edge, so its end tangent is
            // reversed to point away from it. Equal distances also take this branch because the
            // test is strict.
            if (!IsPointNearestCurveStart(closestCurve, edgePoint.Value))
            {
                return -closestCurve.GetDirectionAtEndPoint();
            }
                
            return closestCurve.GetDirectionAtStartPoint();
        }

        /// <summary>
        /// Squared distances are enough because they are only compared.
        /// </summary>
        private static double DistanceToNearestCurveEnd(Curve curve, Point3D point)
        {
            if (curve == null || !curve.CurvePoints.Any())
            {
                return double.MaxValue;
            }
            var firstCurvePoint = curve.CurvePoints.First();
            var lastCurvePoint = curve.CurvePoints.Last();
            return Math.Min(firstCurvePoint.DistanceToSquared(point), lastCurvePoint.DistanceToSquared(point));
        }
        
        private static bool IsPointNearestCurveStart(Curve curve, Point3D point)
        {
            return curve.CurvePoints.First().DistanceToSquared(point) < curve.CurvePoints.Last().DistanceToSquared(point);
        }

        /// <summary>
        /// Ray-parity test in the plane of the face. The plane perpendicular to the edge through
        /// the edge point is intersected with every boundary segment. Hits more than Snap on the
        /// positive side of the candidate direction (edge × normal) are counted; an odd count means
        /// the direction points inside. Example with a unit square and a bottom edge: the bottom
        /// edge is hit at about 0 and the top edge at +1, giving count 1, so the upward direction
        /// is kept. If the candidate points down, the top edge lies at −1, the count is 0 and the
        /// direction is negated.
        /// </summary>
        private static Vector3D GetInsideFaceDirectionFromPointList(List<Point3D> pointList3D, Point3D edgePoint, Vector3D edgeDirection, Vector3D planeNormal)
        {
            var orthonormalDirection = Vector3D.CrossProduct(edgeDirection, planeNormal).Normalized();
            var faceEdgeNormalPlane = new Plane(edgePoint, edgeDirection);
            var orthonormalPlane = new Plane(edgePoint, orthonormalDirection);
            var flipInsideOutside = 0;
            var closestValue = -1.0;
            var isFirstInPointList = true;
            for (var i = 0; i < pointList3D.Count; i++)
            {
                // The last segment closes the polygon from the final point back to the first.
                var edge = new StraightLine {Start = pointList3D[i], End = (i != pointList3D.Count - 1? pointList3D[i + 1]: pointList3D[0])};
                var intersection = faceEdgeNormalPlane.LineIntersection(edge.Start, edge.End);
                // Segments parallel to the cutting plane give an undefined intersection and are
                // skipped. A hit counts only on the segment or within Snap of its end.
                if (!Point3D.IsUndefined(intersection) && (edge.IsPointOnLine(intersection, Tolerance.Snap) || edge.End.DistanceTo(intersection) <= Tolerance.Snap))
                {
                    // Hits at a segment start are dropped, so a vertex shared by consecutive
                    // segments is counted once, as the end of the earlier one.
                    if (edge.Start.DistanceTo(intersection) > Tolerance.Snap)
                    {
                        var distanceAlongOrthonormalPlane = orthonormalPlane.DistanceTo(intersection);
                        if (distanceAlongOrthonormalPlane > Tolerance.Snap)
                        {
                            flipInsideOutside += 1;
                        }

                        // Tracks the signed distance of the hit nearest the edge point, which is
                        // normally the edge itself at about 0.
                        if (isFirstInPointList || Math.Abs(distanceAlongOrthonormalPlane) < Math.Abs(closestValue))
                        {
                            closestValue = distanceAlongOrthonormalPlane;
                        }
                        isFirstInPointList = false;
                    }
                }
            }
            // If even the nearest hit lies beyond Snap on the positive side, the edge itself was
            // not counted near zero. One crossing is then removed so that hit does not invert the
            // parity.
            if (closestValue > Tolerance.Snap && flipInsideOutside > 0)
            {
                flipInsideOutside -= 1;
            }

            if (flipInsideOutside %2 == 0)
            {
                orthonormalDirection *= -1;
            }
            return orthonormalDirection;
        }
        
        /// <summary>
        /// Moves each interior edge point by a blend of the first offset (startPoint − first point)
        /// and the last offset (endPoint − last point), then fits a spline with the given end
        /// tangents. The blend uses the arc-length fraction s raised to degree. With degree 1 and s
        /// = 0.25 the offset is 0.75·first + 0.25·last. With degree 2 and s = 0.25, wFirst =
        /// 0.0625, wLast = 0.5625 and the sum is 0.625, giving 0.9·first + 0.1·last, so each end's
        /// offset dominates longer. At least one point is required.
        /// </summary>
        protected static void CreateRuledByOffsetEdge(Spline3D splineToCreate, Point3D startPoint, Point3D endPoint, Vector3D startVector, Vector3D endVector, List<MeshPoint> pointsAtEdge, double degree)
        {
            double edgeLength = 0;
            for (int i = 1; i < pointsAtEdge.Count; i++)
            {
                Point3D p0 = pointsAtEdge[i-1].Point;
                Point3D p1 = pointsAtEdge[i].Point;
                var x = p1.X - p0.X;
                var y = p1.Y - p0.Y;
                var z = p1.Z - p0.Z;
                var l = (x * x) + (y * y) + (z * z);
                edgeLength += Math.Sqrt(l);
            }
            bool hasNearZeroNorm = false;            
            //Make sure that very small edge does not produce an out-of-spec scaling
            if (edgeLength <= Tolerance.Intersect)
            {
                hasNearZeroNorm = true;
                edgeLength = pointsAtEdge.Count - 1.0;
            }
            //We need the end-points for offsetting
            Point3D pointFirst = pointsAtEdge[0].Point;
            Point3D pointLast = pointsAtEdge[pointsAtEdge.Count - 1].Point;
            //Get the offset vectors
            Vector3D vecOffsetFirst = new Vector3D(startPoint.X - pointFirst.X, startPoint.Y - pointFirst.Y, startPoint.Z - pointFirst.Z);
            Vector3D vecOffsetLast = new Vector3D(endPoint.X - pointLast.X, endPoint.Y - pointLast.Y, endPoint.Z - pointLast.Z);
            Point3D[] pointsOnSplineArray = new Point3D[pointsAtEdge.Count];
            // The endpoints are set exactly rather than blended, so the spline passes through
            // startPoint and endPoint.
            pointsOnSplineArray[0] = startPoint;
            double parameterLength = 0;
            for (int i = 1; i < pointsAtEdge.Count - 1; i++)
            {
                Point3D p0 = pointsAtEdge[i-1].Point;
                Point3D p1 = pointsAtEdge[i].Point;
                var x = p1.X - p0.X;
                var y = p1.Y - p0.Y;
                var z = p1.Z - p0.Z;
                parameterLength += Math.Sqrt((x * x) + (y * y) + (z * z));
                if (hasNearZeroNorm) { parameterLength += 1.0; } // Division by zero would cause crash

                var parameterRemaining = edgeLength - parameterLength;
                var wFirst = Math.Pow(parameterLength / edgeLength, degree);
                var wLast = Math.Pow(parameterRemaining / edgeLength, degree);
                // Normalizes the two weights so the coefficients (1 − wFirst/sum) and (1 −
                // wLast/sum) add to 1.
                var weightSum = 1.0 / (wFirst + wLast);
                var offsetVector = (vecOffsetFirst * (1 - (wFirst * weightSum))) + (vecOffsetLast * (1 - (wLast * weightSum)));
                var pointOnSpline = p1 + offsetVector;

                pointsOnSplineArray[i] = pointOnSpline;
            }
            pointsOnSplineArray[pointsOnSplineArray.Length - 1] = endPoint;
            splineToCreate.Create(pointsOnSplineArray, null, startVector, endVector);
        }        
        
        /// <summary>
        /// Residual for the root finders: the candidate minus the target in two coordinates. It is
        /// zero when they match in that coordinate plane.
        /// </summary>
        private static Point2D ToPoint2D(Point3DS plusPoint, Point3DS minusPoint, EnumCoordinate axis1, EnumCoordinate axis2)
        {
            var point2D = new Point2D(plusPoint.GetCoordinate(axis1), plusPoint.GetCoordinate(axis2));
            var point2DMinus = new Point2D(minusPoint.GetCoordinate(axis1), minusPoint.GetCoordinate(axis2));
            return new Point2D(point2D.X - point2DMinus.X, point2D.Y - point2DMinus.Y);
        }


        /// <summary>
        /// The coordinate-plane projections tried in turn, since a match in one plane may fail or
        /// be ambiguous in another.
        /// </summary>
        private static readonly Tuple<EnumCoordinate, EnumCoordinate>[] AxisPairs = {
                                  Tuple.Create(EnumCoordinate.X, EnumCoordinate.Y),
                                  Tuple.Create(EnumCoordinate.X, EnumCoordinate.Z),
                                  Tuple.Create(EnumCoordinate.Y, EnumCoordinate.Z)};

        /// <summary>
        /// Three-stage cascade. FindRoot2D runs in XY, XZ and YZ, accepting when the 3D distance is
        /// below tolerance. Bisection then runs in the same planes, accepting within 10× tolerance.
        /// Both search at tolerance/10. For example, tolerance 0.001 searches at 0.0001 and accepts
        /// within 0.001, then within 0.01. The first success returns at once, and
        /// distanceFromPointToUVSpace stays double.MaxValue. On failure the best u, v and its root
        /// distance are returned, and point holds the last attempt.
        /// </summary>
        public bool GetUVAtPoint(Point3DS pt, double tolerance, out double u, out double v, 
                                 out double distanceFromPointToUVSpace, out Point3D point)
        {   
            distanceFromPointToUVSpace = double.MaxValue;
            var toleranceInIntersections = tolerance/10.0;

            if (GetUVAtPoint(pt, EnumCoordinate.X, EnumCoordinate.Y, out u, out v, out var distToPtSquared,
                             toleranceInIntersections, tolerance, out point))
            {
                return true;
            }
            double minDistToPtSquared = distToPtSquared;
            double minU = u;
            double minV = v;
            
            if (GetUVAtPoint(pt, EnumCoordinate.X, EnumCoordinate.Z, out u, out v, out distToPtSquared,
                             toleranceInIntersections, tolerance, out point))
            {
                return true;
            }

            if (distToPtSquared < minDistToPtSquared)
            {
                minU = u;
                minV = v;
                minDistToPtSquared = distToPtSquared;
            }


            if (GetUVAtPoint(pt, EnumCoordinate.Y, EnumCoordinate.Z, out u, out v, out distToPtSquared,
                             toleranceInIntersections, tolerance, out point))
            {
                return true;
            }
            if (distToPtSquared < minDistToPtSquared)
            {
                minU = u;
                minV = v;
            }

            var returnTolerance = tolerance * 10.0;

            if (GetUVAtPointBisection(pt, EnumCoordinate.X, EnumCoordinate.Y, out u, out v, out distToPtSquared,
                                      toleranceInIntersections, returnTolerance, out point))
            {
                return true;
            }
            if (distToPtSquared < minDistToPtSquared)
            {
                minDistToPtSquared = distToPtSquared;
                minU = u;
                minV = v;
            }

            if (GetUVAtPointBisection(pt, EnumCoordinate.X, EnumCoordinate.Z, out u, out v, out distToPtSquared,
                                      toleranceInIntersections, returnTolerance, out point))
            {
                return true;
            }
            
            if (distToPtSquared < minDistToPtSquared)
            {
                minU = u;
                minV = v;
                minDistToPtSquared = distToPtSquared;
            }

            if (GetUVAtPointBisection(pt, EnumCoordinate.Y, EnumCoordinate.Z, out u, out v, out distToPtSquared,
                                      toleranceInIntersections, returnTolerance, out point))
            {
                return true;
            }
            
            if (distToPtSquared < minDistToPtSquared)
            {
                minU = u;
                minV = v;
                minDistToPtSquared = distToPtSquared;
            }

            u = minU;
            v = minV;
            distanceFromPointToUVSpace = Math.Sqrt(minDistToPtSquared);
            return false;
        }

        /// <summary>
        /// Uses Tolerance.Snap as the acceptance distance.
        /// </summary>
        public bool GetUVAtPoint(Point3DS pt, out double u, out double v)
        {
            return GetUVAtPoint(pt, Tolerance.Snap, out u, out v, out _, out _);
        }
        
        public bool GetUVAtPoint(Point3DS pt, out double u, out double v, out double distanceFromPointToUVSpace, out Point3D point)
        {
            return GetUVAtPoint(pt, Tolerance.Snap, out u, out v, out distanceFromPointToUVSpace, out point);
        }

        /// <summary>
        /// Finds the UV whose evaluated point equals <paramref name="pt"/>, starting the
        /// root search from the given UV seed.
        ///
        /// Returns false (with u/v zeroed) if:
        ///   - the surface is closed in U or V, or
        ///   - no coordinate-pair projection gives a UV whose point lies within
        ///     `Tolerance.Snap` of <paramref name="pt"/>.
        /// </summary>
        public bool TryGetUVAtPointSeeded(Point3DS pt, double uSeed, double vSeed, out double u, out double v)
        {
            u = 0;
            v = 0;
            if (IsClosed(EnumUVCoordinate.U) || IsClosed(EnumUVCoordinate.V))
            {
                return false;
            }

            // Accepted distance between the evaluated point and the query point.
            double toleranceInIntersections = Tolerance.Snap;

            // Tolerance for the seeded root search.
            double seedTolerance = toleranceInIntersections / 10.0;

            // Every projection starts from the same seed.
            foreach (var axisPair in AxisPairs)
            {
                if (IntersectHelper.FindRoot2DFromStart(
                        (uu, vv) => ToPoint2D(GetPoint3D(uu, vv), pt, axisPair.Item1, axisPair.Item2),
                        UMin, UMax, VMin, VMax, uSeed, vSeed, seedTolerance,
                        out double uHat, out double vHat) &&
                    GetPoint3D(uHat, vHat).DistanceToSquared(pt) < toleranceInIntersections * toleranceInIntersections)
                {
                    u = uHat;
                    v = vHat;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// On closed surfaces, FindRoots2D can return several roots, and the one nearest in 3D
        /// wins. With no roots, u and v stay 0 and the distance stays MaxValue, so the result is
        /// false. Open surfaces use a single root search.
        /// </summary>
        private bool GetUVAtPoint(Point3DS pt, EnumCoordinate axis1, EnumCoordinate axis2, out double u, out double v, out double distToPtSquared, double toleranceInIntersections, double toleranceForPoint, out Point3D point)
        {
            distToPtSquared = double.MaxValue;
            point = default(Point3D);            
            if (IsClosed(EnumUVCoordinate.U) || IsClosed(EnumUVCoordinate.V))
            {
                IntersectHelper.FindRoots2D(
                    (uu, vv) => ToPoint2D(GetPoint3D(uu, vv), pt, axis1, axis2),
                    UMin, UMax, VMin, VMax, toleranceInIntersections, out var uList, out var vList);
                
                u = 0;
                v = 0;
                distToPtSquared = double.MaxValue;
                for (int i = 0; i < uList.Count; i++)
                {
                    var candidate = GetPoint3D(uList[i], vList[i]);
                    var d2 = candidate.DistanceToSquared(pt);
                    
                    if (d2 < distToPtSquared)
                    {
                        point = candidate;
                        distToPtSquared = d2;
                        u = uList[i];
                        v = vList[i];
                    }
                }
            }
            else
            {
                IntersectHelper.FindRoot2D(
                    (uu, vv) => ToPoint2D(GetPoint3D(uu, vv), pt, axis1, axis2),
                    UMin, UMax, VMin, VMax, toleranceInIntersections, out u, out v);

                point = GetPoint3D(u, v);
                distToPtSquared = point.DistanceToSquared(pt);
            }
            // Squared distances are compared to avoid a square root.
            return distToPtSquared < toleranceForPoint * toleranceForPoint;
        }
        
        private bool GetUVAtPointBisection(Point3DS pt, EnumCoordinate axis1, EnumCoordinate axis2, out double u, out double v, out double distToPtSquared, double toleranceInIntersections, double toleranceForPoint, out Point3D point)
        {
            distToPtSquared = double.MaxValue;
            point = default(Point3D);   
            // Bisection is used only on surfaces open in both directions. On closed ones the
            // distance stays MaxValue, so this attempt never replaces the caller's best candidate.
            if (!IsClosed(EnumUVCoordinate.U) && !IsClosed(EnumUVCoordinate.V))
            {
                IntersectHelper.FindBisectionRoot2D(
                    (uu, vv) => ToPoint2D(GetPoint3D(uu, vv), pt, axis1, axis2),
                    UMin, UMax, VMin, VMax, toleranceInIntersections, out u, out v);
                point = GetPoint3D(u, v);
                distToPtSquared = point.DistanceToSquared(pt);
            }
            else
            {
                u = 0;
                v = 0;
                return false;
            }
            return distToPtSquared < toleranceForPoint * toleranceForPoint;
        }
        
        /// <summary>
        /// Chooses between the U and V mesh directions, with the requested one preferred.
        /// </summary>
        protected static Vector3D GetDirectionVector(MeshPoint meshPoint, bool isUDir, Vector3D? edgeDir)
        {
            return isUDir ? 
                GetDirectionVector(meshPoint.DirU, meshPoint.DirV, edgeDir) : 
                GetDirectionVector(meshPoint.DirV, meshPoint.DirU, edgeDir);
        }
	    
        /// <summary>
        /// The result depends on how far the edge is from perpendicular to the preferred direction.
        /// Within 60 of perpendicular (AngleBetween between 30 and 150), the preferred direction is
        /// kept. Beyond that, the blend is t = angle/90: an edge parallel to it (AngleBetween 0)
        /// gives t = 1, which is fully the alternative direction, and at exactly 60, t ≈ 0.667.
        /// </summary>
        protected static Vector3D GetDirectionVector(Vector3DS preferredDir, Vector3DS alternativeDir, Vector3D? edgeDir)
        {
            if (edgeDir == null)
            {
                return preferredDir;    
            }
            var angle = Math.Abs(Vector3D.AngleBetween(edgeDir.Value, preferredDir) - 90);
            if (angle < 60) {
                return preferredDir;
            }
		    
            var t = angle / 90;
            return ((1-t) * preferredDir + t * alternativeDir).Normalized();
        }
        
        /// <summary>
        /// Determines whether the surface is periodic/closed in the specified UV direction.
        /// </summary>
        /// <param name="direction">The UV direction to check</param>
        /// <returns>True if the surface is closed in the specified direction</returns>
        public virtual bool IsClosed(EnumUVCoordinate direction)
        {
            // The base patch is open in both directions. This choice selects the single-root and
            // bisection paths in the UV lookups.
            return false;
        } 
        
        public bool HasSimpleOrNoMesh()
        {
            // False only for a triangle mesh with no contours. No mesh, another mesh type, or a
            // triangle mesh with contours gives true.
            return !(Mesh is MeshTriangles triangles) || (triangles.Contours.Count > 0);
        }

        public override string ToString()
        {
            // Falls back to the default type name when the face or its name is missing or blank.
            if (string.IsNullOrWhiteSpace(Face?.Name))
            {
                return base.ToString();
            }
            return Face.Name + " - " + GetType().Name;
        }
    }
}
