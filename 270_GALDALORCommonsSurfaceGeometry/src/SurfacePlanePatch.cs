/*
 * Builds a flat surface patch from its face's boundary and answers geometric queries about it.
 * Create samples the boundary into PointList3D and fits a local frame (Projection2D) through three
 * far-apart, non-collinear boundary points. It then optionally creates UV co-edges and a closed
 * outline contour on a fresh triangle mesh. That frame is shared by point evaluation, normals, 2D
 * projection and polygon area, and most of these return early, empty or zero while it is null.
 * Static helpers turn curves and segments into polylines with snap-tolerance deduplication, and
 * CreateCopy clones the patch under a transformation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Class representing surface patch of plane type. It is defined by a flat polygon.
    /// </summary>
    [Serializable]
    public class SurfacePlanePatch : SurfacePatch {
        /// <summary>
        /// Sampled outer-boundary points in world coordinates, refilled by Create and copied by
        /// CreateCopy; the projected area and plane-projection helpers read it, and
        /// CreateFromPointsAndMesh leaves it untouched.
        /// </summary>
        public List<Point3DS> PointList3D { get; } = new List<Point3DS>();

        protected override void Create_Core() {
            // Builds the patch with co-edge creation enabled.
            Create(true);
        }

        /// <summary>
        /// Interpolate plane surface from patch's curve boundary. Update geometry information
        /// </summary>
        public void Create(bool createRefTopology) {
            PointList3D.Clear();
            MeshTriangles mesh = new MeshTriangles(this);
            // The fresh mesh is attached before any early return, so a build that stops for lack
            // of points or a plane still replaces the previous mesh.
            Mesh = mesh;
            Face.CreateCoEdges();

            foreach (Point3D point in GetPointListFromBoundary()) {
                PointList3D.Add(new Point3DS(point.X, point.Y, point.Z));
            }

            if (PointList3D.Count == 0) {
                return;
            }

            // Too few points or only collinear candidates give no plane, and the co-edges and
            // wireframe below both need Projection2D; passing this check also means at least three
            // points exist for the outline.
            if (!CreateTransformsLocal(PointList3D)) {
                return;
            }

            if (createRefTopology) {
                // UV co-edges are computed in the new local frame, so this must follow
                // CreateTransformsLocal.
                CreateRefGeometry();
            }

            // Create wireframe
            var wireCont = new MeshContour();
            mesh.Contours.Add(wireCont);
            var pOld = PointList3D[0];
            // LineVertexIndexes is read as consecutive pairs, one pair per line segment; each
            // index is the vertex count before the point is added. The first point only opens a
            // segment, so it is listed once.
            wireCont.LineVertexIndexes.Add(wireCont.LineVertexList.Count);
            wireCont.LineVertexList.Add(pOld);
            // Inner points close one segment and open the next, hence two indexes each; for four
            // points the sequence is 0; 1,1; 2,2; 3,3,0, giving segments 0-1, 1-2, 2-3 and 3-0.
            for (int i = 1; i < PointList3D.Count - 1; i++) {
                var pt = PointList3D[i];
                wireCont.LineVertexIndexes.Add(wireCont.LineVertexList.Count); //twice
                wireCont.LineVertexIndexes.Add(wireCont.LineVertexList.Count);
                wireCont.LineVertexList.Add(pt);
            }

            // The last point ends one segment and starts the closing segment back to the first
            // boundary point, so the outline wireframe forms a closed loop.
            var pLast = PointList3D[PointList3D.Count - 1];
            wireCont.LineVertexIndexes.Add(wireCont.LineVertexList.Count);
            wireCont.LineVertexIndexes.Add(wireCont.LineVertexList.Count);
            wireCont.LineVertexIndexes.Add(0);
            wireCont.LineVertexList.Add(pLast);
        }

        /// <summary>
        /// Rebuilds only the local frame from caller-supplied points and attaches the given mesh;
        /// PointList3D, co-edges and wireframe are not touched, and the mesh is kept even when the
        /// points give no plane.
        /// </summary>
        public void CreateFromPointsAndMesh(List<Point3DS> pointList3D, MeshTriangles mesh) {
            Mesh = mesh;
            if (pointList3D.Count == 0) {
                return;
            }
            
            if (!CreateTransformsLocal(pointList3D)) {
                return;
            }

            Projection2D.Normal.Normalize();
        }

        /// <summary>
        /// Returns the centre of the curve's axis-aligned bounding box, not a centroid: a box from
        /// (0,0,0) to (4,2,0) gives (2,1,0). For a concave loop this point can lie outside the
        /// curve.
        /// </summary>
        public Point3D FindMiddleOfClosedCurve(Curve curve) {
            var boundingBox = curve.BoundingBoxGet();
            return new Point3D(boundingBox.MinPoint.X + (boundingBox.MaxPoint.X - boundingBox.MinPoint.X) / 2, boundingBox.MinPoint.Y + (boundingBox.MaxPoint.Y - boundingBox.MinPoint.Y) / 2, boundingBox.MinPoint.Z + (boundingBox.MaxPoint.Z - boundingBox.MinPoint.Z) / 2);
        }

        /// <summary>
        /// Maps world points into the local frame and drops Z, giving the flat polygon used for
        /// area; the output is cleared first and stays empty without a frame.
        /// </summary>
        private void TransformTo2D(List<Point3DS> pointList3D, List<Point3D> pointList2D) {
            pointList2D.Clear();
            if (Projection2D == null) {
                return;
            }

            foreach (var vertex in pointList3D) {
                var local = (Point3DS) Projection2D.WorldToLocal.Transform(vertex);
                local.Z = 0;
                pointList2D.Add(local);
            }
        }

        /// <summary>
        /// Each face edge gets a co-edge tying it to this face, with UV end points taken as the
        /// local X and Y of the edge's start and end; Projection2D must already be set.
        /// </summary>
        private void CreateRefGeometry() {
            foreach (var edge in Face.Edges) {
                var coEdge = new RefCoEdge {SurfaceEdge = edge, SurfaceFace = Face};
                edge.AddCoEdge(coEdge);
                var p0 = Projection2D.WorldToLocal.Transform(edge.GetStartPoint().Point3D);
                coEdge.StartPoint = new PointUV(p0.X, p0.Y);

                var p1 = Projection2D.WorldToLocal.Transform(edge.GetEndPoint().Point3D);
                coEdge.EndPoint = new PointUV(p1.X, p1.Y);
            }
        }

        /// <summary>
        /// Samples a whole curve into a polyline; the curve needs at least one segment, since the
        /// first segment's start seeds the list. Samples within snap distance of the last kept
        /// point are skipped, and each segment closes with its exact end point, so shared segment
        /// ends appear once.
        /// </summary>
        public static void ExtractPointListFromCurve(Curve curve, List<Point3DS> pointList3D) {
            pointList3D.Clear();
            pointList3D.Add((Point3DS) curve.Segments[0].StartPoint.Point3D);
            foreach (var curveSegment in curve.Segments) {
                Point3DCollection points =
                    curveSegment.GetPointList3DCollection(6, true, true);
                // Sample 0 is the segment start, already present as the seed or as the previous
                // segment's end.
                for (int i = 1; i < points.Count; i++) {
                    Point3D pt = points[i];
                    if ((pointList3D[pointList3D.Count - 1] - pt).LengthSquared > Tolerance.SnapSquared) {
                        pointList3D.Add((Point3DS) pt);
                    }
                }

                // A kept sample within snap distance of the segment end gives way to the exact end
                // point instead of doubling it.
                if ((pointList3D[pointList3D.Count - 1] - curveSegment.EndPoint.Point3D).LengthSquared <
                    Tolerance.SnapSquared) {
                    pointList3D.RemoveAt(pointList3D.Count - 1);
                }

                pointList3D.Add((Point3DS) curveSegment.EndPoint.Point3D);
            }

            // A closed curve ends on its first point; when the squared gap is below
            // Tolerance.Intersect the repeat is dropped and the closing edge is left implied.
            if ((pointList3D[0] - pointList3D[pointList3D.Count - 1]).LengthSquared < Tolerance.Intersect) {
                pointList3D.RemoveAt(pointList3D.Count - 1);
            }
        }

        /// <summary>
        /// Single-segment form of ExtractPointListFromCurve with the same snapping and closure
        /// rules.
        /// </summary>
        public static void ExtractPointListFromSegment(CurveSegment curveSegment, List<Point3DS> pointList3D) {
            pointList3D.Clear();
            pointList3D.Add((Point3DS) curveSegment.StartPoint.Point3D);
            Point3DCollection points =
                curveSegment.GetPointList3DCollection(6, true, true);
            for (int i = 1; i < points.Count; i++) {
                Point3D pt = points[i];
                if ((pointList3D[pointList3D.Count - 1] - pt).LengthSquared > Tolerance.SnapSquared) {
                    pointList3D.Add((Point3DS) pt);
                }
            }

            if ((pointList3D[pointList3D.Count - 1] - curveSegment.EndPoint.Point3D).LengthSquared <
                Tolerance.SnapSquared) {
                pointList3D.RemoveAt(pointList3D.Count - 1);
            }

            pointList3D.Add((Point3DS) curveSegment.EndPoint.Point3D);

            if ((pointList3D[0] - pointList3D[pointList3D.Count - 1]).LengthSquared < Tolerance.Intersect) {
                pointList3D.RemoveAt(pointList3D.Count - 1);
            }
        }

        /// <summary>
        /// Copies PointList3D projected onto the frame's plane; without a frame the output list is
        /// left as it was, not cleared.
        /// </summary>
        public void GetPointList3DPlaneProjected(List<Point3DS> pointList3D) {
            if (Projection2D == null) {
                return;
            }

            pointList3D.Clear();
            foreach (var point in PointList3D) {
                pointList3D.Add((Point3DS) Projection2D.Plane.GetProjectedPoint(point));
            }
        }

        /// <summary>
        /// Projects every point onto the frame's plane before the snap comparison, so distances are
        /// measured in the plane; unlike ExtractPointListFromSegment, this overload keeps an end
        /// point that meets the start.
        /// </summary>
        public void ExtractPointListFromCurvePlaneProjected(CurveSegment curveSegment, List<Point3DS> pointList3D) {
            if (Projection2D == null) {
                return;
            }

            pointList3D.Clear();
            pointList3D.Add((Point3DS) Projection2D.Plane.GetProjectedPoint(curveSegment.StartPoint.Point3D));
            Point3DCollection points =
                curveSegment.GetPointList3DCollection(6, true, true);
            for (int i = 1; i < points.Count; i++) {
                Point3D pt = Projection2D.Plane.GetProjectedPoint(points[i]);
                if ((pointList3D[pointList3D.Count - 1] - pt).LengthSquared > Tolerance.SnapSquared) {
                    pointList3D.Add((Point3DS) pt);
                }
            }

            var p = Projection2D.Plane.GetProjectedPoint(curveSegment.EndPoint.Point3D);
            if ((pointList3D[pointList3D.Count - 1] - p).LengthSquared < Tolerance.SnapSquared) {
                pointList3D.RemoveAt(pointList3D.Count - 1);
            }

            pointList3D.Add((Point3DS) p);
        }

        /// <summary>
        /// Curve version of the projected extraction; like ExtractPointListFromCurve, it drops a
        /// final point that meets the first.
        /// </summary>
        public void ExtractPointListFromCurvePlaneProjected(Curve curve, List<Point3DS> pointList3D) {
            if (Projection2D == null) {
                return;
            }

            pointList3D.Clear();
            pointList3D.Add((Point3DS) Projection2D.Plane.GetProjectedPoint(curve.Segments[0].StartPoint.Point3D));

            foreach (var curveSegment in curve.Segments) {
                Point3DCollection points =
                    curveSegment.GetPointList3DCollection(6, true, true);
                for (int i = 1; i < points.Count; i++) {
                    Point3D pt = Projection2D.Plane.GetProjectedPoint(points[i]);
                    if ((pointList3D[pointList3D.Count - 1] - pt).LengthSquared > Tolerance.SnapSquared) {
                        pointList3D.Add((Point3DS) pt);
                    }
                }

                var p = Projection2D.Plane.GetProjectedPoint(curveSegment.EndPoint.Point3D);
                if ((pointList3D[pointList3D.Count - 1] - p).LengthSquared < Tolerance.SnapSquared) {
                    pointList3D.RemoveAt(pointList3D.Count - 1);
                }

                pointList3D.Add((Point3DS) p);
            }

            if ((pointList3D[0] - pointList3D[pointList3D.Count - 1]).LengthSquared < Tolerance.Intersect) {
                pointList3D.RemoveAt(pointList3D.Count - 1);
            }
        }

        /// <summary>
        /// Sets Projection2D from three far-apart, non-collinear boundary points and reports
        /// success; on failure Projection2D is not assigned here.
        /// </summary>
        private bool CreateTransformsLocal(List<Point3DS> pointList3D) {
            if (pointList3D.Count < 3) {
                return false;
            }

            // Candidates come from bounding-box extremes, which lie far apart on the boundary;
            // fewer than three cannot define a plane.
            var extremalPoints = GetBBExtremalPoints(pointList3D);

            if (extremalPoints.Count < 3) {
                return false;
            }

            if (extremalPoints.Count == 3) {
                var p0 = extremalPoints[0];
                var p1 = extremalPoints[1];
                var p2 = extremalPoints[2];

                if (!CanPointsDefineProjection(p0, p1, p2)) {
                    return false;
                }

                Projection2D = new Projection2D();
                Projection2D.SetProjection(p0, p1, p2);
            }
            else {
                // With more than three candidates, p0 is fixed and the pair with the largest
                // squared cross product wins; (pi−p0)×(pj−pi) equals (pi−p0)×(pj−p0), so this
                // picks the largest triangle through p0. For (0,0,0),(1,0,0),(1,1,0),(0,1,0) every
                // pair scores 1 and strict > keeps indices 1 and 2.
                var p0 = extremalPoints[0];
                var maxArea = double.MinValue;

                var i0 = 0;
                var i1 = 0;
                for (var i = 1; i < extremalPoints.Count - 1; ++i) {
                    var a = new Vector3D(extremalPoints[i].X - p0.X, extremalPoints[i].Y - p0.Y,
                        extremalPoints[i].Z - p0.Z);
                    for (var j = i + 1; j < extremalPoints.Count; ++j) {
                        var b = new Vector3D(extremalPoints[j].X - extremalPoints[i].X,
                            extremalPoints[j].Y - extremalPoints[i].Y, extremalPoints[j].Z - extremalPoints[i].Z);

                        var area = Vector3D.CrossProduct(a, b).LengthSquared;
                        if (area > maxArea) {
                            maxArea = area;
                            i0 = i;
                            i1 = j;
                        }
                    }
                }

                // Rejects the case where no pair was chosen and an index kept its start value.
                if (i0 == 0 || i1 == 0 || i0 == i1) {
                    return false;
                }

                var p1 = extremalPoints[i0];
                var p2 = extremalPoints[i1];

                if (!CanPointsDefineProjection(p0, p1, p2)) {
                    return false;
                }

                Projection2D = new Projection2D();
                Projection2D.SetProjection(p0, p1, p2);
            }

            return true;
        }

        /// <summary>
        /// Collects points that push out the bounding box, in passes; points taken are removed from
        /// the candidates, so later passes append the next-most-outward points to the same list.
        /// Exactly three input points are returned unchanged.
        /// </summary>
        private List<Point3DS> GetBBExtremalPoints(List<Point3DS> pointList3D) {
            List<Point3DS> extremalPoints = new List<Point3DS>();
            if (pointList3D.Count == 3) {
                extremalPoints.AddRange(pointList3D);
                return extremalPoints;
            }

            var pointList3DCopy = new List<Point3DS>(pointList3D);
            var iRun = 0;

            bool redefine;
            do {
                ++iRun;
                BoundingBox boundingBox = new BoundingBox();
                boundingBox.Reset();
                // Keys 1 to 6 receive the sides reported by BoundingBox.Update; -1 marks a key
                // with no point yet.
                Dictionary<int, int> pointExtremalIndexes = new Dictionary<int, int>();
                for (int i = 1; i < 7; i++) {
                    pointExtremalIndexes.Add(i, -1);
                }

                // Points are visited in boundary order and a later point extending the same side
                // overwrites its slot, so each slot ends with the last point that pushed it out.
                for (int i = 0; i < pointList3D.Count; i++) {
                    var p = pointList3D[i];
                    if (!pointList3DCopy.Contains(p)) {
                        continue;
                    }

                    if (boundingBox.Update(p, out var extemalSides)) {
                        foreach (var i1 in extemalSides) {
                            pointExtremalIndexes[i1] = i;
                        }
                    }
                }

                // A point extreme on several sides is added once.
                HashSet<int> indexes = new HashSet<int>();
                foreach (var kvp in pointExtremalIndexes) {
                    if (kvp.Value > -1) {
                        indexes.Add(kvp.Value);
                    }
                }

                foreach (var i in indexes) {
                    extremalPoints.Add(pointList3D[i]);
                    pointList3DCopy.Remove(pointList3D[i]);
                }

                // Another pass runs when exactly three points are collinear, or while fewer than
                // three exist and candidates remain; because && binds tighter than ||, the
                // five-pass limit applies only to the second case.
                redefine = extremalPoints.Count == 3 && !CanPointsDefineProjection(extremalPoints[0],
                    extremalPoints[1], extremalPoints[2]);

            } while (redefine || extremalPoints.Count < 3 && pointList3DCopy.Count > 0 && iRun < 5);

            return extremalPoints;
        }

        private static bool CanPointsDefineProjection(Point3D p0, Point3D p1, Point3D p2) {
            // True unless the three points lie on one line within the snap tolerance.
            return !Poly3D.ArePointsOnLine(new List<Point3D> {p0, p1, p2}, Tolerance.Snap);
        }
        
        public override Point3D GetPoint3D(double u, double v) {
            // u and v are local frame coordinates at Z = 0; Projection2D must be set, which
            // IsValid checks.
            return Projection2D.LocalToWorld.Transform(new Point3D(u, v, 0));
        }

        public override bool IsValid() {
            return base.IsValid() && Projection2D != null;
        }

        public override double GetArea() {
            //special (fast) method for planar patches with only hexagonal boundaries
            if (Mesh == null) {
                return GetAreaProjected();
            }
            var mesh = Mesh as MeshTriangles;
            // With no mesh, or a triangle mesh without triangles, the area comes from the boundary
            // polygon; otherwise the mesh supplies it.
            if (mesh != null && mesh.Triangles.Count <= 0) {
                return GetAreaProjected();
            }

            return Mesh.GetArea();
        }

        private double GetAreaProjected()
        {
            // Outer boundary area minus each internal boundary loop's area; both are absolute, so
            // loop direction doesn't matter.
            var area = GetAreaFromPointListProjected(PointList3D);
            foreach (var curveReference in InternalBoundaries) {
                var points = new List<Point3DS>();
                ExtractPointListFromCurve(curveReference.Curve, points);
                area -= GetAreaFromPointListProjected(points);
            }

            return area;
        }

        private double GetAreaFromPointListProjected(List<Point3DS> pointList3D) {
            var points2D = new List<Point3D>();
            TransformTo2D(pointList3D, points2D);
            if (points2D.Count == 0) {
                return 0;
            }

            // Trapezoid sum in the local plane: each edge adds its X step times mean Y, closing
            // edge included. Unit square (0,0),(1,0),(1,1),(0,1) gives 0, 0, −1, 0, so |−1| = 1.
            double area = 0;
            double interval;
            var t = points2D[0];
            for (int index2 = 1; index2 < points2D.Count; ++index2) {
                var p = points2D[index2];
                interval = p.X - t.X;
                var v = (p.Y + t.Y) / 2.0;
                area += v * interval;
                t = p;
            }

            var p0 = points2D[0];
            interval = p0.X - t.X;
            var v0 = (p0.Y + t.Y) / 2.0;
            area += v0 * interval;

            return Math.Abs(area);
        }

        public override Vector3D GetNormal(double u, double v, bool ignoreOutside = false,
            Point3D? pointAtUV = null) {
            // A plane's normal is the same everywhere, so u and v are unused; it is zero without a
            // frame, otherwise turned outward by the face unless ignoreOutside is set.
            if (Projection2D == null) {
                return new Vector3D();
            }

            var normal = Projection2D.Normal;
            if (ignoreOutside) {
                return normal;
            }

            return Face.GetOutsideNormal(normal);
        }

        public override Vector3D GetNormal(Point3D pointOnEdge, Edge edge, bool ignoreOutside = false) {
            // Point and edge don't affect a plane's normal, so this forwards to the (u, v)
            // overload.
            return GetNormal(0, 0, ignoreOutside);
        }

        public override void CreateCopy(Face newFace, TransformationInfo transInfo, ICopyMappings edgeMap) {
            try {
                // Clones the patch onto newFace without re-sampling: points are transformed, and
                // the frame is copied through the transform.
                SurfacePlanePatch surfacePatch = new SurfacePlanePatch {
                    CountU = CountU,
                    CountV = CountV,

                    Face = newFace,
                    InternalBoundaries = newFace.InternalBoundaries,
                    Projection2D = Projection2D?.CreateCopy(transInfo)
                };
                // Assigned before the rest is copied; if anything throws, the catch resets it, so
                // a failed copy leaves newFace without geometry.
                newFace.Geometry = surfacePatch;

                // Internal boundaries are rematched by curve name against the new surface's curve
                // references; every reference with a matching name is added.
                if (InternalBoundaries != null && newFace.Surface != null &&
                    InternalBoundaries.Any()) {
                    surfacePatch.InternalBoundaries.Clear();
                    foreach (var internalBoundary in InternalBoundaries) {
                        foreach (var crRef in newFace.Surface.CurveReferences) {
                            if (crRef.Curve.Name == internalBoundary.Curve.Name) {
                                surfacePatch.InternalBoundaries.Add(crRef);
                            }
                        }
                    }
                }

                foreach (var point in PointList3D) {
                    surfacePatch.PointList3D.Add(transInfo.TransformPoint(point));
                }

                // A triangle mesh is shared unchanged when there is no transform and copied
                // through it otherwise; any other mesh type leaves the copy without a mesh.
                if (Mesh is MeshTriangles mesh) {
                    if (transInfo.IsNullOrUndefined()) {
                        surfacePatch.Mesh = mesh;
                    }
                    else {
                        surfacePatch.Mesh = mesh.CreateCopy(this, transInfo);
                    }
                }
            }
            catch (Exception ex) {
                LogService.Error(ex, false, false);
                newFace.Geometry = null;
            }
        }
    }
}
