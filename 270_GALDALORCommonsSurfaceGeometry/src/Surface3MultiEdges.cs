/*
 * Builds a triangular surface patch whose face has one edge on the U-minimum side and two chains
 * of edges meeting at a shared apex, and evaluates points and normals on it. Create_Core splits
 * the face's sorted edges into the three role lists, attaches co-edges, fills three boundary mesh
 * lines from the edges and fits an edge spline per side. It then collapses the fourth side into a
 * degenerate edge at the apex before the mesh interior is interpolated. GetPoint3D and GetNormal
 * read the mesh and the four splines that Create_Core left behind, and CreateCopy rebuilds those
 * same fields on another face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Weldetec;
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class Surface3MultiEdges : SurfacePatch
    {
        /// <summary>
        /// Filled by GroupEdgesIntoThreeGroups with just the last sorted edge; it is kept as a list
        /// so SetCoEdges, the multi-edge spline and the mesh helper treat it like the other sides.
        /// </summary>
        public List<Edge> EdgeListMinUDir { get; } = new List<Edge>();
        /// <summary>
        /// The second group from AreEdgesFormingSliverTriangle, reversed; its last edge shares the
        /// apex vertex with EdgeListMaxVDir[0].
        /// </summary>
        public List<Edge> EdgeListMinVDir { get; } = new List<Edge>();

        /// <summary>
        /// Degenerate edge collapsed onto the apex vertex; it stays null if Create_Core returns
        /// early, which CreateCopy allows for with a null-conditional copy.
        /// </summary>
        public Edge EdgeMaxUDir { get; private set; }

        /// <summary>
        /// The first group from AreEdgesFormingSliverTriangle, reversed; its last edge meets the
        /// U-min edge.
        /// </summary>
        public List<Edge> EdgeListMaxVDir { get; } = new List<Edge>();

        /// <summary>
        /// Boundary splines that GetPoint3D and GetNormal evaluate; the U-max one is a plain
        /// EdgeSpline because it is built from the single degenerate edge.
        /// </summary>
        private readonly MultiEdgeSpline _edgeSplineMinUDir = new MultiEdgeSpline();
        private readonly EdgeSpline _edgeSplineMaxUDir = new EdgeSpline();
        private readonly MultiEdgeSpline _edgeSplineMinVDir = new MultiEdgeSpline();
        private readonly MultiEdgeSpline _edgeSplineMaxVDir = new MultiEdgeSpline();

        #region Public methods
        /// <summary>
        /// Order matters: grouping fills the role lists, the count check stops before any mesh is
        /// assigned, co-edges and boundary mesh lines need the corner vertices, and the degenerate
        /// edge needs the two side splines already set.
        /// </summary>
        protected override void Create_Core()
        {
            List<Edge> _edgesSorted = Face.GetEdgesSorted();
            var edgesGrouped = GroupEdgesIntoThreeGroups(_edgesSorted);
            if (!edgesGrouped)
                return;

            // Returns with the role lists filled but without creating a mesh or co-edges.
            if (CountU <= 2 || CountV <= 2)
                return;
            int edgeCount = Face.Edges.Count;
            var meshUV = new MeshUV(this);
            Mesh = meshUV;

            Face.CreateCoEdges();

            // Same edge as EdgeListMinUDir[0], because grouping only succeeds when the sorted list
            // holds every face edge.
            var edgeMinUDir = _edgesSorted[edgeCount - 1];
            // Three corners: the U-min/V-min corner, the apex where the two chains meet, and the
            // corner where the V-max chain rejoins the U-min edge.
            var vertexMinUDirMinVDirMin = edgeMinUDir.GetCommonVertex(EdgeListMinVDir[0]);
            var vertexMinVDirMin = EdgeListMinVDir[EdgeListMinVDir.Count - 1].GetCommonVertex(EdgeListMaxVDir[0]);
            var vertexMinVDirMax = EdgeListMaxVDir[EdgeListMaxVDir.Count - 1].GetCommonVertex(edgeMinUDir);

            // Each list gets co-edges chained from the given vertex, which is the one its own last
            // edge touches.
            SetCoEdges(EdgeListMinUDir, vertexMinUDirMinVDirMin);
            SetCoEdges(EdgeListMinVDir, vertexMinVDirMin);
            SetCoEdges(EdgeListMaxVDir, vertexMinVDirMax);

            // Each edge contributes CountU points and neighbouring edges share an end point, so n
            // edges give CountU*n-(n-1), e.g. CountU 10 on one edge gives 10; the result is capped
            // at 100.
            int countMeshU = CountU * EdgeListMinUDir.Count - (EdgeListMinUDir.Count - 1);
            countMeshU = Math.Min(100, countMeshU);
            // V uses the longer of the two chains so both fit on one grid, e.g. CountV 10 with
            // chains of 2 and 3 edges gives max(19, 28) = 28.
            int countMeshV = Math.Max(CountV * EdgeListMaxVDir.Count - (EdgeListMaxVDir.Count - 1), CountV * EdgeListMinVDir.Count - (EdgeListMinVDir.Count - 1));
            countMeshV = Math.Min(100, countMeshV);

            meshUV.Create(countMeshU, countMeshV);

            SurfacePatchMultiEdgeHelper.GetMeshPointsFromEdgeList(meshUV.MeshLinesVDir[0], vertexMinUDirMinVDirMin, EdgeListMinVDir, false);
            SurfacePatchMultiEdgeHelper.GetMeshPointsFromEdgeList(meshUV.MeshLinesVDir[countMeshU - 1], vertexMinVDirMax, EdgeListMaxVDir, false);
            SurfacePatchMultiEdgeHelper.GetMeshPointsFromEdgeList(meshUV.MeshLinesUDir[0], vertexMinUDirMinVDirMin, EdgeListMinUDir, true);

            meshUV.UpdateDirectionVectors();

            // These splines must be set before CreateDegeneratedEdge, which samples the two side
            // splines.
            _edgeSplineMinVDir.Set(EdgeListMinVDir, vertexMinUDirMinVDirMin, vertexMinVDirMin);
            _edgeSplineMaxVDir.Set(EdgeListMaxVDir, vertexMinVDirMax, vertexMinVDirMin);
            _edgeSplineMinUDir.Set(EdgeListMinUDir, vertexMinUDirMinVDirMin, vertexMinVDirMax);

            // The fourth side has no face edge, so a degenerate edge at the apex supplies the last
            // U line, with both ends at that one vertex.
            EdgeMaxUDir = CreateDegeneratedEdge(vertexMinVDirMin);
            EdgeMaxUDir.GetMeshLineGeometry(meshUV.MeshLinesUDir[countMeshV - 1], vertexMinVDirMin, vertexMinVDirMin,
                bDirU: true);
            _edgeSplineMaxUDir.Set(EdgeMaxUDir);

            // Interior points are interpolated only after all four boundary lines and their
            // direction vectors exist.
            meshUV.Interpolate();
            meshUV.CreateMesh3D();
        }

        /// <summary>
        /// Gives the collapsed edge a unit direction from the V-min spline to the V-max spline,
        /// both sampled at parameter 0.95; both splines were set with the apex as their second
        /// vertex.
        /// </summary>
        private Edge CreateDegeneratedEdge(Vertex commonVertex)
        {
            Edge edge = Edge.CreateDegeneratedEdge(commonVertex);

            var ptMin = _edgeSplineMinVDir.GetPoint3D(0.95);
            Vector3DS direction = _edgeSplineMaxVDir.GetPoint3D(0.95) - ptMin;
            direction.Normalize();

            edge.SetDegeneratedDirectionVector(direction);
            return edge;
        }

        /// <summary>
        /// Adds one co-edge per edge, walking the list from its last edge back to the first.
        /// vertexEndLast tracks the vertex the next earlier edge must share; an edge whose Start
        /// equals it is flagged Reverse and the walk moves on to its End, otherwise to its Start.
        /// Each edge gets an equal 1/n slice of u on the line v = 1, e.g. with 3 edges the last
        /// spans 1 to 2/3, the middle 2/3 to 1/3 and the first 1/3 to 0.
        /// </summary>
        private void SetCoEdges(List<Edge> edges, Vertex endVertex)
        {
            var coEdge = new RefCoEdge { SurfaceEdge = edges[edges.Count - 1], SurfaceFace = Face };
            edges[edges.Count - 1].AddCoEdge(coEdge);
            var vertexEndLast = edges[edges.Count - 1].Start;
            if (edges[edges.Count - 1].Start == endVertex)
            {
                coEdge.Reverse = true;
                vertexEndLast = edges[edges.Count - 1].End;
            }

            coEdge.StartPoint = new PointUV(1, 1);
            coEdge.EndPoint = new PointUV(1 - 1.0/edges.Count, 1);

            if (edges.Count > 1)
            {
                for (var i = edges.Count - 2; i >= 0; i--)
                {
                    var edge = edges[i];
                    
                    coEdge = new RefCoEdge { SurfaceEdge = edge, SurfaceFace = Face };
                    edge.AddCoEdge(coEdge);

                    if (edge.Start == vertexEndLast)
                    {
                        coEdge.Reverse = true;
                        vertexEndLast = edge.End;
                    }
                    else
                    {
                        vertexEndLast = edge.Start;
                    }

                    coEdge.StartPoint = new PointUV(1 - ((edges.Count - 1 - i)*1.0) / edges.Count, 1);
                    coEdge.EndPoint = new PointUV(1 - ((edges.Count - i)*1.0) / edges.Count, 1);
                }
            }
        }

        /// <summary>
        /// Succeeds only when the sorted list holds every face edge and
        /// AreEdgesFormingSliverTriangle yields exactly two groups. Both groups are reversed before
        /// being appended, and the last sorted edge becomes the U-min side; on failure the role
        /// lists are left untouched.
        /// </summary>
        private bool GroupEdgesIntoThreeGroups(List<Edge> edgesSorted)
        {
            if (edgesSorted.Count != Face.Edges.Count)
                return false;

            List<List<Edge>> edgesTogether;
            Surface.AreEdgesFormingSliverTriangle(edgesSorted, out edgesTogether);
            if (edgesTogether.Count != 2)
                return false;

            edgesTogether[0].Reverse();
            EdgeListMaxVDir.AddRange(edgesTogether[0]);
            edgesTogether[1].Reverse();
            EdgeListMinVDir.AddRange(edgesTogether[1]);
            EdgeListMinUDir.Add(edgesSorted.Last());

            return true;
        }

        /// <summary>
        /// Steps cyclically through face edge indices, e.g. with 4 edges IncrementIndex(3) is 0 and
        /// DecrementIndex(0) is 3.
        /// </summary>
        private int IncrementIndex(int i)
        {
            if (i == Face.Edges.Count - 1)
                return 0;
            else
                return i + 1;
        }
        private int DecrementIndex(int i)
        {
            if (i == 0)
                return Face.Edges.Count - 1;
            else
                return i - 1;
        }

        #endregion

        #region Get function

        /// <summary>
        /// Falls back to a default point when Mesh is not a MeshUV.
        /// </summary>
        public override Point3D GetPoint3D(double u, double v)
        {
            var meshUV = Mesh as MeshUV;
            if (meshUV == null)
                return new Point3D();

            return GetPoint3DUsing3RuleCurves(meshUV, u, v, _edgeSplineMinUDir, _edgeSplineMaxUDir, _edgeSplineMinVDir, _edgeSplineMaxVDir);
        }

        /// <summary>
        /// Builds one cubic spline between the U-min and U-max boundary points at u and one between
        /// the V-min and V-max boundary points at v. End tangents come from GetDirectionVector,
        /// given each spline's own tangent together with corner direction vectors blended linearly
        /// by u and v. The point returned is read from the V spline at arc length u times its
        /// length, e.g. u 0.5 on a spline of length 8 evaluates at 4.
        /// </summary>
        internal static Point3D GetPoint3DUsing3RuleCurves(MeshUV meshUV, double u, double v, EdgeSpline edgeSplineUMin, EdgeSpline edgeSplineUMax, EdgeSpline edgeSplineVMin, EdgeSpline edgeSplineVMax)
        {
            var splineMinU = new Spline3D();
            var splineMaxU = new Spline3D();
         
            Vector3D? dirMinLeft;
            Point3D pointMinLeft = edgeSplineUMin.GetPoint3D(u, out dirMinLeft);
            Vector3D? dirMinRight;
            Point3D pointMinRight = edgeSplineUMax.GetPoint3D(u, out dirMinRight);
            // Corner mesh points at the start of the first and last V lines; their DirV is blended
            // by u and their DirU by v, e.g. u 0.25 takes 75% of left and 25% of right.
            var left = meshUV.MeshLinesVDir[0].Points[0];
            var right = meshUV.MeshLinesVDir.Last().Points[0];
            var dirLeft = left.DirV*(1 - u) + right.DirV*u;
            var pUV = left.DirU*(1 - v) + right.DirU*v;
            dirLeft = GetDirectionVector(dirLeft, pUV, dirMinLeft);

            var leftMax = meshUV.MeshLinesVDir[0].Points.Last();
            var rightMax = meshUV.MeshLinesVDir.Last().Points.Last();
            var dirRight = leftMax.DirV*(1 - u) + rightMax.DirV*u;
            var pUVMax = leftMax.DirU*(1 - v) + rightMax.DirU*v;
            dirRight = GetDirectionVector(dirRight, pUVMax, dirMinRight);

            var ptsX = new List<Point3D>
                {
                    pointMinLeft, pointMinRight
                };

            splineMinU.Create(ptsX, null, dirLeft, dirRight, EnumSplineType.Cubic);

            Vector3D? dirMinBottom;
            var pointMinBottom = edgeSplineVMin.GetPoint3D(v, out dirMinBottom);
            Vector3D? dirMinTop;
            var pointMinTop = edgeSplineVMax.GetPoint3D(v, out dirMinTop);

            var bottom = meshUV.MeshLinesUDir[0].Points[0];
            var top = meshUV.MeshLinesUDir.Last().Points[0];
            var dirBottom = bottom.DirV*(1 - u) + top.DirV*u;
            pUV = bottom.DirU*(1 - v) + top.DirU*v;
            dirBottom = GetDirectionVector(pUV, dirBottom, dirMinBottom);

            var bottomMax = meshUV.MeshLinesUDir[0].Points.Last();
            var topMax = meshUV.MeshLinesUDir.Last().Points.Last();
            var dirTop = bottomMax.DirV*(1 - u) + topMax.DirV*u;
            pUVMax = bottomMax.DirU*(1 - v) + topMax.DirU*v;
            dirTop = GetDirectionVector(pUVMax, dirTop, dirMinTop);

            var ptsY = new List<Point3D>
                {
                    pointMinBottom, pointMinTop
                };

            // Both V boundary splines were set with the apex as their second vertex, so their
            // points can coincide; within snap tolerance a degenerate spline at that point
            // replaces the cubic.
            var dist = ptsY[0] - ptsY[1];
            if (dist.LengthSquared > Tolerance.SnapSquared)
            {
                splineMaxU.Create(ptsY, null, dirBottom, dirTop, EnumSplineType.Cubic);

            }
            else
            {
                //create vertex face
                splineMaxU.CreateDegenerated(ptsY[0], new Vector3D());
            }
            return Vector3DHelper.Point3D(Vector3DHelper.Vector3D(splineMaxU.GetPoint3D(u*splineMaxU.Length)));
        }

        #endregion

        /// <summary>
        /// Locates the edge's role list, projects the point onto that side's spline within snap
        /// tolerance and pins the other parameter: u = 1 for the V-max chain, v = 0 for the U-min
        /// edge, u = 0 for the V-min chain. The degenerate U-max edge is in none of the lists, so a
        /// point on it goes to the UV search.
        /// </summary>
        public override Vector3D GetNormal(Point3D pointOnEdge, Edge edge, bool ignoreOutside = false)
        {
            Vector3D normal = new Vector3D();
            bool  found = false;
            double seachTol = Tolerance.Snap;

            double paramEdge;

            double u = -1.0;
            double v = -1.0;

            if (EdgeListMaxVDir.Contains(edge))
            {
                found = _edgeSplineMaxVDir.IsPointOnSpline(pointOnEdge, out paramEdge, seachTol);
                 v = paramEdge;
                u = 1;
            }
            else if (EdgeListMinUDir.Contains(edge))
            {
                found = _edgeSplineMinUDir.IsPointOnSpline(pointOnEdge, out paramEdge, seachTol);
                v = 0;
                u = paramEdge;
            }
            else if (EdgeListMinVDir.Contains(edge))
            {
                found = _edgeSplineMinVDir.IsPointOnSpline(pointOnEdge, out paramEdge, seachTol);
                v = paramEdge;
                u = 0;
            }

            if (found)
            {
                normal = GetNormal(u, v, ignoreOutside, pointOnEdge);
            }
            else 
            {
                double dist;
                Point3D point;
                // Fallback search within ten times snap; if it fails but came within 200 times
                // snap, its u and v are still used, otherwise the normal stays the zero vector.
                if (GetUVAtPoint(pointOnEdge, seachTol * 10, out v, out u, out dist, out point))
                {
                    normal = GetNormal(u, v, ignoreOutside, pointOnEdge);
                }
                //try to use snap value when first search is too close or have similar value
                else if (dist < seachTol * 200) { normal = GetNormal(u, v, ignoreOutside, pointOnEdge); }
            }

            // Unless ignoreOutside is set, the face decides the outward orientation.
            if (ignoreOutside)
                return normal;

            return Face.GetOutsideNormal(normal);
        }
        
        /// <summary>
        /// Role lists are mapped through edgeMap, while the degenerate edge is recreated by
        /// CopyDegeneratedEdge from the new face's surface and the transform.
        /// </summary>
        public override void CreateCopy(Face newFace, TransformationInfo transInfo, ICopyMappings edgeMap)
        {
            var newSurface = new Surface3MultiEdges   
            {
                Face = newFace,
                InternalBoundaries = newFace.InternalBoundaries,
                CountU = CountU,
                CountV = CountV,
            };

            foreach (var minUEdge in EdgeListMinUDir)
                newSurface.EdgeListMinUDir.Add(edgeMap.GetCopy(minUEdge));

            foreach (var minVEdge in EdgeListMinVDir)
                newSurface.EdgeListMinVDir.Add(edgeMap.GetCopy(minVEdge));

            newSurface.EdgeMaxUDir = EdgeMaxUDir?.CopyDegeneratedEdge(newFace.Surface, transInfo);

            foreach (var maxVEdge in EdgeListMaxVDir)
                newSurface.EdgeListMaxVDir.Add(edgeMap.GetCopy(maxVEdge));

            newFace.Geometry = newSurface;

            // Internal boundaries are replaced by the new surface's curve references whose curve
            // names match an original; every matching reference is added.
            if (InternalBoundaries != null && newFace.Surface != null && InternalBoundaries.Any())
            {
                newSurface.InternalBoundaries.Clear();
                foreach (var curveReference in InternalBoundaries)
                {
                    foreach (var newCurveReference in newFace.Surface.CurveReferences)
                    {
                        if (newCurveReference.Curve.Name == curveReference.Curve.Name)
                        {
                            newSurface.InternalBoundaries.Add(newCurveReference);
                        }
                    }
                }
            }

            // Splines are copied onto the copied edge lists with the transform, and the mesh is
            // copied only when this surface has a MeshUV.
            newSurface._edgeSplineMinUDir.CopyFrom(_edgeSplineMinUDir, newSurface.EdgeListMinUDir, transInfo);
            newSurface._edgeSplineMinVDir.CopyFrom(_edgeSplineMinVDir, newSurface.EdgeListMinVDir, transInfo);
            newSurface._edgeSplineMaxUDir.CopyFrom(_edgeSplineMaxUDir, newSurface.EdgeMaxUDir, transInfo);
            newSurface._edgeSplineMaxVDir.CopyFrom(_edgeSplineMaxVDir, newSurface.EdgeListMaxVDir, transInfo);

            var meshUV = Mesh as MeshUV;
            if (meshUV != null)
                newSurface.Mesh = meshUV.CreateCopy(newSurface, transInfo);
        }
    }
}
