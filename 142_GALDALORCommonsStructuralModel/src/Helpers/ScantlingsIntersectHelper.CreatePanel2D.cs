/*
 * Projects the curves where a surface cuts a cell topology into 2D segments, building one
 * PanelIntersection per curve. For each curve, its face intersection entries are walked in order,
 * and each segment starts and ends at a node looked up in dictionaryEdgeNode by reference edge.
 * The 3D entry points are mapped onto the projection plane. Each new segment goes into the shared
 * Intersection2D segment list, into dictFaceSeg2D under its face and under faces sharing an edge
 * on the intersection, and, if it passes the side filter, into the panel. A missing common edge or
 * any exception ends the work early, returning the panels finished so far.
 */
namespace GALDALOR.Commons.StructuralModel.Helpers
{
    using OBBEBEX.One.Geometry;
    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
    using GALDALOR.Commons.RefGeometry;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ScantlingsIntersectHelper
    {
        
        /// <summary>
        /// Returns at most one PanelIntersection per item of intersectEntries, read in step with
        /// curves by the same index. dictFaceSeg2D and the Intersection2D behind
        /// intersect2DInterface are filled as side effects, so callers read them after the call.
        /// When a curve's walk finds no common edge between two faces, the call returns at once
        /// without that curve's panel or any later one.
        /// </summary>
        private static List<PanelIntersection> CreatePanel2D(RefCellTopology cellTopology,
                                                             GALDALOR.Commons.Plugin.Interfaces.Projection2D.IIntersection2D intersect2DInterface,
                                                             GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Projection2D projection,
                                                             System.Collections.Generic.Dictionary<GALDALOR.Commons.RefGeometry.RefEdge, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Node2D> dictionaryEdgeNode,
                                                             string surfaceName,
                                                             List<GALDALOR.Commons.RefGeometry.RefFace> facesOnSurface,
                                                             System.Collections.Generic.Dictionary<GALDALOR.Commons.SurfaceGeometry.CurveSegment, CurveSegmentSurfaceInfo> funcTypeDictionary,
                                                             ListListFaceIntersectEntry intersectEntries,
                                                             List<Curve> curves,
                                                             PlaneObject limit,
                                                             Dictionary<GALDALOR.Commons.RefGeometry.RefFace, List<GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Segment2D>> dictFaceSeg2D,
                                                             bool isBothSides)
        {
            // Every segment built below is added to this object's Segments, whether or not it
            // passes the side filter for the panel.
            Intersection2D intersect2D = intersect2DInterface as Intersection2D;
            List<PanelIntersection> PanelIntersects = new List<PanelIntersection>();
            try
            {
                for (int entryIndex = 0; entryIndex < intersectEntries.Count; entryIndex++)
                {
                    PanelIntersection panelIntersect = new PanelIntersection();

                    // The first panel keeps the surface name, and later ones get their index as a
                    // suffix; for example, entry 2 of surface S is named S_2.
                    if (entryIndex == 0)
                    {
                        panelIntersect.SurfaceName = surfaceName;
                    }
                    else
                    {
                        panelIntersect.SurfaceName = surfaceName + "_" + entryIndex.ToString();
                    }

                    Curve curve = curves[entryIndex];
                    ListFaceIntersectEntry intersectEntryList = intersectEntries[entryIndex];

                    // The walk starts from the first entry. Its RefFace is the topology face whose
                    // first underlying face matches, or null if none matches.
                    FaceIntersectEntry prevEntry = intersectEntryList[0];
                    RefFace prevFace = cellTopology.Faces.FirstOrDefault(f => f.Faces[0] == prevEntry.Face);

                    EdgeCurvePointEntry p1 = prevEntry.EndPoint;
                    EdgeCurvePointEntry p2 = prevEntry.StartPoint;

                    EdgeCurvePointEntry extraP;
                    EdgeCurvePointEntry curveP;
                    // Orients the first entry to the curve. The endpoint within
                    // Tolerance.Intersect of the curve's first point becomes curveP, the start of
                    // the first segment, and the other endpoint, extraP, is where the walk
                    // continues. EndPoint is tested first, so an entry stored against the curve's
                    // direction is flipped here.
                    if (curve.CurvePoints[0].Point3D.DistanceTo(p1.Point3D) < Tolerance.Intersect)
                    {
                        extraP = p2;
                        curveP = p1;
                    }
                    else
                    {
                        extraP = p1;
                        curveP = p2;
                    }

                    Segment2D segment2D = new Segment2D();

                    // Get edge where the two curves are intersecting
                    if (intersectEntryList.Count == 1 && intersectEntryList[0].EdgePoints[0].HasIntersectingEdges &&
                        intersectEntryList[0].EdgePoints[1].HasIntersectingEdges)
                    {
                        // Reached only when the curve has a single entry and both of its endpoints
                        // have intersecting edges. edge1 and edge2 keep the last intersecting edge
                        // at each endpoint whose reference edge has a node. If either endpoint has
                        // none, no segment is made, but the panel is still added, empty.
                        Edge startEdge, endEdge, edge1 = null, edge2 = null;

                        // Get edge in Node dictionary
                        foreach (Edge edgeEntry in intersectEntryList[0].EdgePoints[0].GetIntersectingEdges)
                        {
                            // The reference edge comes from the edge itself or, when that is null,
                            // from the topology edge that contains it.
                            RefEdge refEdge = edgeEntry.RefEdgeCellTopology ?? cellTopology.Edges.FirstOrDefault(e => e.Edges.Any(e2 => e2 == edgeEntry));
                            if (refEdge != null && dictionaryEdgeNode.ContainsKey(refEdge))
                            {
                                edge1 = edgeEntry;
                            }
                        }
                        // Get edge in Node dictionary
                        foreach (Edge edgeEntry in intersectEntryList[0].EdgePoints[1].GetIntersectingEdges)
                        {
                            RefEdge refEdge = edgeEntry.RefEdgeCellTopology ?? cellTopology.Edges.FirstOrDefault(e => e.Edges.Any(e2 => e2 == edgeEntry));
                            if (refEdge != null && dictionaryEdgeNode.ContainsKey(refEdge))
                            {
                                edge2 = edgeEntry;
                            }
                        }

                        if (edge1 != null && edge2 != null)
                        {
                            // Decides which edge lies at curveP. edge1 is the start if its first
                            // intersection with the limit plane is within Tolerance.Snap of
                            // curveP. When it does not cut the plane, edge1 is still the start if
                            // either of its endpoints is within 0.001 of curveP. Otherwise the
                            // roles swap.
                            List<Point3D> intersections = edge1.Intersect(limit, false);

                            if (intersections.Count > 0 && curveP.Point3D.DistanceTo(intersections[0]) < Tolerance.Snap)
                            {
                                startEdge = edge1;
                                endEdge = edge2;
                            }
                            else if (intersections.Count == 0 && (edge1.GetStartPoint().Point3D.DistanceTo(curveP.Point3D) < 0.001 ||
                                                                  edge1.GetEndPoint().Point3D.DistanceTo(curveP.Point3D) < 0.001))
                            {
                                startEdge = edge1;
                                endEdge = edge2;
                            }
                            else
                            {
                                startEdge = edge2;
                                endEdge = edge1;
                            }

                            // The same reference-edge search as in the loops above, so the key
                            // found there is found again here.
                            RefEdge refEdgeStartEdge = startEdge.RefEdgeCellTopology ?? cellTopology.Edges.FirstOrDefault(e => e.Edges.Any(e2 => e2 == startEdge)); ;

                            segment2D.StartNode = dictionaryEdgeNode[refEdgeStartEdge];
                            // The node's point is appended only after UpdateNode, so the point
                            // list holds the node as it stands after the update.
                            UpdateNode(curveP, segment2D, segment2D.StartNode as Node2D, true, projection);
                            segment2D.CurvePoints.Add(segment2D.StartNode.Point);

                            // Add internal curve points
                            foreach (CurvePoint point in prevEntry.InternalPoints)
                            {
                                // Projects each internal point by dropping the projection axis: X
                                // gives (Y, Z), Z gives (X, Y) and Y gives (X, Z). The averaged
                                // surface normal is projected the same way. A projection matching
                                // none of the three adds no internal points.
                                Vector3D normal = point.GetSurfaceNormalAveraged();

                                if (projection.Projection.IsX())
                                {
                                    segment2D.CurvePoints.Add(new Point2D() { X = point.Y, Y = point.Z, Nx = normal.Y, Ny = normal.Z });
                                }
                                else if (projection.Projection.IsZ())
                                {
                                    segment2D.CurvePoints.Add(new Point2D() { X = point.X, Y = point.Y, Nx = normal.X, Ny = normal.Y });
                                }
                                else if (projection.Projection.IsY())
                                {
                                    segment2D.CurvePoints.Add(new Point2D() { X = point.X, Y = point.Z, Nx = normal.X, Ny = normal.Z });
                                }
                            }

                            RefEdge refEdgeEndEdge = endEdge.RefEdgeCellTopology ?? cellTopology.Edges.FirstOrDefault(e => e.Edges.Any(e2 => e2 == endEdge)); ;

                            segment2D.EndNode = dictionaryEdgeNode[refEdgeEndEdge];
                            // The far end is updated from extraP, the entry endpoint that is not
                            // at the curve start.
                            UpdateNode(extraP, segment2D, segment2D.EndNode as Node2D, false, projection);
                            segment2D.CurvePoints.Add(segment2D.EndNode.Point);

                            if (segment2D.StartNode != null && segment2D.EndNode != null)
                            {
                                var result = GetSegmentInfo(funcTypeDictionary, curve, intersectEntryList[0]);
                                segment2D.SegmentInfo = result;

                                // A segment enters the panel if it lies on the positive side, if
                                // both sides are wanted, or if it is a GIRDERFLG segment with an
                                // end node within Tolerance.Snap of X = 0. For example, a
                                // negative-side GIRDERFLG segment starting at X = 0 is kept even
                                // when isBothSides is false. Segments left out of the panel still
                                // go to Intersection2D below.
                                if (!(segment2D.IsOnPosistiveSide() || isBothSides) && !(segment2D.SegmentInfo?.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.GIRDERFLG &&
                                    (Math.Abs(segment2D.StartNode.Point.X) < Tolerance.Snap || Math.Abs(segment2D.EndNode.Point.X) < Tolerance.Snap)))
                                {

                                }
                                else
                                {
                                    panelIntersect.Segments.Add(segment2D);
                                }
                                intersect2D.Segments.Add(segment2D);

                                // A face not found in the topology leaves the segment out of
                                // dictFaceSeg2D.
                                RefFace face = cellTopology.Faces.FirstOrDefault(f => f.Faces[0] == intersectEntryList[0].Face);

                                if (face != null && dictFaceSeg2D.ContainsKey(face))
                                {
                                    dictFaceSeg2D[face].Add(segment2D);
                                }
                                else if (face != null)
                                {
                                    List<Segment2D> newSegments = new List<Segment2D>();
                                    newSegments.Add(segment2D);
                                    dictFaceSeg2D.Add(face, newSegments);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Multi-face walk. prevEdge is the common edge last crossed, and isFirst
                        // marks that the opening segment on the first face is not yet built. With
                        // a single entry this loop does not run, so the panel is added empty.
                        RefEdge prevEdge = null;
                        bool isFirst = true;
                        for (int i = 1; i < intersectEntryList.Count; i++)
                        {
                            FaceIntersectEntry intersectEntry = intersectEntryList[i];

                            RefFace face = cellTopology.Faces.FirstOrDefault(f => f.Faces[0] == intersectEntry.Face);

                            RefEdge commonEdge;
                            var extraEdge = false;
                            EdgeCurvePointEntry tempExtraP;

                            // Reference comparison. Crossing to a new face closes the open segment
                            // at the shared edge and opens a new segment there.
                            if (prevFace != face)
                            {
                                Segment2D extraSegment2D;
                                if (isFirst)
                                {
                                    // The first crossing searches with the first entry, and later
                                    // crossings search with the current entry.
                                    commonEdge = FindCommonEdgeInDictionary(cellTopology, dictionaryEdgeNode, prevFace, face, prevEntry);
                                }
                                else
                                {
                                    commonEdge = FindCommonEdgeInDictionary(cellTopology, dictionaryEdgeNode, prevFace, face, intersectEntry);
                                }

                                if (commonEdge == null)
                                {
                                    // No shared edge with a node was found, so the whole call
                                    // stops. This curve's panel and the panels of all later curves
                                    // are dropped.
                                    return PanelIntersects;
                                }

                                extraEdge = true;

                                CurveSegmentSurfaceInfo result;

                                if (isFirst)
                                {
                                    isFirst = false;
                                    // The opening segment starts at the other node-bearing edge of
                                    // the first face, chosen with the continuing point extraP, and
                                    // ends at the common edge.
                                    RefEdge startEdge = FindOtherEdge(dictionaryEdgeNode, prevFace, commonEdge, extraP.Point3D, prevEntry);

                                    segment2D.StartNode = dictionaryEdgeNode[startEdge];
                                    UpdateNode(curveP, segment2D, (segment2D.StartNode as Node2D), true, projection);
                                    segment2D.CurvePoints.Add(segment2D.StartNode.Point);

                                    // Add internal curve points
                                    foreach (CurvePoint point in prevEntry.InternalPoints)
                                    {
                                        Vector3D normal = point.GetSurfaceNormalAveraged();

                                        if (projection.Projection.IsX())
                                        {
                                            segment2D.CurvePoints.Add(new Point2D() { X = point.Y, Y = point.Z, Nx = normal.Y, Ny = normal.Z });
                                        }
                                        else if (projection.Projection.IsZ())
                                        {
                                            segment2D.CurvePoints.Add(new Point2D() { X = point.X, Y = point.Y, Nx = normal.X, Ny = normal.Y });
                                        }
                                        else if (projection.Projection.IsY())
                                        {
                                            segment2D.CurvePoints.Add(new Point2D() { X = point.X, Y = point.Z, Nx = normal.X, Ny = normal.Z });
                                        }
                                    }

                                    // The segment information is taken from the first entry, the
                                    // one the opening segment lies on.
                                    result = GetSegmentInfo(funcTypeDictionary, curve, intersectEntryList[0]);
                                    segment2D.SegmentInfo = result;

                                    segment2D.EndNode = dictionaryEdgeNode[commonEdge];
                                    UpdateNode(extraP, segment2D, segment2D.EndNode as Node2D, false, projection);
                                    segment2D.CurvePoints.Add(segment2D.EndNode.Point);

                                    if (segment2D.StartNode != null && segment2D.EndNode != null)
                                    {
                                        if (!(segment2D.IsOnPosistiveSide() || isBothSides) && !(segment2D.SegmentInfo?.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.GIRDERFLG &&
                                            (Math.Abs(segment2D.StartNode.Point.X) < Tolerance.Snap || Math.Abs(segment2D.EndNode.Point.X) < Tolerance.Snap)))
                                        {

                                        }
                                        else
                                        {
                                            panelIntersect.Segments.Add(segment2D);
                                        }
                                        intersect2D.Segments.Add(segment2D);

                                        // The segment is listed under prevFace, the face it lies
                                        // on, before faces sharing an edge on the intersection are
                                        // handled.
                                        if (dictFaceSeg2D.ContainsKey(prevFace))
                                        {
                                            dictFaceSeg2D[prevFace].Add(segment2D);
                                        }
                                        else
                                        {
                                            List<Segment2D> newSegments = new List<Segment2D>();
                                            newSegments.Add(segment2D);
                                            dictFaceSeg2D.Add(prevFace, newSegments);
                                        }

                                        // Add all edges on intersection to faces with edges on intersection
                                        if (prevEntry.EdgesOnIntersection?.Count > 0)
                                        {
                                            // A face other than prevFace gets the segment once for
                                            // each of its reference edges that contains one of the
                                            // entry's edges on the intersection. Two such edges on
                                            // the same face therefore list the segment twice under
                                            // that face.
                                            foreach (Edge edge in prevEntry.EdgesOnIntersection)
                                            {
                                                foreach (RefFace tempFace in facesOnSurface)
                                                {
                                                    if (tempFace != prevFace)
                                                    {
                                                        foreach (RefEdge tempRefEdge in tempFace.RefEdges)
                                                        {
                                                            if (tempRefEdge.Edges.Contains(edge))
                                                            {
                                                                if (dictFaceSeg2D.ContainsKey(tempFace))
                                                                {
                                                                    dictFaceSeg2D[tempFace].Add(segment2D);
                                                                }
                                                                else
                                                                {
                                                                    List<Segment2D> newSegments = new List<Segment2D>();
                                                                    newSegments.Add(segment2D);
                                                                    dictFaceSeg2D.Add(tempFace, newSegments);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The segment on the new face starts at the common edge's node.
                                // That node is updated with extraP, the point where the previous
                                // entry left off.
                                extraSegment2D = new Segment2D();

                                extraSegment2D.StartNode = dictionaryEdgeNode[commonEdge];
                                UpdateNode(extraP, extraSegment2D, (extraSegment2D.StartNode as Node2D), true, projection);
                                extraSegment2D.CurvePoints.Add(extraSegment2D.StartNode.Point);

                                // Same axis-dropping projection as above, applied to the current
                                // entry's internal points.
                                foreach (CurvePoint point in intersectEntry.InternalPoints)
                                {
                                    Vector3D normal = point.GetSurfaceNormalAveraged();
                                    if (projection.Projection.IsX())
                                    {
                                        extraSegment2D.CurvePoints.Add(new Point2D() { X = point.Y, Y = point.Z, Nx = normal.Y, Ny = normal.Z });
                                    }
                                    else if (projection.Projection.IsZ())
                                    {
                                        extraSegment2D.CurvePoints.Add(new Point2D() { X = point.X, Y = point.Y, Nx = normal.X, Ny = normal.Y });
                                    }
                                    else if (projection.Projection.IsY())
                                    {
                                        extraSegment2D.CurvePoints.Add(new Point2D() { X = point.X, Y = point.Z, Nx = normal.X, Ny = normal.Z });
                                    }
                                }

                                // Advances the continuing point to whichever endpoint of the
                                // current entry is not within Tolerance.Intersect of the old
                                // extraP. If the old extraP matches EndPoint, the new one is
                                // StartPoint; otherwise it is EndPoint. The old value is kept in
                                // tempExtraP to find this entry's exit edge.
                                p1 = intersectEntry.StartPoint;
                                p2 = intersectEntry.EndPoint;

                                tempExtraP = extraP;

                                if (extraP.Point3D.DistanceTo(p2.Point3D) < Tolerance.Intersect)
                                {
                                    extraP = p1;
                                }
                                else
                                {
                                    extraP = p2;
                                }

                                // The new segment's information comes from the entry it lies on,
                                // not from the first entry.
                                result = GetSegmentInfo(funcTypeDictionary, curve, intersectEntry);
                                extraSegment2D.SegmentInfo = result;

                                {
                                    // The new segment is registered under its face, and under the
                                    // faces sharing an edge on the intersection, before its end
                                    // node is known.
                                    if (face != null && dictFaceSeg2D.ContainsKey(face))
                                    {
                                        dictFaceSeg2D[face].Add(extraSegment2D);
                                    }
                                    else if (face != null)
                                    {
                                        List<Segment2D> newSegments = new List<Segment2D>();
                                        newSegments.Add(extraSegment2D);
                                        dictFaceSeg2D.Add(face, newSegments);
                                    }

                                    // Add all edges on intersection to faces with edges on intersection
                                    if (intersectEntry.EdgesOnIntersection?.Count > 0)
                                    {
                                        foreach (Edge edge in intersectEntry.EdgesOnIntersection)
                                        {
                                            foreach (RefFace tempFace in facesOnSurface)
                                            {
                                                if (tempFace != face)
                                                {
                                                    foreach (RefEdge tempRefEdge in tempFace.RefEdges)
                                                    {
                                                        if (tempRefEdge.Edges.Contains(edge))
                                                        {
                                                            if (dictFaceSeg2D.ContainsKey(tempFace))
                                                            {
                                                                dictFaceSeg2D[tempFace].Add(extraSegment2D);
                                                            }
                                                            else
                                                            {
                                                                List<Segment2D> newSegments = new List<Segment2D>();
                                                                newSegments.Add(extraSegment2D);
                                                                dictFaceSeg2D.Add(tempFace, newSegments);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The new segment becomes the open one, and the end-node step
                                // below completes it. The current face and crossed edge become the
                                // reference for the next entry.
                                segment2D = extraSegment2D;
                                prevFace = face;
                                prevEdge = commonEdge;
                            }
                            else
                            {
                                // Same face as before: extraP advances as in the crossing branch,
                                // and the last crossed edge is reused to find the exit.
                                p1 = intersectEntry.StartPoint;
                                p2 = intersectEntry.EndPoint;

                                tempExtraP = extraP;

                                if (extraP.Point3D.DistanceTo(p2.Point3D) < Tolerance.Intersect)
                                {
                                    extraP = p1;
                                }
                                else
                                {
                                    extraP = p2;
                                }

                                // prevEdge stays null until the first crossing, so entries on the
                                // first face before any crossing set no end node.
                                commonEdge = prevEdge;
                            }

                            if (commonEdge != null)
                            {
                                // The exit edge is the other node-bearing edge of the current
                                // face, picked with tempExtraP, the point where the entry was
                                // entered. The open segment's end node becomes that edge's node,
                                // updated with the new extraP.
                                RefEdge otherEdge = FindOtherEdge(dictionaryEdgeNode, face, commonEdge, tempExtraP.Point3D, intersectEntry);

                                if (otherEdge != null)
                                {
                                    segment2D.EndNode = dictionaryEdgeNode[otherEdge];
                                    UpdateNode(extraP, segment2D, (segment2D.EndNode as Node2D), false, projection);
                                    segment2D.CurvePoints.Add(segment2D.EndNode.Point);

                                    // A segment is filtered into the panel and added to
                                    // Intersection2D only on the iteration that opened it. On
                                    // later same-face iterations, only its end node and point list
                                    // change.
                                    if (extraEdge)
                                    {
                                        if (!(segment2D.IsOnPosistiveSide() || isBothSides) && !(segment2D.SegmentInfo?.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.GIRDERFLG &&
                                            (Math.Abs(segment2D.StartNode.Point.X) < Tolerance.Snap || Math.Abs(segment2D.EndNode.Point.X) < Tolerance.Snap)))
                                        {

                                        }
                                        else
                                        {
                                            panelIntersect.Segments.Add(segment2D);
                                        }
                                        intersect2D.Segments.Add(segment2D);
                                    }
                                }
                            }
                        }
                    }


                    // The panel is added even when the walk produced no segments for it.
                    PanelIntersects.Add(panelIntersect);
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a key missing from dictionaryEdgeNode, is logged as a
                // warning under the modelling category. The panels finished so far are then
                // returned, and the panel in progress is dropped.
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
                return PanelIntersects;
            }

            return PanelIntersects;
        }
    }
}
