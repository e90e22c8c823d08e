/*
 * Builds a surface patch whose four sides may each be made of several boundary edges, and
 * evaluates points and normals on it. Create_Core drives the whole build. GroupEdgesIntoFourGroups
 * splits the face's sorted edge loop into the four public edge lists, and SetCoEdges attaches
 * coedges to them. The boundary mesh lines and the four MultiEdgeSpline fields are then filled
 * from the same lists and corner vertices, after which the mesh is interpolated, a NURBS surface
 * is fitted and the 3D mesh is created. GetPoint3D and GetNormal read the mesh and splines, so
 * they depend on Create_Core having run. CreateCopy rebuilds this state on a new face through an
 * edge map.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using OBBEBEX.One.Geometry;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.RefGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Model;
    using GALDALOR.Commons.SurfaceGeometry.NurbsLib;
    using System.Collections.Generic;
    using System.Linq;

    [System.Serializable]
    public class Surface4MultiEdges : SurfacePatch
    {
        /// <summary>
        /// The four sides as runs of consecutive boundary edges in loop order. MinU starts at the
        /// edge after the lowest-angle junction, and MinV, MaxU and MaxV follow it around the loop.
        /// </summary>
        public List<Edge> EdgeListMinUDir { get; } = new List<Edge>();

        public List<Edge> EdgeListMaxUDir { get; } = new List<Edge>();

        public List<Edge> EdgeListMinVDir { get; } = new List<Edge>();

        public List<Edge> EdgeListMaxVDir { get; } = new List<Edge>();

        /// <summary>
        /// One boundary spline per side, set in Create_Core from that side's edge list and its two
        /// corner vertices. GetPoint3D and GetNormal use them to map between a side and its
        /// parameter.
        /// </summary>
        private readonly MultiEdgeSpline _edgeSplineMinUDir = new MultiEdgeSpline();
        private readonly MultiEdgeSpline _edgeSplineMaxUDir = new MultiEdgeSpline();
        private readonly MultiEdgeSpline _edgeSplineMinVDir = new MultiEdgeSpline();
        private readonly MultiEdgeSpline _edgeSplineMaxVDir = new MultiEdgeSpline();

        /// <summary>
        /// Cubic interpolation of the mesh grid; it stays unset when the grid has three or fewer
        /// rows or columns.
        /// </summary>
        public NurbsSurface NurbsSurface { get; set; }


        /// <summary>
        /// If grouping fails, the lists stay empty. If CountU or CountV is 2 or less, the lists are
        /// filled but this call builds no mesh, coedges or splines, and GetPoint3D then returns a
        /// default point.
        /// </summary>
        protected override void Create_Core()
        {
            if (this.GroupEdgesIntoFourGroups() == false)
            {
                return;
            }

            if (this.CountU <= 2 || this.CountV <= 2)
            {
                return;
            }

            MeshUV mesh = new MeshUV(this);
            this.Mesh = mesh;

            this.Face.CreateCoEdges();

            // Corner vertices where one side ends and the next begins: v0 joins MinU's last edge
            // to MinV's first, v1 joins MinV to MaxU, v2 joins MaxU to MaxV, and v3 joins MaxV
            // back to MinU's first edge. An empty side list throws here.
            Vertex v0 = this.EdgeListMinVDir[0].GetCommonVertex(this.EdgeListMinUDir[this.EdgeListMinUDir.Count - 1]);
            Vertex v1 = this.EdgeListMinVDir[this.EdgeListMinVDir.Count - 1].GetCommonVertex(this.EdgeListMaxUDir[0]);
            Vertex v2 = this.EdgeListMaxUDir[this.EdgeListMaxUDir.Count - 1].GetCommonVertex(this.EdgeListMaxVDir[0]);
            Vertex v3 = this.EdgeListMaxVDir[this.EdgeListMaxVDir.Count - 1].GetCommonVertex(this.EdgeListMinUDir[0]);

            // Each call passes the corner that touches that list's last edge, since SetCoEdges
            // walks backwards from there.
            this.SetCoEdges(this.EdgeListMinUDir, v0);
            this.SetCoEdges(this.EdgeListMinVDir, v1);
            this.SetCoEdges(this.EdgeListMaxUDir, v2);
            this.SetCoEdges(this.EdgeListMaxVDir, v3);

            // Each U-side edge contributes CountU points, and n-1 are subtracted so the endpoint
            // shared at each join is counted once. The denser side wins, capped at 100. Example:
            // CountU 10 with MaxU of 3 edges gives 30 - 2 = 28, MinU of 1 edge gives 10, so the
            // result is 28.
            int countMaxPointsInU = System.Math.Max(this.CountU * this.EdgeListMaxUDir.Count - (this.EdgeListMaxUDir.Count - 1), this.CountU * this.EdgeListMinUDir.Count - (this.EdgeListMinUDir.Count - 1));
            countMaxPointsInU = System.Math.Min(100, countMaxPointsInU);
            // Same rule for V, using the MinV and MaxV lists and the same cap of 100.
            int countMaxPointsInV = System.Math.Max(this.CountV * this.EdgeListMaxVDir.Count - (this.EdgeListMaxVDir.Count - 1), this.CountV * this.EdgeListMinVDir.Count - (this.EdgeListMinVDir.Count - 1));
            countMaxPointsInV = System.Math.Min(100, countMaxPointsInV);

            mesh.Create(countMaxPointsInU, countMaxPointsInV);

            // The first and last V-direction lines come from MinV and MaxV, and the first and last
            // U-direction lines from MinU and MaxU, each starting at the given corner. The last
            // line's index is the point count in the other direction.
            SurfacePatchMultiEdgeHelper.GetMeshPointsFromEdgeList(mesh.MeshLinesVDir[0], v0, this.EdgeListMinVDir, false);
            SurfacePatchMultiEdgeHelper.GetMeshPointsFromEdgeList(mesh.MeshLinesUDir[countMaxPointsInV - 1], v1, this.EdgeListMaxUDir, true);
            SurfacePatchMultiEdgeHelper.GetMeshPointsFromEdgeList(mesh.MeshLinesVDir[countMaxPointsInU - 1], v3, this.EdgeListMaxVDir, false);
            SurfacePatchMultiEdgeHelper.GetMeshPointsFromEdgeList(mesh.MeshLinesUDir[0], v0, this.EdgeListMinUDir, true);

            mesh.UpdateDirectionVectors();

            // Both sides of each opposite pair start on the same side of the patch. MinV runs v0
            // to v1 and MaxV v3 to v2, both starting at MinU's ends. MinU runs v0 to v3 and MaxU
            // v1 to v2, both starting at MinV's ends.
            this._edgeSplineMinVDir.Set(this.EdgeListMinVDir, v0, v1);
            this._edgeSplineMaxUDir.Set(this.EdgeListMaxUDir, v1, v2);
            this._edgeSplineMaxVDir.Set(this.EdgeListMaxVDir, v3, v2);
            this._edgeSplineMinUDir.Set(this.EdgeListMinUDir, v0, v3);

            // Interior points are interpolated only once all four boundary lines and the direction
            // vectors are in place.
            mesh.Interpolate();

            // The NURBS fit reads the interpolated grid before the 3D mesh is built.
            this.CreateNurbsSurface();
            mesh.CreateMesh3D();
        }

        private void CreateNurbsSurface()
        {
            // Without a MeshUV, the method returns and NurbsSurface keeps its previous value.
            MeshUV mesh = this.Mesh as MeshUV;

            if (mesh == null)
            {
                return;
            }


            // Rows are the U-direction mesh lines and columns the points along each line. Every
            // point gets weight 1.
            MatrixPoint4D points = new MatrixPoint4D(mesh.MeshLinesUDir.Count, mesh.MeshLinesVDir.Count);

            for (int row = 0; row < mesh.MeshLinesUDir.Count; row++)
            {
                MeshLine meshLine = mesh.MeshLinesUDir[row];

                for (int column = 0; column < meshLine.Points.Count; column++)
                {
                    Point3D point = meshLine.Points[column].Point;
                    points[row, column].SetPoint4D(point.X, point.Y, point.Z, 1);
                }
            }

            // Degree 3 in each direction needs at least four points that way; otherwise
            // NurbsSurface is left as it was.
            if (points.CountRows > 3 && points.CountColumns > 3)
            {
                this.NurbsSurface = new NurbsSurface();
                this.NurbsSurface.GlobalInterpolate(points, 3, 3);
            }
        }

        /// <summary>
        /// Makes one coedge per edge, walking from the last edge (the one at endVertex) back to the
        /// first. sourceVertex holds the vertex shared with the next edge to visit. A coedge is
        /// marked Reverse when its edge's Start lies on the endVertex side.
        /// </summary>
        private void SetCoEdges(List<Edge> edges, Vertex endVertex)
        {
            RefCoEdge coEdge = new RefCoEdge() { SurfaceEdge = edges[edges.Count - 1], SurfaceFace = this.Face };
            edges[edges.Count - 1].AddCoEdge(coEdge);
            Vertex sourceVertex = edges[edges.Count - 1].Start;
            if (object.ReferenceEquals(edges[edges.Count - 1].Start, endVertex))
            {
                coEdge.Reverse = true;
                sourceVertex = edges[edges.Count - 1].End;
            }

            // Each edge gets an equal 1/n share of the range going down from 1, whatever its
            // length, and the second coordinate is 1 for every coedge. Example with n = 3: the
            // last edge spans 1 to 2/3, the middle 2/3 to 1/3, and the first 1/3 to 0.
            coEdge.StartPoint = new PointUV(1, 1);
            coEdge.EndPoint = new PointUV(1 - (1d / edges.Count), 1);

            if (edges.Count > 1)
            {
                for (int i = edges.Count - 2; i >= 0; i--)
                {
                    Edge edge = edges[i];

                    coEdge = new RefCoEdge() { SurfaceEdge = edge, SurfaceFace = this.Face };
                    edge.AddCoEdge(coEdge);

                    // When Start meets the previously visited edge, End is the vertex shared with
                    // the edge before this one, and the reverse holds otherwise.
                    if (object.ReferenceEquals(edge.Start, sourceVertex))
                    {
                        coEdge.Reverse = true;
                        sourceVertex = edge.End;
                    }
                    else
                    {
                        sourceVertex = edge.Start;
                    }

                    coEdge.StartPoint = new PointUV(1 - ((edges.Count - 1 - i) * 1d / edges.Count), 1);
                    coEdge.EndPoint = new PointUV(1 - ((edges.Count - i) * 1d / edges.Count), 1);
                }
            }
        }

        /// <summary>
        /// Junction i lies between edges[i] and edges[i+1], and the last junction joins the final
        /// edge to the first. The four junctions with the smallest angle from AngleAndNormalBetween
        /// become corners. The method returns false only when sorting did not return every face
        /// edge.
        /// </summary>
        private bool GroupEdgesIntoFourGroups()
        {
            List<Edge> edges = this.Face.GetEdgesSorted();

            // IncrementIndex and DecrementIndex wrap on Face.Edges.Count, so the sorted list must
            // hold every edge for the loop to close.
            if (edges.Count != this.Face.Edges.Count)
            {
                return false;
            }

            List<System.Tuple<int, double>> anglesBetweenEdges = new List<System.Tuple<int, double>>();

            Vector3D normalSum1 = new Vector3D();
            Vector3D normalSum2 = new Vector3D();
            List<int> normalIndices1 = new List<int>();
            List<int> normalIndices2 = new List<int>();

            // Junction normals are compared with the running sum normalSum1. Within 60 degrees a
            // normal joins group 1, beyond 120 it joins group 2, and in between it joins neither.
            // The first normal only seeds the sum, so its index is not put in normalIndices1.
            for (int i = 0; i < edges.Count - 1; i++)
            {
                Vector3D normal;
                double angle = edges[i].AngleAndNormalBetween(edges[i + 1], out normal);
                anglesBetweenEdges.Add(new System.Tuple<int, double>(i, angle));

                if (normalSum1.Length > 0)
                {
                    if (Vector3D.AngleBetween(normalSum1, normal) < 60)
                    {
                        normalSum1 += normal;
                        normalIndices1.Add(i);
                    }
                    else if (Vector3D.AngleBetween(normalSum1, normal) > 120)
                    {
                        normalSum2 += normal;
                        normalIndices2.Add(i);
                    }
                }
                else
                {
                    normalSum1 = normal;
                }
            }

            Vector3D lastNormal;
            // The closing junction, from the last edge back to the first, is handled the same way.
            double angleBetweenLastAndFirst = edges[edges.Count - 1].AngleAndNormalBetween(edges[0], out lastNormal);
            anglesBetweenEdges.Add(new System.Tuple<int, double>(edges.Count - 1, angleBetweenLastAndFirst));

            if (normalSum1.Length > 0)
            {
                if (Vector3D.AngleBetween(normalSum1, lastNormal) < 60)
                {
                    normalSum1 += lastNormal;
                    normalIndices1.Add(edges.Count - 1);
                }
                else if (Vector3D.AngleBetween(normalSum1, lastNormal) > 120)
                {
                    normalSum2 += lastNormal;
                    normalIndices2.Add(edges.Count - 1);
                }
            }


            // if we already have puzzle corners, we want to follow up on them
            if (normalSum1.Length > 0 && normalSum2.Length > 0)
            {
                // When one group beats the other in both summed length and member count, the
                // weaker group's junctions are dropped from the corner candidates. If neither wins
                // both tests, every junction stays a candidate.
                if (normalSum1.Length > normalSum2.Length && normalIndices1.Count > normalIndices2.Count)
                {
                    // Walking backwards keeps entries that have not been visited yet from shifting
                    // when one is removed.
                    for (int i = anglesBetweenEdges.Count - 1; i >= 0; i--)
                    {
                        if (normalIndices2.Contains(anglesBetweenEdges[i].Item1))
                        {
                            anglesBetweenEdges.Remove(anglesBetweenEdges[i]);
                        }
                    }
                }

                if (normalSum2.Length > normalSum1.Length && normalIndices2.Count > normalIndices1.Count)
                {
                    for (int i = anglesBetweenEdges.Count - 1; i >= 0; i--)
                    {
                        if (normalIndices1.Contains(anglesBetweenEdges[i].Item1))
                        {
                            anglesBetweenEdges.Remove(anglesBetweenEdges[i]);
                        }
                    }
                }
            }

            // GetRange(1, 3) needs at least four candidates left and throws with fewer.
            List<System.Tuple<int, double>> edgesSortedByAngleAscending = anglesBetweenEdges.OrderBy(c => c.Item2).ToList();

            // The lowest-angle junction fixes the start, so the edge after it opens MinU.
            int startIndex = this.IncrementIndex(edgesSortedByAngleAscending[0].Item1);

            List<int> indexList = edgesSortedByAngleAscending.GetRange(1, 3).Select(c => c.Item1).ToList();


            // Group edges by uDir
            this.EdgeListMinUDir.Add(edges[startIndex]);

            // Example with six edges, lowest junction 5 and candidates 1, 2 and 4. The start is
            // edge 0, and MinU takes edges 0 and 1, stopping at junction 1, which is then removed.
            // MinV takes edge 2, MaxU takes edges 3 and 4, and MaxV takes edge 5 until the index
            // wraps back to 0.
            int index = this.IncrementIndex(startIndex);
            // Each loop adds edges until the junction behind index is a remaining corner. The
            // check against startIndex ends a full lap in which no corner is met.
            while (!indexList.Contains(this.DecrementIndex(index)))
            {
                if (index == startIndex)
                {
                    break;
                }

                this.EdgeListMinUDir.Add(edges[index]);
                index = this.IncrementIndex(index);
            }

            // Removing the corner just reached lets the next loop step past it instead of stopping
            // at once.
            indexList.Remove(this.DecrementIndex(index));

            // group edges by vDir
            while (!indexList.Contains(this.DecrementIndex(index)))
            {
                if (index == startIndex)
                {
                    break;
                }

                this.EdgeListMinVDir.Add(edges[index]);
                index = this.IncrementIndex(index);
            }

            indexList.Remove(this.DecrementIndex(index));

            // group edges by uDir
            while (!indexList.Contains(this.DecrementIndex(index)))
            {
                if (index == startIndex)
                {
                    break;
                }

                this.EdgeListMaxUDir.Add(edges[index]);
                index = this.IncrementIndex(index);
            }

            // group edges by vDir
            while (index != startIndex)
            {
                // The last side takes every remaining edge up to the start, without checking
                // corners.
                this.EdgeListMaxVDir.Add(edges[index]);
                index = this.IncrementIndex(index);
            }

            return true;
        }

        /// <summary>
        /// Wraps from the last edge back to 0; DecrementIndex wraps 0 to the last edge.
        /// </summary>
        private int IncrementIndex(int i)
        {
            if (i == this.Face.Edges.Count - 1)
            {
                return 0;
            }

            return i + 1;
        }

        private int DecrementIndex(int i)
        {
            if (i == 0)
            {
                return this.Face.Edges.Count - 1;
            }

            return i - 1;
        }

        /// <summary>
        /// Returns a default point when no MeshUV exists, for example after Create_Core stopped
        /// early. Otherwise it evaluates from the mesh and the four boundary splines.
        /// </summary>
        public override Point3D GetPoint3D(double u, double v)
        {
            MeshUV mesh = this.Mesh as MeshUV;

            if (mesh == null)
            {
                return new Point3D();
            }

            return Surface4Edges.GetPoint3DUsingRuleCurves(mesh, u, v, this._edgeSplineMinUDir, this._edgeSplineMaxUDir, this._edgeSplineMinVDir, this._edgeSplineMaxVDir);
        }

        /// <summary>
        /// The edge's side fixes one parameter at 0 or 1, and projecting onto that side's spline
        /// gives the other: MaxU sets v 1, MaxV u 1, MinU v 0 and MinV u 0. An edge in several
        /// lists takes the first match in that order.
        /// </summary>
        public override Vector3D GetNormal(Point3D pointOnEdge, Edge edge, bool ignoreOutside = false)
        {
            Vector3D normal = new Vector3D();
            bool uvDirFound = false;
            double tolerance = Tolerance.Snap;
            double s;
            double u = -1;
            double v = -1;

            if (this.EdgeListMaxUDir.Contains(edge))
            {
                uvDirFound = this._edgeSplineMaxUDir.IsPointOnSpline(pointOnEdge, out s, tolerance);
                v = 1;
                u = s;
            }
            else if (this.EdgeListMaxVDir.Contains(edge))
            {
                uvDirFound = this._edgeSplineMaxVDir.IsPointOnSpline(pointOnEdge, out s, tolerance);
                u = 1;
                v = s;
            }
            else if (this.EdgeListMinUDir.Contains(edge))
            {
                uvDirFound = this._edgeSplineMinUDir.IsPointOnSpline(pointOnEdge, out s, tolerance);
                u = s;
                v = 0;
            }
            else if (this.EdgeListMinVDir.Contains(edge))
            {
                uvDirFound = this._edgeSplineMinVDir.IsPointOnSpline(pointOnEdge, out s, tolerance);
                u = 0;
                v = s;
            }

            if (uvDirFound)
            {
                normal = this.GetNormal(u, v, ignoreOutside, pointOnEdge);
            }
            else
            {
                double distance;
                Point3D pointOnSurface;

                // This fallback runs when the edge is on no side or the point lies off its spline;
                // it searches with ten times the snap tolerance. GetUVAtPoint delivers v before u.
                // A failed search still uses its UV when the distance is under 200 times the
                // tolerance, and farther points leave the zero normal.
                if (this.GetUVAtPoint(pointOnEdge, tolerance * 10, out v, out u, out distance, out pointOnSurface))
                {
                    normal = this.GetNormal(u, v, ignoreOutside, pointOnEdge);
                }
                else if (distance < tolerance * 200)
                {
                    normal = this.GetNormal(u, v, ignoreOutside, pointOnEdge);
                }
            }

            // Unless ignoreOutside is set, the result passes through Face.GetOutsideNormal.
            if (ignoreOutside)
            {
                return normal;
            }

            return this.Face.GetOutsideNormal(normal);
        }

        /// <summary>
        /// Builds the copy straight from this patch's state, without regrouping or running
        /// Create_Core. Edges are mapped through edgeMap in their current order, and splines, mesh
        /// and NURBS are copied with transInfo.
        /// </summary>
        public override void CreateCopy(Face newFace, TransformationInfo transInfo, ICopyMappings edgeMap)
        {
            Surface4MultiEdges planeNew = new Surface4MultiEdges()
            {
                Face = newFace,
                InternalBoundaries = newFace.InternalBoundaries,
                CountU = this.CountU,
                CountV = this.CountV
            };

            foreach (Edge edge in this.EdgeListMinUDir)
            {
                planeNew.EdgeListMinUDir.Add(edgeMap.GetCopy<Edge>(edge));
            }

            foreach (Edge edge in this.EdgeListMinVDir)
            {
                planeNew.EdgeListMinVDir.Add(edgeMap.GetCopy<Edge>(edge));
            }

            foreach (Edge edge in this.EdgeListMaxUDir)
            {
                planeNew.EdgeListMaxUDir.Add(edgeMap.GetCopy<Edge>(edge));
            }

            foreach (Edge edge in this.EdgeListMaxVDir)
            {
                planeNew.EdgeListMaxVDir.Add(edgeMap.GetCopy<Edge>(edge));
            }

            newFace.Geometry = planeNew;

            // add copy of internal boundaries
            if (this.InternalBoundaries != null && newFace.Surface != null && this.InternalBoundaries.Any())
            {
                // Internal boundaries are rematched by curve name against the new face's surface.
                // Every reference with a matching name is added, so duplicate names add several.
                planeNew.InternalBoundaries.Clear();

                foreach (CurveReference internalCurveRef in this.InternalBoundaries)
                {
                    foreach (CurveReference curveRef in newFace.Surface.CurveReferences)
                    {
                        if (curveRef.Curve.Name == internalCurveRef.Curve.Name)
                        {
                            planeNew.InternalBoundaries.Add(curveRef);
                        }
                    }
                }
            }

            // Splines are copied only after the new edge lists are filled, because each copy takes
            // the new side's list.
            planeNew._edgeSplineMinUDir.CopyFrom(this._edgeSplineMinUDir, planeNew.EdgeListMinUDir, transInfo);
            planeNew._edgeSplineMinVDir.CopyFrom(this._edgeSplineMinVDir, planeNew.EdgeListMinVDir, transInfo);
            planeNew._edgeSplineMaxUDir.CopyFrom(this._edgeSplineMaxUDir, planeNew.EdgeListMaxUDir, transInfo);
            planeNew._edgeSplineMaxVDir.CopyFrom(this._edgeSplineMaxVDir, planeNew.EdgeListMaxVDir, transInfo);

            MeshUV meshOld = this.Mesh as MeshUV;

            if (meshOld != null)
            {
                // Mesh and NURBS are copied only when present, so a patch whose Create_Core
                // stopped early is copied without them.
                planeNew.Mesh = meshOld.CreateCopy(planeNew, transInfo);
            }

            if (this.NurbsSurface != null)
            {
                planeNew.NurbsSurface = this.NurbsSurface.CreateCopy(transInfo);
            }
        }
    }
}
