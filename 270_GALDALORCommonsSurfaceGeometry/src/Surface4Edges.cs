/*
 * Builds a patch surface from exactly four connected edges and evaluates points and normals on it.
 * Create_Core orders the face's edges into a loop and finds the four corners as shared vertices.
 * It then attaches co-edges at their places in the u-v square, writes the edges into the outer
 * mesh lines and into four edge splines, and finally fills and builds the mesh. GetPoint3D blends
 * the four splines, so it gives meaningful points only after Create_Core or CreateCopy has set
 * them. GetNormal first maps a point on an edge to u and v. CreateCopy sets up the same state from
 * mapped edges and transformed splines and mesh.
 */
using System;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Four-edge patch: a Coons patch blended from its four edges. With the corners A, B, C, D
    /// in loop order, EdgeMinVDir runs A to B, EdgeMaxUDir B to C, EdgeMaxVDir D to C and
    /// EdgeMinUDir A to D.
    /// </summary>
    [Serializable]
    public class Surface4Edges : SurfacePatch
    {
        /// <summary>
        /// These are set only by Create_Core and CreateCopy, and stay null until the face has
        /// yielded four edges with four shared corners.
        /// </summary>
        public Edge EdgeMinUDir { get; private set; }
        public Edge EdgeMaxUDir { get; private set; }
        public Edge EdgeMinVDir { get; private set; }
        public Edge EdgeMaxVDir { get; private set; }

        /// <summary>
        /// Each spline follows its edge between the two corners given to Set. GetPoint3D and
        /// GetNormal read the geometry from these splines rather than from the edges.
        /// </summary>
        private readonly EdgeSpline _edgeSplineMinUDir = new EdgeSpline();
        private readonly EdgeSpline _edgeSplineMaxUDir = new EdgeSpline();
        private readonly EdgeSpline _edgeSplineMinVDir = new EdgeSpline();
        private readonly EdgeSpline _edgeSplineMaxVDir = new EdgeSpline();

        protected override void Create_Core()
        {
            // The mesh is assigned before any check, so Mesh is a MeshUV even when the build stops
            // early below.
            var mesh = new MeshUV(this);
            Mesh = mesh;

            Face.CreateCoEdges();
            // The patch needs at least three mesh lines in each direction and exactly four edges;
            // otherwise nothing more is built.
            if (CountU <= 2 || CountV <= 2 || Face.Edges.Count != 4)
                return;

            // A loop of any other length also stops the build. Positions in the loop fix the
            // roles: A to B, then B to C, then C to D, then D to A.
            var edges = Face.Edges.ToConnectedLoop();
            if (edges.Count != 4)
                return;
            EdgeMinVDir = edges[0];
            EdgeMaxUDir = edges[1];
            EdgeMaxVDir = edges[2];
            EdgeMinUDir = edges[3];

            // Each corner is the vertex shared by two neighbouring edges. A null means two edges
            // that should meet do not, and the build stops before anything is attached.
            Vertex a = EdgeMinVDir.GetCommonVertex(EdgeMinUDir);
            Vertex b = EdgeMinVDir.GetCommonVertex(EdgeMaxUDir);
            Vertex c = EdgeMaxUDir.GetCommonVertex(EdgeMaxVDir);
            Vertex d = EdgeMinUDir.GetCommonVertex(EdgeMaxVDir);
            if (a == null || b == null || c == null || d == null)
                return;

            CreateRefCoEdges(a, b, c);

            // Mesh lines are created first, and then the four outer ones get edge geometry. VDir 0
            // runs A to B and VDir CountU-1 runs D to C; UDir 0 runs A to D and UDir CountV-1 runs
            // B to C, so opposite edges run the same way.
            mesh.Create(CountU, CountV);
            EdgeMinVDir.GetMeshLineGeometry(mesh.MeshLinesVDir[0], a, b);
            EdgeMaxVDir.GetMeshLineGeometry(mesh.MeshLinesVDir[CountU - 1], d, c);
            EdgeMinUDir.GetMeshLineGeometry(mesh.MeshLinesUDir[0], a, d, true);
            EdgeMaxUDir.GetMeshLineGeometry(mesh.MeshLinesUDir[CountV - 1], b, c, true);
            mesh.UpdateDirectionVectors();

            // The splines take the same directions as the mesh lines, so parameter 0 of two
            // opposite edges lies on the same side.
            _edgeSplineMinVDir.Set(EdgeMinVDir, a, b);
            _edgeSplineMaxVDir.Set(EdgeMaxVDir, d, c);
            _edgeSplineMinUDir.Set(EdgeMinUDir, a, d);
            _edgeSplineMaxUDir.Set(EdgeMaxUDir, b, c);

            // The interior is filled only after the boundary lines and the splines are in place.
            mesh.Interpolate();
            mesh.CreateMesh3D();
        }

        /// <summary>
        /// The co-edges go round the u-v square with A at (0,0), B at (1,0), C at (1,1) and D at
        /// (0,1). Each co-edge is listed from start to end point, and Reverse is true when the
        /// edge's own direction runs the other way. Example: the MinU co-edge runs from D to A, so
        /// it is reversed when the edge starts at A.
        /// </summary>
        private void CreateRefCoEdges(Vertex a, Vertex b, Vertex c)
        {
            var coEdgeMinU = new RefCoEdge { SurfaceEdge = EdgeMinUDir, SurfaceFace = Face };
            EdgeMinUDir.AddCoEdge(coEdgeMinU);
            coEdgeMinU.Reverse = EdgeMinUDir.Start == a;
            coEdgeMinU.StartPoint = new PointUV(0, 1);
            coEdgeMinU.EndPoint = new PointUV(0, 0);

            var coEdgeMinV = new RefCoEdge { SurfaceEdge = EdgeMinVDir, SurfaceFace = Face };
            EdgeMinVDir.AddCoEdge(coEdgeMinV);
            coEdgeMinV.Reverse = EdgeMinVDir.End == a;
            coEdgeMinV.StartPoint = new PointUV(0, 0);
            coEdgeMinV.EndPoint = new PointUV(1, 0);

            var coEdgeMaxU = new RefCoEdge { SurfaceEdge = EdgeMaxUDir, SurfaceFace = Face };
            EdgeMaxUDir.AddCoEdge(coEdgeMaxU);
            coEdgeMaxU.Reverse = EdgeMaxUDir.End == b;
            coEdgeMaxU.StartPoint = new PointUV(1, 0);
            coEdgeMaxU.EndPoint = new PointUV(1, 1);

            var coEdgeMaxV = new RefCoEdge { SurfaceEdge = EdgeMaxVDir, SurfaceFace = Face };
            EdgeMaxVDir.AddCoEdge(coEdgeMaxV);
            coEdgeMaxV.Reverse = EdgeMaxVDir.End == c;
            coEdgeMaxV.StartPoint = new PointUV(1, 1);
            coEdgeMaxV.EndPoint = new PointUV(0, 1);
        }

        public override Point3D GetPoint3D(double u, double v)
        {
            var mesh = Mesh as MeshUV;
            // When Mesh is not a MeshUV, the default point is returned.
            if (mesh == null)
                return new Point3D();

            // The MinU spline (A to D) serves as the v = 0 curve with parameter u, and the MinV
            // spline (A to B) as the u = 0 curve with parameter v. So u = 0, v = 0 gives A; u = 1,
            // v = 0 gives D; u = 0, v = 1 gives B; and u = 1, v = 1 gives C.
            return GetPoint3DUsingRuleCurves(mesh, u, v, _edgeSplineMinUDir, _edgeSplineMaxUDir, _edgeSplineMinVDir, _edgeSplineMaxVDir);
        }

        /// <summary>
        /// The Coons patch of four boundary curves: the curves at v = 0 and v = 1 (UMin, UMax,
        /// parameter u) and at u = 0 and u = 1 (VMin, VMax, parameter v), blended linearly, less
        /// the bilinear patch of the four corners.
        /// </summary>
        internal static Point3D GetPoint3DUsingRuleCurves(MeshUV meshUV, double u, double v, EdgeSpline edgeSplineUMin,
            EdgeSpline edgeSplineUMax, EdgeSpline edgeSplineVMin, EdgeSpline edgeSplineVMax)
        {
            Vector3D uMin = (Vector3D)edgeSplineUMin.GetPoint3D(u);
            Vector3D uMax = (Vector3D)edgeSplineUMax.GetPoint3D(u);
            Vector3D vMin = (Vector3D)edgeSplineVMin.GetPoint3D(v);
            Vector3D vMax = (Vector3D)edgeSplineVMax.GetPoint3D(v);
            // The corner points come from the UMin and UMax curves alone.
            Vector3D p00 = (Vector3D)edgeSplineUMin.GetPoint3D(0);
            Vector3D p10 = (Vector3D)edgeSplineUMin.GetPoint3D(1);
            Vector3D p01 = (Vector3D)edgeSplineUMax.GetPoint3D(0);
            Vector3D p11 = (Vector3D)edgeSplineUMax.GetPoint3D(1);
            // Check at u = 0: uMin(0) and uMax(0) equal p00 and p01 and cancel against the corner
            // terms, leaving vMin(v). Each side of the patch is therefore its own boundary curve,
            // and at a corner the formula reduces to that corner.
            Vector3D p = uMin * (1 - v) + uMax * v + vMin * (1 - u) + vMax * u
                         - (p00 * ((1 - u) * (1 - v)) + p10 * (u * (1 - v)) + p01 * ((1 - u) * v) + p11 * (u * v));
            return (Point3D)p;
        }

        public override Vector3D GetNormal(Point3D pointOnEdge, Edge edge, bool ignoreOutside = false)
        {
            var n = new Vector3D();
            // Snap is the tolerance for the spline test; the fallback below widens it 10 times for
            // the search and 200 times for the accepted error.
            double tolerance = Tolerance.Snap;
            bool isOnSpline = false;
            double t;
            double u = -1;
            double v = -1;
            // Only the spline of the edge passed in is tried. A hit fixes one parameter at its
            // boundary value and sets the other to the spline parameter t, following GetPoint3D's
            // layout: MinU at v = 0, MaxU at v = 1, MinV at u = 0, MaxV at u = 1.
            if (edge == EdgeMinUDir && (isOnSpline = _edgeSplineMinUDir.IsPointOnSpline(pointOnEdge, out t, tolerance)))
            {
                u = t;
                v = 0;
            }
            else if (edge == EdgeMaxUDir && (isOnSpline = _edgeSplineMaxUDir.IsPointOnSpline(pointOnEdge, out t, tolerance)))
            {
                u = t;
                v = 1;
            }
            else if (edge == EdgeMinVDir && (isOnSpline = _edgeSplineMinVDir.IsPointOnSpline(pointOnEdge, out t, tolerance)))
            {
                u = 0;
                v = t;
            }
            else if (edge == EdgeMaxVDir && (isOnSpline = _edgeSplineMaxVDir.IsPointOnSpline(pointOnEdge, out t, tolerance)))
            {
                u = 1;
                v = t;
            }

            // When the point is on the spline, the || stops before GetUVAtPoint and the u and v
            // from above are kept. Otherwise GetUVAtPoint replaces them, and even a failed search
            // is accepted when its error is under 200 times the snap tolerance. If all tests fail,
            // n stays the zero vector.
            if (isOnSpline || GetUVAtPoint(pointOnEdge, tolerance * 10.0, out u, out v, out double error, out _) || error < tolerance * 200)
            {
                n = GetNormal(u, v, true, pointOnEdge);
            }
            // With ignoreOutside the normal is returned as computed; otherwise
            // Face.GetOutsideNormal adjusts it.
            return ignoreOutside ? n : Face.GetOutsideNormal(n);
        }

        public override void CreateCopy(Face newFace, TransformationInfo transInfo, ICopyMappings edgeMap)
        {
            // The copy takes the mapped edges from edgeMap, not the originals, so it refers to the
            // new face's topology.
            var copy = new Surface4Edges
            {
                Face = newFace,
                InternalBoundaries = newFace.InternalBoundaries,
                CountU = CountU,
                CountV = CountV,
                EdgeMinUDir = edgeMap.GetCopy(EdgeMinUDir),
                EdgeMaxUDir = edgeMap.GetCopy(EdgeMaxUDir),
                EdgeMinVDir = edgeMap.GetCopy(EdgeMinVDir),
                EdgeMaxVDir = edgeMap.GetCopy(EdgeMaxVDir),
            };
            newFace.Geometry = copy;
            // When the original has internal boundaries and the new face has a surface, the list
            // is replaced by the new surface's curve references whose curve names match. A name
            // that matches several references adds each of them.
            if (InternalBoundaries != null && newFace.Surface != null && InternalBoundaries.Any())
            {
                copy.InternalBoundaries.Clear();
                foreach (CurveReference cb in InternalBoundaries)
                {
                    copy.InternalBoundaries.AddRange(newFace.Surface.CurveReferences.Where(cr => cr.Curve.Name == cb.Curve.Name));
                }
            }

            // The splines are copied with the transformation and bound to the copied edges;
            // Create_Core is not run for the copy.
            copy._edgeSplineMinUDir.CopyFrom(_edgeSplineMinUDir, copy.EdgeMinUDir, transInfo);
            copy._edgeSplineMaxUDir.CopyFrom(_edgeSplineMaxUDir, copy.EdgeMaxUDir, transInfo);
            copy._edgeSplineMinVDir.CopyFrom(_edgeSplineMinVDir, copy.EdgeMinVDir, transInfo);
            copy._edgeSplineMaxVDir.CopyFrom(_edgeSplineMaxVDir, copy.EdgeMaxVDir, transInfo);
            // The mesh is copied only when it is a MeshUV.
            if (Mesh is MeshUV meshUV)
            {
                copy.Mesh = meshUV.CreateCopy(copy, transInfo);
            }
        }
    }
}
