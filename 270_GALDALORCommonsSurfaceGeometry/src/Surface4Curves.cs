/*
 * Builds a four-sided surface patch whose V-max side may be a chain of several edges while the
 * other three sides are single edges, and evaluates points and normals on it. Create_Core assigns
 * the sides by their position among the face's edges, attaches co-edges around the UV square,
 * fills the four boundary mesh lines and fits one edge spline per side before the mesh interior is
 * interpolated. GetPoint3D hands the mesh and the four splines to the shared four-curve evaluation
 * in Surface4Edges, GetNormal projects onto those splines, and CreateCopy rebuilds the same fields
 * on another face.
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
    public class Surface4Curves : SurfacePatch
    {
        /// <summary>
        /// The V-max chain: the face edges except the last three, ordered so it starts at the U-min
        /// edge.
        /// </summary>
        public List<Edge> EdgeList { get; } = new List<Edge>();

        public Edge EdgeMinUDir { get; private set; }
        public Edge EdgeMaxUDir { get; private set; }
        public Edge EdgeMinVDir { get; private set; }

        /// <summary>
        /// Boundary splines set at the end of Create_Core and read by GetPoint3D and GetNormal; the
        /// V-max one spans the whole chain.
        /// </summary>
        private readonly EdgeSpline _edgeSplineMinUDir = new EdgeSpline();
        private readonly EdgeSpline _edgeSplineMaxUDir = new EdgeSpline();
        private readonly EdgeSpline _edgeSplineMinVDir = new EdgeSpline();
        private readonly EdgeSpline _edgeSplineMaxVDir = new EdgeSpline();

        #region Public methods
        protected override void Create_Core()
        {
            // Mesh is assigned before the count check, so it is a MeshUV even when Create_Core
            // returns early.
            var meshUV = new MeshUV(this);
            Mesh = meshUV;

            Face.CreateCoEdges();

            if (CountU <= 2 || CountV <= 2)
                return;

            int edgeCount = Face.Edges.Count;
            // Sides are taken by position: the last three face edges are U-min, V-min and U-max,
            // e.g. with 6 edges indices 3, 4 and 5, and edges 0 to 2 form the chain. U-min and
            // U-max are swapped when the U-min edge does not meet V-min at V-min's Start.
            EdgeMinVDir = Face.Edges[edgeCount - 2];
            EdgeMinUDir = Face.Edges[edgeCount - 3];
            EdgeMaxUDir = Face.Edges[edgeCount - 1];

            if (EdgeMinUDir.GetCommonVertex(EdgeMinVDir) != EdgeMinVDir.Start)
            {
                EdgeMinUDir = Face.Edges[edgeCount - 1];
                EdgeMaxUDir = Face.Edges[edgeCount - 3];
            }

            for (var i = 0; i < edgeCount - 3; i++)
            {
                EdgeList.Add(Face.Edges[i]);
            }

            var first = EdgeList[0];
            var last = EdgeList[EdgeList.Count - 1];

            // Corners: U-min/V-min, V-min/U-max, and the two where the chain meets U-max and
            // U-min, each tried against either chain end.
            var vertexMinUDirMinVDir = EdgeMinVDir.GetCommonVertex(EdgeMinUDir);
            var vertexMinVDirMin = EdgeMinVDir.GetCommonVertex(EdgeMaxUDir);
            var vertexMinVDirMax = EdgeMaxUDir.GetCommonVertex(first);
            if (vertexMinVDirMax == null)
                vertexMinVDirMax = EdgeMaxUDir.GetCommonVertex(last);

            var vertexMinUDirMin = EdgeMinUDir.GetCommonVertex(first);
            // When U-min touches the chain's last edge instead, the chain is reversed so it starts
            // at U-min, and last is refreshed.
            if (vertexMinUDirMin == null)
            {
                vertexMinUDirMin = EdgeMinUDir.GetCommonVertex(last);
                EdgeList.Reverse();
                last = EdgeList[EdgeList.Count - 1];
            }
            

            // Co-edges run around the UV square (0,1), (0,0), (1,0), (1,1) and back along v = 1.
            // Each single edge is flagged Reverse when its Start or End is the corner its UV
            // points put at the other end, e.g. U-min ends at (0,0), so it is reversed when its
            // Start is that corner.
            var coEdgeMinUDir = new RefCoEdge { SurfaceEdge = EdgeMinUDir, SurfaceFace = Face };
            EdgeMinUDir.AddCoEdge(coEdgeMinUDir);
            if(EdgeMinUDir.Start == vertexMinUDirMinVDir)
                coEdgeMinUDir.Reverse = true;
            coEdgeMinUDir.StartPoint = new PointUV(0, 1);
            coEdgeMinUDir.EndPoint = new PointUV(0, 0);

            var coEdgeMinVDir = new RefCoEdge { SurfaceEdge = EdgeMinVDir, SurfaceFace = Face };
            EdgeMinVDir.AddCoEdge(coEdgeMinVDir);
            if (EdgeMinVDir.End == vertexMinUDirMinVDir)
                coEdgeMinVDir.Reverse = true;
            coEdgeMinVDir.StartPoint = new PointUV(0, 0);
            coEdgeMinVDir.EndPoint = new PointUV(1, 0);

            var coEdgeMaxUDir = new RefCoEdge { SurfaceEdge = EdgeMaxUDir, SurfaceFace = Face };
            EdgeMaxUDir.AddCoEdge(coEdgeMaxUDir);
            if (EdgeMaxUDir.End == vertexMinVDirMin)
                coEdgeMaxUDir.Reverse = true;
            coEdgeMaxUDir.StartPoint = new PointUV(1, 0);
            coEdgeMaxUDir.EndPoint = new PointUV(1, 1);

            // The chain's co-edges start from its last edge at (1,1) and walk backwards, each
            // taking 1/n of u; an edge is Reverse when its Start is the vertex reached so far,
            // e.g. with 2 edges the last spans 1 to 0.5 and the first 0.5 to 0.
            var coEdgeMaxVDir = new RefCoEdge { SurfaceEdge = last, SurfaceFace = Face };
            last.AddCoEdge(coEdgeMaxVDir);
            var lastVertex = last.End;
            if (last.End == vertexMinVDirMax)
            {
                coEdgeMaxVDir.Reverse = true;
                lastVertex = last.Start;
            }

                
            coEdgeMaxVDir.StartPoint = new PointUV(1, 1);
            coEdgeMaxVDir.EndPoint = new PointUV(1 - 1.0 / EdgeList.Count, 1);


            if (EdgeList.Count > 1)
            {
                for (var i = EdgeList.Count - 2; i >= 0; i--)
                {
                    var edge = EdgeList[i];
                    
                    var coEdge = new RefCoEdge { SurfaceEdge = edge, SurfaceFace = Face };
                    edge.AddCoEdge(coEdge);

                    if (edge.Start == lastVertex)
                    {
                        coEdge.Reverse = true;
                        lastVertex = edge.End;
                    }
                    else
                    {
                        lastVertex = edge.Start;
                    }

                    coEdge.StartPoint = new PointUV(1 - ((EdgeList.Count - 1 - i) * 1.0) / EdgeList.Count, 1);
                    coEdge.EndPoint = new PointUV(1 - ((EdgeList.Count - i) * 1.0) / EdgeList.Count, 1);
                }
            }
          
            // Consecutive chain edges share an end point, so n edges give CountV*n-(n-1) points
            // along V, e.g. CountV 10 and 3 edges give 28, with no upper cap.
            int countMeshV = CountV * EdgeList.Count - (EdgeList.Count - 1);
            meshUV.Create(CountU, countMeshV);

            EdgeMinVDir.GetMeshLineGeometry(meshUV.MeshLinesVDir[0], vertexMinUDirMinVDir, vertexMinVDirMin);
            EdgeMaxUDir.GetMeshLineGeometry(meshUV.MeshLinesUDir[countMeshV - 1], vertexMinVDirMin, vertexMinVDirMax,
                bDirU: true);

            SurfacePatchMultiEdgeHelper.GetMeshPointsFromEdgeList(meshUV.MeshLinesVDir[CountU - 1], vertexMinUDirMin, EdgeList, false);
            EdgeMinUDir.GetMeshLineGeometry(meshUV.MeshLinesUDir[0], vertexMinUDirMinVDir, vertexMinUDirMin,
                bDirU: true);
            meshUV.UpdateDirectionVectors();

            // Each spline is set between the same corner pair used for its boundary mesh line.
            _edgeSplineMinVDir.Set(EdgeMinVDir, vertexMinUDirMinVDir, vertexMinVDirMin);
            _edgeSplineMaxUDir.Set(EdgeMaxUDir, vertexMinVDirMin, vertexMinVDirMax);
            _edgeSplineMaxVDir.Set(EdgeList, vertexMinUDirMin, vertexMinVDirMax);
            _edgeSplineMinUDir.Set(EdgeMinUDir, vertexMinUDirMinVDir, vertexMinUDirMin);

            meshUV.Interpolate();
            meshUV.CreateMesh3D();
        }

        #endregion

        #region Get function

        /// <summary>
        /// Returns a default point when Mesh is not a MeshUV; otherwise delegates to Surface4Edges
        /// with the four splines.
        /// </summary>
        public override Point3D GetPoint3D(double u, double v)
        {
            var meshUV = Mesh as MeshUV;
            if (meshUV == null)
                return new Point3D();

            return Surface4Edges.GetPoint3DUsingRuleCurves(meshUV, u, v, _edgeSplineMinUDir, _edgeSplineMaxUDir,
                _edgeSplineMinVDir, _edgeSplineMaxVDir);
        }
        #endregion

        /// <summary>
        /// Projects the point onto the spline of the side that owns the edge and pins the other
        /// parameter: v = 1 for U-max, u = 1 for the chain, v = 0 for U-min, u = 0 for V-min.
        /// Otherwise it searches UV within ten times snap and still accepts a failed result closer
        /// than 200 times snap; if both fail the normal stays zero.
        /// </summary>
        public override Vector3D GetNormal(Point3D pointOnEdge, Edge edge, bool ignoreOutside = false)
        {
            Vector3D normal = new Vector3D();
            bool found = false;
            double seachTol = Tolerance.Snap;

            double paramEdge;
            
            double u = -1.0;
            double v = -1.0;

            if (edge == EdgeMaxUDir)
            {
                found = _edgeSplineMaxUDir.IsPointOnSpline(pointOnEdge, out paramEdge, seachTol);
                v = (1);
                u = paramEdge;
            }
            else if (EdgeList.Contains(edge))
            {
                found = _edgeSplineMaxVDir.IsPointOnSpline(pointOnEdge, out paramEdge, seachTol);
                v = paramEdge;
                u = (1);
            }
            else if (edge == EdgeMinUDir)
            {
                found = _edgeSplineMinUDir.IsPointOnSpline(pointOnEdge, out paramEdge, seachTol);
                v = 0;
                u = paramEdge;
            }
            else if (edge == EdgeMinVDir)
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
                if (GetUVAtPoint(pointOnEdge, seachTol * 10, out v, out u, out dist, out point))
                {
                    normal = GetNormal(u, v, ignoreOutside, pointOnEdge);
                }
                //try to use snap value when first search is too close or have similar value
                else if (dist < seachTol * 200) { normal = GetNormal(u, v, ignoreOutside, pointOnEdge); }
            }

            // With ignoreOutside the raw normal is returned; otherwise the face orients it
            // outward.
            if (ignoreOutside)
                return normal;

            return Face.GetOutsideNormal(normal);
        }
        
         /// <summary>
         /// The three single edges are mapped with GetCopy, while chain edges with no copy in
         /// edgeMap are skipped, so the copied chain can be shorter than the original.
         /// </summary>
         public override void CreateCopy(Face newFace, TransformationInfo transInfo, ICopyMappings edgeMap)
         {
             var newSurface = new Surface4Curves
             {
                 Face = newFace,
                 InternalBoundaries = newFace.InternalBoundaries,
                 CountU = CountU,
                 CountV = CountV,
                 EdgeMaxUDir = edgeMap.GetCopy(EdgeMaxUDir),
                 EdgeMinUDir = edgeMap.GetCopy(EdgeMinUDir),
                 EdgeMinVDir = edgeMap.GetCopy(EdgeMinVDir)
             };

             foreach (var edge in EdgeList)
             {
                 Edge copyEdge;
                 if (edgeMap.TryGetCopy(edge, out copyEdge))
                 {
                     newSurface.EdgeList.Add(copyEdge);
                 }
             }

             newFace.Geometry = newSurface;

             // Internal boundaries become the new surface's curve references whose curve names
             // match an original; every matching reference is added.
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

             // Splines are copied onto the copied edges with the transform, and the mesh is copied
             // only when this surface has a MeshUV.
             newSurface._edgeSplineMaxUDir.CopyFrom(_edgeSplineMaxUDir, newSurface.EdgeMaxUDir, transInfo);
             newSurface._edgeSplineMinUDir.CopyFrom(_edgeSplineMinUDir, newSurface.EdgeMinUDir, transInfo);
             newSurface._edgeSplineMaxVDir.CopyFrom(_edgeSplineMaxVDir, newSurface.EdgeList, transInfo);
             newSurface._edgeSplineMinVDir.CopyFrom(_edgeSplineMinVDir, newSurface.EdgeMinVDir, transInfo);

             var meshUV = Mesh as MeshUV;
             if (meshUV != null)
                newSurface.Mesh = meshUV.CreateCopy(newSurface, transInfo);
         }
    }
}
