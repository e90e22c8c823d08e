/*
 * Builds a three-sided surface patch from the first three edges of a face, treating it as a quad
 * with one side collapsed. One edge becomes the min-U side, its neighbours the min-V and max-V
 * sides, and their shared vertex a degenerated max-U edge. Create_Core picks the roles, sets UV
 * co-edges, samples the edges into a MeshUV, stores one EdgeSpline per side and fits a cubic
 * NurbsSurface to the mesh. GetPoint3D blends two curves built from the splines and mesh; the
 * normal methods difference it, and CreateCopy carries edges, splines, mesh and NURBS to a
 * transformed face.
 */
using System;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.NurbsLib;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class Surface3Edges : SurfacePatch
    {
        /// <summary>
        /// Set only by CreateNurbsSurface when the mesh has more than three lines in each
        /// direction.
        /// </summary>
        public NurbsSurface NurbsSurface { get; set; }
        //--- At rules directions
        // The SurfaceGeometry of this surface patch is described by the edges directly instead of control points
        public Edge EdgeMinUDir { get; private set; }
        public Edge EdgeMaxUDir { get; private set; }
        public Edge EdgeMinVDir { get; private set; }
        public Edge EdgeMaxVDir { get; private set; }
        //--- End

        public readonly EdgeSpline _edgeSplineMinUDir = new EdgeSpline();
        public readonly EdgeSpline _edgeSplineMaxUDir = new EdgeSpline();
        public readonly EdgeSpline _edgeSplineMinVDir = new EdgeSpline();
        public readonly EdgeSpline _edgeSplineMaxVDir = new EdgeSpline();
        //----------
        public Surface3Edges()
        {
            EdgeMaxVDir = null;
            EdgeMinVDir = null;
            EdgeMaxUDir = null;
            EdgeMinUDir = null;
        }
        //----------
        
        protected override void Create_Core()
        {
            MeshUV mesh = new MeshUV(this);
            Mesh = mesh;

            Face.CreateCoEdges();
            if (CountU <= 2 || CountV <= 2)
            {
                return;
            }

            // Only the first three Face.Edges entries are read, so at least three are required;
            // lengths are measured in each edge's T parameter.
            Edge e0 = Face.Edges[0];
            Edge e1 = Face.Edges[1];
            Edge e2 = Face.Edges[2];

            double l0 = e0.GetTParameterLength();
            double l1 = e1.GetTParameterLength();
            double l2 = e2.GetTParameterLength();

            // looking for two sides being equal and much longer than the third, leading to choising this edge as EdgeMinUDir.
            bool setMinUDirEdge = false;

            // Example: l0 = 1, l1 = 20, l2 = 21 passes, since 1 is below 2 and 2.1 and |1 - 20/21|
            // ≈ 0.05 < 0.1, making e0 EdgeMinUDir. Only the first branch whose length test passes
            // is tried; if its ratio test fails, the angle rule below decides.
            if (l0 < l1 / 10.0 && l0 < l2 / 10.0)
            {
                if (Math.Abs(1 - l1 / l2) < 0.1)
                {
                    setMinUDirEdge = true;
                    EdgeMinUDir = e0;
                    // In a three-edge loop the neighbour meeting EdgeMinUDir at its Start becomes
                    // EdgeMinVDir and the other EdgeMaxVDir; every branch below uses the same
                    // rule.
                    if (EdgeMinUDir.GetCommonVertex(e1) == EdgeMinUDir.Start)
                    {
                        EdgeMinVDir = e1;
                        EdgeMaxVDir = e2;
                    }
                    else
                    {
                        EdgeMinVDir = e2;
                        EdgeMaxVDir = e1;
                    }
                }
            }
            else if (l1 < l0 / 10.0 && l1 < l2 / 10.0)
            {
                if (Math.Abs(1 - l0 / l2) < 0.1)
                {
                    setMinUDirEdge = true;
                    EdgeMinUDir = e1;
                    if (EdgeMinUDir.GetCommonVertex(e2) == EdgeMinUDir.Start)
                    {
                        EdgeMinVDir = e2;
                        EdgeMaxVDir = e0;
                    }
                    else
                    {
                        EdgeMinVDir = e0;
                        EdgeMaxVDir = e2;
                    }
                }
            }
            else if (l2 < l0 / 10.0 && l2 < l1 / 10.0)
            {
                if (Math.Abs(1 - l0 / l1) < 0.1)
                {
                    setMinUDirEdge = true;
                    EdgeMinUDir = e2;
                    if (EdgeMinUDir.GetCommonVertex(e1) == EdgeMinUDir.Start)
                    {
                        EdgeMinVDir = e1;
                        EdgeMaxVDir = e0;
                    }
                    else
                    {
                        EdgeMinVDir = e0;
                        EdgeMaxVDir = e1;
                    }
                }
            }

            // Without such a short edge, the pair with the largest SmallestAngleBetween value is
            // found and the third edge becomes EdgeMinUDir; ties go to the earlier test, a0 before
            // a1 before a2.
            if (!setMinUDirEdge)
            {
                double a0 = e0.SmallestAngleBetween(e1);
                double a1 = e1.SmallestAngleBetween(e2);
                double a2 = e2.SmallestAngleBetween(e0);
                if (a0 >= a1 && a0 >= a2)
                {
                    EdgeMinUDir = e2;
                    if (EdgeMinUDir.GetCommonVertex(e1) == EdgeMinUDir.Start)
                    {
                        EdgeMinVDir = e1;
                        EdgeMaxVDir = e0;
                    }
                    else
                    {
                        EdgeMinVDir = e0;
                        EdgeMaxVDir = e1;
                    }
                }
                else if (a1 >= a0 && a1 >= a2)
                {
                    EdgeMinUDir = e0;
                    if (EdgeMinUDir.GetCommonVertex(e1) == EdgeMinUDir.Start)
                    {
                        EdgeMinVDir = e1;
                        EdgeMaxVDir = e2;
                    }
                    else
                    {
                        EdgeMinVDir = e2;
                        EdgeMaxVDir = e1;
                    }
                }
                else if (a2 >= a0 && a2 >= a1)
                {
                    EdgeMinUDir = e1;
                    if (EdgeMinUDir.GetCommonVertex(e2) == EdgeMinUDir.Start)
                    {
                        EdgeMinVDir = e2;
                        EdgeMaxVDir = e0;
                    }
                    else
                    {
                        EdgeMinVDir = e0;
                        EdgeMaxVDir = e2;
                    }
                }
            }
            // If no branch assigned the V edges, the method stops with the mesh constructed but
            // not created.
            if (EdgeMinVDir == null || EdgeMaxVDir == null) return;

            // v0 is the corner between the min-U and min-V sides, v1 the apex shared by both V
            // sides where the patch collapses, v2 the corner between the min-U and max-V sides.
            Vertex v0 = EdgeMinUDir.GetCommonVertex(EdgeMinVDir);
            Vertex v1 = EdgeMinVDir.GetCommonVertex(EdgeMaxVDir);
            Vertex v2 = EdgeMinUDir.GetCommonVertex(EdgeMaxVDir);

            CreateRefCoEdges(v0, v1);

            //---
            mesh.Create(CountU, CountV);
            // The min-V edge from v0 to v1 fills the first V line, the max-V edge from v2 to v1
            // the last, and the min-U edge from v0 to v2 the first U line, so u runs from v0 to v2
            // and v = 1 is the apex.
            EdgeMinVDir.GetMeshLineGeometry(mesh.MeshLinesVDir[0], v0, v1, false);
            EdgeMaxVDir.GetMeshLineGeometry(mesh.MeshLinesVDir[CountU - 1], v2, v1, false);
            EdgeMinUDir.GetMeshLineGeometry(mesh.MeshLinesUDir[0], v0, v2, true);

            // -- Directions must be updated before degenerated edge is created, because it uses the directions for the direction vektor associated with it.
            mesh.UpdateDirectionVectors();
            // --
            _edgeSplineMinVDir.Set(EdgeMinVDir, v0, v1);
            // The max-V spline runs from v2 to v1 like its mesh line, so both V splines share the
            // direction towards the apex; CreateDegeneratedEdge reads them, so they are set first.
            _edgeSplineMaxVDir.Set(EdgeMaxVDir, v2, v1);
            _edgeSplineMinUDir.Set(EdgeMinUDir, v0, v2);
            EdgeMaxUDir = CreateDegeneratedEdge(EdgeMinVDir, EdgeMaxVDir);
            // The degenerated edge fills the last U line with the single vertex v1.
            EdgeMaxUDir.GetMeshLineGeometry(mesh.MeshLinesUDir[CountV - 1], v1, v1, true);
            _edgeSplineMaxUDir.Set(EdgeMaxUDir);
           
            // Interpolation fills the interior before CreateNurbsSurface reads the mesh lines, and
            // the 3D mesh is built last.
            mesh.Interpolate();

            CreateNurbsSurface();
            
            mesh.CreateMesh3D();
        }

        //--------------------------------------------------
        private void CreateNurbsSurface()
        {
            // Without a MeshUV nothing is fitted and any earlier NurbsSurface is kept.
            MeshUV mesh = Mesh as MeshUV;
            if (mesh == null) return;
            // One row per U line and one column per V line; row i holds the points of U line i,
            // each with weight 1.
            MatrixPoint4D points = new MatrixPoint4D(mesh.MeshLinesUDir.Count, mesh.MeshLinesVDir.Count);
            for (int i = 0; i < mesh.MeshLinesUDir.Count; i++)
            {
                MeshLine meshLine = mesh.MeshLinesUDir[i];
                for (int j = 0; j < meshLine.Points.Count; j++)
                {
                    Point3D p = meshLine.Points[j].Point;
                    points[i, j].SetPoint4D(p.X, p.Y, p.Z, 1);
                }
            }
            // Cubic interpolation in both directions needs at least four points each way, so
            // smaller grids leave NurbsSurface unchanged.
            if (points.CountRows > 3 && points.CountColumns > 3)
            {
                NurbsSurface = new NurbsSurface();
                NurbsSurface.GlobalInterpolate(points, 3, 3);
            }
        }
        //-- Help functions
        private void CreateRefCoEdges(Vertex v0, Vertex v1)
        {
            // Each Reverse flag depends only on where v0 and v1 lie, so the orientation holds
            // whichever way an edge was drawn; the UV ends run (0,1) to (0,0) to (1,0) and (1,1)
            // to (0,1), the gap from (1,0) to (1,1) being the collapsed apex side.
            RefCoEdge coEdgeMinU = new RefCoEdge { SurfaceEdge = EdgeMinUDir, SurfaceFace = Face };
            EdgeMinUDir.AddCoEdge(coEdgeMinU);
            if (EdgeMinUDir.Start == v0)
                coEdgeMinU.Reverse = true;
            coEdgeMinU.StartPoint = new PointUV(0, 1);
            coEdgeMinU.EndPoint = new PointUV(0, 0);

            RefCoEdge coEdgeMinV = new RefCoEdge { SurfaceEdge = EdgeMinVDir, SurfaceFace = Face };
            EdgeMinVDir.AddCoEdge(coEdgeMinV);
            if (EdgeMinVDir.End == v0)
                coEdgeMinV.Reverse = true;
            coEdgeMinV.StartPoint = new PointUV(0, 0);
            coEdgeMinV.EndPoint = new PointUV(1, 0);

            RefCoEdge coEdgeMaxV = new RefCoEdge { SurfaceEdge = EdgeMaxVDir, SurfaceFace = Face };
            EdgeMaxVDir.AddCoEdge(coEdgeMaxV);
            if (EdgeMaxVDir.End == v1)
                coEdgeMaxV.Reverse = true;
            coEdgeMaxV.StartPoint = new PointUV(1, 1);
            coEdgeMaxV.EndPoint = new PointUV(0, 1);
        }

        //---------
        public Edge CreateDegeneratedEdge(Edge eMinVDir, Edge eMaxVDir)
        {
            Edge e = Edge.CreateDegeneratedEdge(eMaxVDir.GetCommonVertex(eMinVDir));
            Point3D p0 = _edgeSplineMinVDir.GetPoint3D(0.95);
            Point3D p1 = _edgeSplineMaxVDir.GetPoint3D(0.95);
            Vector3DS v = (Vector3DS)(p1 - p0);
            v.Normalize();
            e.SetDegeneratedDirectionVector(v);
            return e;
        }

        /// <summary>
        /// Throws when Mesh is not a MeshUV. p1 lies on the min-U side at u and p3 on the
        /// degenerated max-U side at u; two curves between them come from CreateRuledByOffsetEdge
        /// using the end direction vectors and points of the first and last V mesh lines. Each
        /// curve is sampled at fraction v of its length and the two points are blended linearly in
        /// u, so u = 0.25 gives 0.75 of the first plus 0.25 of the second. Both curves are rebuilt
        /// on every call.
        /// </summary>
        public override Point3D GetPoint3D(double u, double v)
        {
            MeshUV mesh = Mesh as MeshUV;
            if (mesh == null) throw new Exception("No mesh on face " + Face.Name);
            Spline3D fromSpline = new Spline3D();
            Spline3D toSpline = new Spline3D();
            Point3D p2, p1 = _edgeSplineMinUDir.GetPoint3D(u); ;
            Point3D p3 = _edgeSplineMaxUDir.GetPoint3D(u);

            Vector3D v0 = mesh.MeshLinesVDir[0].Points[0].DirV;
            Vector3D v1 = mesh.MeshLinesVDir[0].Points[CountV - 1].DirV;
            SurfacePatch.CreateRuledByOffsetEdge(fromSpline, p1, p3, v0, v1, mesh.MeshLinesVDir[0].Points, 1.0);


            v0 = mesh.MeshLinesVDir[CountU - 1].Points[0].DirV;
            v1 = mesh.MeshLinesVDir[CountU - 1].Points[CountV - 1].DirV;
            SurfacePatch.CreateRuledByOffsetEdge(toSpline, p1, p3, v0, v1, mesh.MeshLinesVDir[CountU - 1].Points, 1.0);

            p1 = fromSpline.GetPoint3D(v * fromSpline.Length);
            p2 = toSpline.GetPoint3D(v * toSpline.Length);
            return Vector3DHelper.Point3D(Vector3DHelper.Vector3D(p1) * (1 - u) + Vector3DHelper.Vector3D(p2) * u);
        }

        /// <summary>
        /// Normal by finite differences with step 0.00001, crossing one vector along u with one
        /// along v; any pointAtUV passed in is overwritten with the point evaluated at (u, v).
        /// </summary>
        public override Vector3D GetNormal(double u, double v, bool ignoreOutside = false, Point3D? pointAtUV = null)
        {
            pointAtUV = GetPoint3D(u, v);
            Point3D p0, p1, p2, p3;
            // Near the apex every u maps to nearly the same point, so the vectors instead run from
            // the point to the u = 0 and u = 1 sides just below v = 1.
            if (v > 0.99999)
            {
                p1 = pointAtUV.Value; p0 = GetPoint3D(0, 0.99999);
                p3 = pointAtUV.Value; p2 = GetPoint3D(1, 0.99999);
            }
            else
            {
                // A forward difference is used only at the very start of u and a backward one
                // elsewhere; the operand order keeps both vectors pointing towards increasing u
                // and v.
                if (u < 0.00001)
                {
                    p1 = pointAtUV.Value; p0 = GetPoint3D(u + 0.00001, v);
                }
                else
                {
                    p0 = pointAtUV.Value; p1 = GetPoint3D(u - 0.00001, v);
                }
                if (v < 0.99999)
                {
                    p3 = pointAtUV.Value; p2 = GetPoint3D(u, v + 0.00001);
                }
                else
                {
                    p2 = pointAtUV.Value; p3 = GetPoint3D(u, v - 0.00001);
                }
            }
            Vector3D vu = p0 - p1;
            Vector3D vv = p2 - p3;
            Vector3DS n = (Vector3DS)Vector3D.CrossProduct(vu, vv);
            n.Normalize();
            if (ignoreOutside) return n;
            return Face.GetOutsideNormal(n);
        }

        //------
        public override Vector3D GetNormal(Point3D pointOnEdge, Edge edge, bool ignoreOutside = false)
        {
            Vector3D n = new Vector3D();
            bool isOnSpline = false;
            double tolerance = Tolerance.Snap;
            double parameter_t;
            double v = -1;
            double u = -1;
            // EdgeMaxVDir maps to u = 1 with v from its spline, EdgeMinUDir to v = 0 with u from
            // its spline, and EdgeMinVDir to u = 0 with v from its spline. Any other edge, or a
            // point farther than Tolerance.Snap from the chosen spline, falls back to the surface
            // search.
            if (edge == EdgeMaxVDir)
            {
                isOnSpline = _edgeSplineMaxVDir.IsPointOnSpline(pointOnEdge, out parameter_t, tolerance);
                v = parameter_t;
                u = 1.0;
            }
            else if (edge == EdgeMinUDir)
            {
                isOnSpline = _edgeSplineMinUDir.IsPointOnSpline(pointOnEdge, out parameter_t, tolerance);
                v = 0;
                u = parameter_t;
            }
            else if (edge == EdgeMinVDir)
            {
                isOnSpline = _edgeSplineMinVDir.IsPointOnSpline(pointOnEdge, out parameter_t, tolerance);
                v = parameter_t;
                u = 0;
            }
            if (isOnSpline)
            {
                n = GetNormal(u, v, ignoreOutside, pointOnEdge);
            }
            else
            {
                double error;
                // -- Find nearest point on surface
                Point3D closestPoint;
                // The search writes v before u; its result is used if it succeeds within ten snap
                // tolerances or ends within 200, otherwise n stays the zero vector.
                if (GetUVAtPoint(pointOnEdge, tolerance * 10.0, out v, out u, out error, out closestPoint))
                {
                    n = GetNormal(u, v, ignoreOutside, pointOnEdge);
                }
                else if (error < tolerance * 200)
                {
                    n = GetNormal(u, v, ignoreOutside, pointOnEdge);
                }
            }
            // When ignoreOutside is false, the normal from GetNormal(u, v, ...) has already gone
            // through Face.GetOutsideNormal and goes through it again here.
            if (ignoreOutside) return n;
            return Face.GetOutsideNormal(n);
        }

        public override bool IsAtDegeneratedEdge(double u, double v, double tolerance)
        {
            // The degenerated side is the apex row at VMax.
            return Math.Abs(v - VMax) < tolerance;
        }



        public override void CreateCopy(Face newFace, TransformationInfo transInfo, ICopyMappings edgeMap)
        {
            // Counts are copied, the degenerated edge is copied with the transformation and the
            // other three edges are looked up in edgeMap.
            Surface3Edges copy = new Surface3Edges
            {
                Face = newFace,
                InternalBoundaries = newFace.InternalBoundaries,
                CountU = CountU,
                CountV = CountV,
                EdgeMaxUDir = EdgeMaxUDir != null ? EdgeMaxUDir.CopyDegeneratedEdge(newFace.Surface, transInfo) : null,
                EdgeMinUDir = edgeMap.GetCopy(EdgeMinUDir),
                EdgeMaxVDir = edgeMap.GetCopy(EdgeMaxVDir),
                EdgeMinVDir = edgeMap.GetCopy(EdgeMinVDir),
            };
            newFace.Geometry = copy;
            // Internal boundaries are re-matched by curve name against the new surface's curve
            // references, each match being added.
            if (InternalBoundaries != null && newFace.Surface != null && InternalBoundaries.Any())
            {
                copy.InternalBoundaries.Clear();
                foreach (CurveReference cb in InternalBoundaries)
                {
                    foreach (CurveReference internalCBcurveReference in newFace.Surface.CurveReferences)
                    {
                        if (internalCBcurveReference.Curve.Name == cb.Curve.Name)
                        {
                            copy.InternalBoundaries.Add(internalCBcurveReference);
                        }
                    }
                }
            }

            // Splines are copied after the edges because each is tied to the copy's own edge.
            copy._edgeSplineMaxUDir.CopyFrom(_edgeSplineMaxUDir, copy.EdgeMaxUDir, transInfo);
            copy._edgeSplineMinUDir.CopyFrom(_edgeSplineMinUDir, copy.EdgeMinUDir, transInfo);
            copy._edgeSplineMaxVDir.CopyFrom(_edgeSplineMaxVDir, copy.EdgeMaxVDir, transInfo);
            copy._edgeSplineMinVDir.CopyFrom(_edgeSplineMinVDir, copy.EdgeMinVDir, transInfo);
            if (Mesh is MeshUV)
            {
                copy.Mesh = (Mesh as MeshUV).CreateCopy(copy, transInfo);
            }
            // The copy keeps a null NurbsSurface when this patch has none.
            if (NurbsSurface != null)
            {
                copy.NurbsSurface = NurbsSurface.CreateCopy(transInfo);
            }
        }
        

    }
}
