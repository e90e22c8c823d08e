/*
 * Builds a surface patch from a short edge, a long edge and a chain of one or more edges, with the
 * chain and the long edge meeting at an apex vertex where the patch collapses into a degenerated
 * edge. Create_Core sorts the face's edges into these roles and attaches UV co-edges. It then
 * samples the edges into a MeshUV grid and stores one EdgeSpline per side. GetPoint3D, both
 * GetNormal overloads and CreateCopy read those splines, the mesh and _eList once Create_Core or
 * CreateCopy has filled them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class Surface3Curves : SurfacePatch
    {
        // Control Curves in Directions
        public Edge EdgeMinUDir { get; private set; }
        public Edge EdgeMaxUDir { get; private set; }
        public Edge EdgeMinVDir { get; private set; }
        public Edge EdgeMaxVDir { get; private set; }
        //--- End
        private readonly List<Edge> _eList = new List<Edge>();
        /// <summary>
        /// One spline per side of the patch, set in Create_Core from the boundary edges and copied
        /// with a transformation in CreateCopy.
        /// </summary>
        private readonly EdgeSpline _edgeSplineMinUDir = new EdgeSpline();
        private readonly EdgeSpline _edgeSplineMaxUDir = new EdgeSpline();
        private readonly EdgeSpline _edgeSplineMinVDir = new EdgeSpline();
        private readonly EdgeSpline _edgeSplineMaxVDir = new EdgeSpline();
        public List<Edge> EList
        {
            get { return _eList; }
        }
        //----------
        protected override void Create_Core()
        {
            MeshUV mesh = new MeshUV(this);
            Mesh = mesh;
            Face.CreateCoEdges();
            // With two or fewer rows or columns the mesh stays as just constructed and the edge
            // properties, co-edges and splines are left unset.
            if (CountU <= 2 || CountV <= 2)
            {
                return;
            }
            // Short edge must be selected so CoEdges of EdgeMinVDir and EdgeMaxVDir are first 
            int lastIndex = Face.Edges.Count;
            Edge edgeMin = Face.Edges[lastIndex - 1];
            Edge edgeMax = Face.Edges[lastIndex - 2];
            double lengthMinEdge = edgeMin.GetStartPoint().Point3D.DistanceTo(edgeMin.GetEndPoint().Point3D);
            double lengthMaxEdge = edgeMax.GetStartPoint().Point3D.DistanceTo(edgeMax.GetEndPoint().Point3D);
            if (lengthMinEdge > lengthMaxEdge)
            {
                Edge temp = edgeMin;
                edgeMin = edgeMax;
                edgeMax = temp;
            }
            Edge edgeStart;
            Edge edgeEnd;
            // All remaining edges, in Face.Edges order, form the chain of the third side.
            for (int i = 0; i < Face.Edges.Count - 2; i++)
            {
                _eList.Add(Face.Edges[i]);
            }
            edgeStart = _eList[0];
            edgeEnd = _eList[_eList.Count - 1];
            // If edgeStart shares no vertex with edgeMax, the shared vertex is taken from edgeEnd
            // and the list reversed, so the chain always starts at the long edge; commonVertex is
            // the apex where the degenerated edge is placed.
            Vertex commonVertex = edgeStart.GetCommonVertex(edgeMax);
            if (commonVertex == null)
            {
                commonVertex = edgeEnd.GetCommonVertex(edgeMax);
                _eList.Reverse();
                edgeStart = _eList[0];
                edgeEnd = _eList[_eList.Count - 1];
            }
            // v0Min is the corner between the short and long edges, v1Max the corner between the
            // short edge and the far end of the chain.
            Vertex v0Min = edgeMin.GetCommonVertex(edgeMax);
            Vertex v1Max = edgeEnd.GetCommonVertex(edgeMin);
            // EdgeMaxVDir holds only the chain edge at the apex; the co-edges and the max-V spline
            // below use every chain edge.
            EdgeMinUDir = edgeMin; EdgeMinVDir = edgeMax; EdgeMaxVDir = edgeStart;
            RefCoEdge coEdgeMinUDir = new RefCoEdge { SurfaceEdge = EdgeMinUDir, SurfaceFace = Face };
            EdgeMinUDir.AddCoEdge(coEdgeMinUDir);
            if (EdgeMinUDir.Start == v1Max) coEdgeMinUDir.Reverse = true;
            coEdgeMinUDir.StartPoint = new PointUV(0, 1);
            coEdgeMinUDir.EndPoint = new PointUV(0, 0);

            RefCoEdge coEdgeMinVDir = new RefCoEdge { SurfaceEdge = EdgeMinVDir, SurfaceFace = Face };
            EdgeMinVDir.AddCoEdge(coEdgeMinVDir);
            if (EdgeMinVDir.End == v0Min) coEdgeMinVDir.Reverse = true;
            coEdgeMinVDir.StartPoint = new PointUV(0, 0);
            coEdgeMinVDir.EndPoint = new PointUV(1, 0);

            // Each chain edge gets an equal share of the line where the second UV coordinate is 1,
            // the first coordinate falling from 1 to 0 with edgeEnd first: for three edges,
            // edgeEnd gets 1 to 2/3, _eList[1] 2/3 to 1/3 and _eList[0] 1/3 to 0. A single edge
            // gets 1 to 0.
            RefCoEdge coEdgeMaxVDir = new RefCoEdge { SurfaceEdge = edgeEnd, SurfaceFace = Face };
            edgeEnd.AddCoEdge(coEdgeMaxVDir);
            if (edgeEnd.End == commonVertex) coEdgeMaxVDir.Reverse = true;
            coEdgeMaxVDir.StartPoint = new PointUV(1, 1);
            coEdgeMaxVDir.EndPoint = new PointUV(1 - 1 / (double)_eList.Count, 1);
            //--
            Vertex start = edgeEnd.Start;
            if (_eList.Count > 1)
            {
                for (int i = _eList.Count - 2; i >= 0; i--)
                {
                    Edge e = _eList[i];
                    RefCoEdge coE = new RefCoEdge { SurfaceEdge = e, SurfaceFace = Face };
                    e.AddCoEdge(coE);
                    if (e.Start == start)
                    {
                        coE.Reverse = true;
                        start = e.End;
                    }
                    else
                        start = e.Start;
                    coE.StartPoint = new PointUV(1 - (_eList.Count - 1 - i) / (double)_eList.Count, 1);
                    coE.EndPoint = new PointUV(1 - (_eList.Count - i) / (double)_eList.Count, 1);
                }
            }
            //--

            int vCount = CountV * _eList.Count - (_eList.Count - 1);
            //---
            mesh.Create(CountU, vCount);
            // The long edge fills the first V line from v0Min to the apex, the short edge the
            // first U line from v0Min to v1Max, and the chain the last V line starting at v1Max.
            EdgeMinVDir.GetMeshLineGeometry(mesh.MeshLinesVDir[0], v0Min, commonVertex, false);
            EdgeMinUDir.GetMeshLineGeometry(mesh.MeshLinesUDir[0], v0Min, v1Max, true);
            SurfacePatchMultiEdgeHelper.GetMeshPointsFromEdgeList(mesh.MeshLinesVDir[CountU - 1], v1Max, _eList, false);

            // CreateDegeneratedEdge reads the min-V and max-V splines, so those two are set before
            // it is called.
            mesh.UpdateDirectionVectors();
            _edgeSplineMinVDir.Set(EdgeMinVDir, v0Min, commonVertex);
            _edgeSplineMinUDir.Set(EdgeMinUDir, v0Min, v1Max);
            _edgeSplineMaxVDir.Set(_eList, v1Max, commonVertex);
            EdgeMaxUDir = CreateDegeneratedEdge(commonVertex);
            EdgeMaxUDir.GetMeshLineGeometry(mesh.MeshLinesUDir[vCount - 1], commonVertex, commonVertex, true);
            _edgeSplineMaxUDir.Set(EdgeMaxUDir);
            // last points in MeshLinesVDir[CountU - 1] does not necessaire fall on degenerated edge
            double dv = 1.0 / (vCount - 1);
            for (int i = 1; i < vCount - 1; i++)
            {
                double v = dv * i;
                Point3D p = _edgeSplineMaxVDir.GetPoint3D(v);
                mesh.MeshLinesVDir[CountU - 1].Points[i].Point = p;
            }
            // Interpolation and the 3D mesh run last so they see the resampled chain line.
            mesh.Interpolate();
            mesh.CreateMesh3D();
        }

        /// <summary>
        /// Makes a zero-length edge at the apex with a unit direction from the min-V spline point
        /// at 0.95 to the max-V spline point at 0.95, across the patch just short of the apex.
        /// </summary>
        private Edge CreateDegeneratedEdge(Vertex commonVertex)
        {
            Edge e = Edge.CreateDegeneratedEdge(commonVertex);
            Point3D p0 = _edgeSplineMinVDir.GetPoint3D(0.95);
            Point3D p1 = _edgeSplineMaxVDir.GetPoint3D(0.95);
            Vector3DS v = (Vector3DS)(p1 - p0);
            v.Normalize();
            e.SetDegeneratedDirectionVector(v);
            return e;
        }

        /// <summary>
        /// Returns a default Point3D when Mesh is not a MeshUV; otherwise Surface3MultiEdges builds
        /// the point from the mesh and all four side splines.
        /// </summary>
        public override Point3D GetPoint3D(double u, double v)
        {
            MeshUV mesh = Mesh as MeshUV;
            if (mesh == null) return new Point3D();
            return Surface3MultiEdges.GetPoint3DUsing3RuleCurves(mesh, u, v,
                    _edgeSplineMinUDir, _edgeSplineMaxUDir, _edgeSplineMinVDir, _edgeSplineMaxVDir);
        }

        /// <summary>
        /// Normal by finite differences with step 0.00001: one vector along u and one along v are
        /// crossed and normalized. Any pointAtUV passed in is overwritten with the point evaluated
        /// at (u, v).
        /// </summary>
        public override Vector3D GetNormal(double u, double v, bool ignoreOutside = false, Point3D? pointAtUV = null)
        {
            pointAtUV = GetPoint3D(u, v);
            Point3D p0, p1, p2, p3;
            // Near v = 1 every u maps to nearly the apex, so a u difference would be almost zero;
            // instead the vectors run from the point to the u = 0 and u = 1 sides just below it.
            if (v > 0.99999)
            {
                p1 = pointAtUV.Value; p0 = GetPoint3D(0, 0.99999);
                p3 = pointAtUV.Value; p2 = GetPoint3D(1, 0.99999);
            }
            else
            {
                // Backward differences at the upper u end and forward at the lower v end keep
                // samples inside the parameter range; the operand order keeps both vectors
                // pointing towards increasing u and v.
                if (u < 0.99999)
                {
                    p1 = pointAtUV.Value; p0 = GetPoint3D(u + 0.00001, v);
                }
                else
                {
                    p0 = pointAtUV.Value; p1 = GetPoint3D(u - 0.00001, v);
                }
                if (v < 0.00001)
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

        /// <summary>
        /// Chain edges map to u = 1 with v from the max-V spline, EdgeMinUDir to v = 0 with u from
        /// its spline, and EdgeMinVDir to u = 0 with v from its spline. Other edges, and points
        /// farther than Tolerance.Snap from the chosen spline, fall back to a surface search.
        /// </summary>
        public override Vector3D GetNormal(Point3D pointOnEdge, Edge edge, bool ignoreOutside = false)
        {
            Vector3D n = new Vector3D();
            bool isOnSpline = false;
            double tolerance = Tolerance.Snap;
            double parameter_t;
            double v = -1;
            double u = -1;
            if (_eList.Contains(edge))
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
                Point3D closestPoint;
                // The search writes v before u; its result is used if it succeeds within ten snap
                // tolerances or, failing that, ends within 200, otherwise n stays the zero vector.
                if (GetUVAtPoint(pointOnEdge, tolerance * 10d, out v, out u, out error, out closestPoint))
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

        /// <summary>
        /// The degenerated side is the apex row at VMax.
        /// </summary>
        public override bool IsAtDegeneratedEdge(double u, double v, double tolerance)
        {
            return Math.Abs(v - VMax) < tolerance;
        }

        /// <summary>
        /// Builds the patch for a copied face. Counts are copied, the degenerated edge is copied
        /// with the transformation, boundary edges are looked up in edgeMap, and splines and mesh
        /// are copied from this instance.
        /// </summary>
        public override void CreateCopy(Face newFace, TransformationInfo transInfo, ICopyMappings edgeMap)
        {
            Surface3Curves copy = new Surface3Curves
            {
                Face = newFace,
                InternalBoundaries = newFace.InternalBoundaries,
                CountU = CountU,
                CountV = CountV,
                EdgeMaxUDir = EdgeMaxUDir?.CopyDegeneratedEdge(newFace.Surface, transInfo),
                EdgeMinUDir = edgeMap.GetCopy(EdgeMinUDir),
                EdgeMaxVDir = edgeMap.GetCopy(EdgeMaxVDir),
                EdgeMinVDir = edgeMap.GetCopy(EdgeMinVDir),
            };
            // Chain edges with no mapped copy are skipped, so the copy's chain can be shorter.
            foreach (Edge e in _eList)
            {
                Edge replacement;
                if (edgeMap.TryGetCopy(e, out replacement))
                {
                    copy._eList.Add(replacement);
                }
            }
            // Internal boundaries are re-matched by curve name against the new surface's curve
            // references; each matching reference is added, so a repeated name adds several.
            newFace.Geometry = copy;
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

            // Splines are copied after the edges are set because each is tied to the copy's own
            // edges; the max-V spline takes the copied chain.
            copy._edgeSplineMaxUDir.CopyFrom(_edgeSplineMaxUDir, copy.EdgeMaxUDir, transInfo);
            copy._edgeSplineMinUDir.CopyFrom(_edgeSplineMinUDir, copy.EdgeMinUDir, transInfo);
            copy._edgeSplineMaxVDir.CopyFrom(_edgeSplineMaxVDir, copy._eList, transInfo);
            copy._edgeSplineMinVDir.CopyFrom(_edgeSplineMinVDir, copy.EdgeMinVDir, transInfo);
            MeshUV mesh = Mesh as MeshUV;
            if (mesh != null)
            {
                copy.Mesh = mesh.CreateCopy(copy, transInfo);
            }
        }
    }
}
