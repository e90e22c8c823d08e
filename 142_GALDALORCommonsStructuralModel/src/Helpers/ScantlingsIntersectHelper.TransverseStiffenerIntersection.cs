/*
 * Converts structural model objects into 2D section data. TransverseStiffenerIntersection collects
 * the curves of a stiffener path that lie on a limit plane and chains them end to end into one
 * ordered point list. It then projects each point into the projection's local frame with web and
 * flange data, and adds a midpoint found by arc length. IntersectCellTopology cuts a part's room
 * arrangement with the projection plane one surface at a time and adds the resulting 2D panels and
 * nodes to the intersection. It then builds 2D compartments from the face-to-segment map that is
 * handed to CreatePanel2D. The private helpers pick the curve sort order and assemble the
 * compartment cells.
 */
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers;

public partial class ScantlingsIntersectHelper
{
    #region projection 2d

    public static Stiffener2DIntersect? LongitudinalStiffenerIntersection(
        Projection2D                        projection,
        GALDALOR.Commons.StructuralModel.Model.Stiffener stiffener)
    {
        // Passes the projection's own plane as the limit and null as the last argument to the
        // four-argument overload, and returns its result unchanged.
        return LongitudinalStiffenerIntersection(projection, stiffener, projection.GetPlaneObject(), null);
    }

    public static TrvStiffener2DIntersect? TransverseStiffenerIntersection(
        Projection2D                        projection,
        GALDALOR.Commons.StructuralModel.Model.Stiffener stiffener,
        PlaneObject                         limit,
        bool                                ignoreInPlaneCheck = false)
    {
        // A path with no co-edges has nothing to project, so no 2D stiffener is produced.
        if (stiffener.Path.Wire.CoEdges.Count == 0)
        {
            return null;
        }

        if (stiffener.GlobalModelReference.HasValue)
        {
            // A stiffener with a global model reference that has no parent part is skipped
            // entirely rather than projected.
            if (stiffener.GlobalModelReference.Value.ParentPart is null)
            {
                return null;
            }
        }


        var curveReferences = new List<CurveReference>();

        // Keeps at most one curve reference per co-edge, taken from the first edge. With
        // ignoreInPlaneCheck only edgeless co-edges are dropped. Otherwise a non-null limit also
        // drops any co-edge whose start or end vertex is off that plane within Tolerance.Snap.
        foreach (var item in stiffener.Path.Wire.CoEdges)
        {
            if (ignoreInPlaneCheck)
            {
                if (item.Edge.Edges.Count == 0)
                {
                    continue;
                }
            }
            else
            {
                if (limit is not null
                    && (!limit.IsPointInPlane(item.Start.Vertex.GetVertexReferences()[0].Point.Point3D, Tolerance.Snap) || !limit.IsPointInPlane(item.End.Vertex.GetVertexReferences()[0].Point.Point3D, Tolerance.Snap))
                    || item.Edge.Edges.Count == 0)
                {
                    continue;
                }
            }
            var curveref = item.Edge.Edges[0].CurveReference;
            // IndexOf removes duplicates when several co-edges share one curve reference. Curves
            // with fewer than two points are excluded because later steps read both a first and a
            // last point.
            if (curveReferences.IndexOf(curveref) == -1)
            {
                if (curveref.Curve.CurvePoints.Count > 1)
                    curveReferences.Add(curveref);
            }
        }

        if (curveReferences.Count == 0)
        {
            return null;
        }

        var orderedCurveRefs = new List<Tuple<CurveReference, bool>>();

        // Looks for a free end of the chain: a curve whose first point, or else whose last point,
        // lies within snap distance of no endpoint of any other curve. The bool stored with each
        // curve is true when the curve is walked forward from point 0.
        if (curveReferences.Count > 1)
        {
            CurveReference? curveReferenceStart = null;
            var             isStart             = true;
            for (var i = 0; i < curveReferences.Count; i++)
            {
                var  cur            = curveReferences[i];
                var  isFirst        = true;
                var  isSndFirst     = true;
                for (var j = 0; j < curveReferences.Count; j++)
                {
                    if (j == i)
                    {
                        continue;
                    }

                    var comp = curveReferences[j];
                    if (isFirst)
                    {
                        // Squared distances are compared with SnapSquared, which avoids a square
                        // root for each pair of endpoints.
                        if (cur.Curve.CurvePoints[0].DistanceToSquared(comp.Curve.CurvePoints[0]) < Tolerance.SnapSquared 
                            ||  cur.Curve.CurvePoints[0].DistanceToSquared(comp.Curve.CurvePoints[comp.Curve.CurvePoints.Count-1]) < Tolerance.SnapSquared)
                        {
                            isFirst = false;
                        }
                    }

                    if (isSndFirst)
                    {
                        if (cur.Curve.CurvePoints[cur.Curve.CurvePoints.Count-1].DistanceToSquared(comp.Curve.CurvePoints[0]) < Tolerance.SnapSquared
                            ||  cur.Curve.CurvePoints[cur.Curve.CurvePoints.Count-1].DistanceToSquared(comp.Curve.CurvePoints[comp.Curve.CurvePoints.Count-1]) < Tolerance.SnapSquared)
                        {
                            isSndFirst = false;
                        }
                    }
                }

                // The first point is tested before the last, so a curve that is loose at both ends
                // starts the chain in its stored direction.
                if (isFirst)
                {
                    curveReferenceStart = cur;
                    break;
                }

                if (isSndFirst)
                {
                    curveReferenceStart = cur;
                    isStart = false;
                    break;
                }
            }

            // If every endpoint touches another curve, as in a closed loop, there is no start and
            // the method returns null.
            if (curveReferenceStart is null)
            {
                return null;
            }

            curveReferences.Remove(curveReferenceStart);
            orderedCurveRefs.Add(new Tuple<CurveReference, bool>(curveReferenceStart, isStart));
            // curvePointLast is the open end of the chain so far. For a reversed start curve that
            // is its point 0.
            var curvePointLast          = curveReferenceStart.Curve.CurvePoints[curveReferenceStart.Curve.CurvePoints.Count - 1];
            if (!isStart)
            {
                curvePointLast          = curveReferenceStart.Curve.CurvePoints[0];
            }

            // Greedy chaining: each pass attaches the first remaining curve whose start (forward)
            // or end (reversed) meets the open end, then moves the open end to that curve's far
            // point.
            while (curveReferences.Count > 0)
            {
                var foundCurveReference = false;
                for (var i = 0; i < curveReferences.Count; ++i)
                {
                    var curvePoint = curveReferences[i];
                    if (curvePoint.Curve.CurvePoints[0].DistanceToSquared(curvePointLast) < Tolerance.SnapSquared)
                    {
                        foundCurveReference = true;
                        orderedCurveRefs.Add(new Tuple<CurveReference, bool>(curvePoint, true));
                        curvePointLast = curvePoint.Curve.CurvePoints[curvePoint.Curve.CurvePoints.Count - 1];
                        curveReferences.RemoveAt(i);
                        break;
                    }

                    if (curvePoint.Curve.CurvePoints[curvePoint.Curve.CurvePoints.Count - 1].DistanceToSquared(curvePointLast) < Tolerance.SnapSquared)
                    {
                        foundCurveReference = true;
                        orderedCurveRefs.Add(new Tuple<CurveReference, bool>(curvePoint, false));
                        curvePointLast = curvePoint.Curve.CurvePoints[0];
                        curveReferences.RemoveAt(i);
                        break;
                    }
                }

                // When nothing connects, the remaining curves are dropped by clearing the list.
                // This ends the loop, and only the connected chain is projected.
                if (!foundCurveReference)
                {
                    curveReferences.Clear();
                }
            }
        }
        else
        {
            orderedCurveRefs.Add(new Tuple<CurveReference, bool>(curveReferences[0], true));
        }

        // The flange orientation maps to a sign: Left gives -1, Right gives +1, and any other
        // value gives 0. The sign scales the flange direction vector below.
        var orient = 0; // no orientation
        if (stiffener.FlangeOrientationValue == FlangeOrientations.Left)
        {
            orient = -1;
        }
        else if (stiffener.FlangeOrientationValue == FlangeOrientations.Right)
        {
            orient = 1;
        }

        // BackSide flips the surface normal used for the mid-position web direction. Every other
        // panel side keeps it.
        var panelSide = stiffener.PanelSideValue == PanelSides.BackSide ? -1.0 : 1.0;

        // With ignoreInPlaneCheck a fresh Projection2D is stored on the result and fixed at the
        // first chained point's coordinate on the limit's axis. Point positions below are still
        // transformed with the projection that was passed in.
        var intersectProjection = ignoreInPlaneCheck ? new Projection2D() : projection;

        if (ignoreInPlaneCheck && orderedCurveRefs.Count > 0)
        {
            // This null check runs only on the ignoreInPlaneCheck path. On the other path a null
            // limit simply skips the plane test.
            if (limit == null)
                return null;

            switch (limit.Axis)
            {
                case EnumIntersectPlane.X:
                    intersectProjection.SetXProjection(orderedCurveRefs[0].Item1.Curve.CurvePoints[0].Point3D.X);
                    break;
                case EnumIntersectPlane.Y:
                    intersectProjection.SetYProjection(orderedCurveRefs[0].Item1.Curve.CurvePoints[0].Point3D.Y);
                    break;
                case EnumIntersectPlane.Z:
                    intersectProjection.SetZProjection(orderedCurveRefs[0].Item1.Curve.CurvePoints[0].Point3D.Z);
                    break;
            }
        }

        // The result is typed with the stiffener's purpose and result id, and it carries the
        // projection chosen above. SetSpans copies span data from the stiffener before any points
        // are added.
        TrvStiffener2DIntersect new2DStiffener = new TrvStiffener2DIntersect(stiffener, ShouldUseGlobalStiffenerReference())
        {
            Purpose      = stiffener.Purpose,
            Id           = stiffener.GetResultId(),
            Projection   = intersectProjection
        };

        new2DStiffener.SetSpans(stiffener);

        var first = true;
        foreach (var tuple in orderedCurveRefs)
        {
            var cur              = tuple.Item1;
            var isStart          = tuple.Item2;
            // After the first curve, each curve skips one point because its joining endpoint
            // duplicates the previous curve's last point. For example, curves of 3 and 4 points
            // give 3 + 3 = 6 points.
            var numCurvePoints   = cur.Curve.CurvePoints.Count;
            if (tuple != orderedCurveRefs[0])
                numCurvePoints--;
            for (var j = 0; j < numCurvePoints; ++j)
            {
                // Index mapping: the first forward curve uses j. Later forward curves use j+1,
                // skipping point 0. Reversed curves use count-1-j, which for a later curve with
                // count reduced by one runs from its second-last point down to point 0, skipping
                // the shared last point.
                var curvePointPos = j;
                if (isStart)
                {
                    if (tuple != orderedCurveRefs[0])
                        curvePointPos = j+1;
                }
                else
                {
                    curvePointPos = (numCurvePoints - 1) - j;
                }
                var curvePoint = cur.Curve.CurvePoints[curvePointPos];
                // The web direction is computed in world space at the curve point, then
                // transformed into local 2D. Only its X and Y are kept, and Z is dropped.
                var approximateWebDirection = stiffener.GetApproximateWebDirectionForGraphics(curvePoint.Point3D, out var surfaceNormal, cur);
                var approximateWebDirectionProjected = projection.WorldToLocal.Transform(approximateWebDirection);

                var curvePointPosition = projection.WorldToLocal.Transform(curvePoint.Point3D);

                var trvStiffenerPoint = new TrvStiffenerPoint
                {
                    WebDirection = new Vector2D { X = approximateWebDirectionProjected.X, Y = approximateWebDirectionProjected.Y },
                    FlangeDirection = orient,
                    Position = new Point2D { X = curvePointPosition.X, Y = curvePointPosition.Y },
                    CurvePoint = curvePoint
                };

                new2DStiffener.PointsList.Add(trvStiffenerPoint);

                // Only the first emitted point sets Position1, the overall WebDirection and the
                // FlangeDirection. The flange direction is the surface normal crossed with the
                // curve's surface direction, scaled by orient, so it is a zero vector when orient
                // is 0.
                if (first)
                {
                    first = false;

                    var flangeDir = projection.WorldToLocal.Transform((Vector3D.CrossProduct(surfaceNormal, cur.Curve.CurvePoints[curvePointPos].SurfaceDirectionVector) * orient));
                    var flangeDir2D = new Vector2D { X = flangeDir.X, Y = flangeDir.Y };

                    new2DStiffener.Position1     = trvStiffenerPoint.Position;
                    new2DStiffener.WebDirection  = trvStiffenerPoint.WebDirection;
                    new2DStiffener.FlangeDirection = flangeDir2D;
                }
            }
        }

        // Arc lengths are collected per curve in chain order so that the midpoint search can walk
        // them cumulatively.
        var arclengths = new List<double>();
        var totalArcL = 0.0;
        foreach (var curveRef in orderedCurveRefs)
        {
            var arclength = curveRef.Item1.Curve.GetArcLength();
            arclengths.Add(arclength);
            totalArcL += arclength;
        }

        var midLength = totalArcL / 2;
        var prevLength = 0.0;

        // Finds the curve whose cumulative range, widened by Tolerance.Snap, holds half the total
        // length. For example, lengths 2 and 3 give a midpoint of 2.5. The first curve covers 0 to
        // 2 and is skipped. The second covers 2 to 5, so arcT = 0.5 / 3 ≈ 0.167. Zero-length
        // curves are never chosen.
        for (var j = 0; j < orderedCurveRefs.Count; j++)
        {
            var curveRef = orderedCurveRefs[j];
            var arcLength = arclengths[j];

            if (arcLength > 0.0 &&
                midLength >= prevLength - Tolerance.Snap &&
                midLength <= prevLength + arcLength + Tolerance.Snap)
            {
                // found arc
                var arcT = (midLength - prevLength) / arcLength;
                var pointAtArcT = curveRef.Item1.Curve.GetPointAtT(arcT);
                var surfaceNormalAtArcLength =
                    curveRef.Item1.GetApproximateSurfaceNormal(pointAtArcT);
                // The mid web direction is the curve's approximate surface normal at that point,
                // flipped by panelSide. This differs from the per-point web directions, which come
                // from the stiffener.
                var webDir = projection.WorldToLocal.Transform(
                                                               surfaceNormalAtArcLength *
                                                               panelSide);
                var webDirP = projection.WorldToLocal.Transform(pointAtArcT);

                new2DStiffener.WebDirectionAtMidPosition =
                    new Vector2D { X = webDir.X, Y = webDir.Y };
                new2DStiffener.MidPosition =
                    new Point2D { X = webDirP.X, Y = webDirP.Y };
                break;
            }

            prevLength += arcLength;
        }

        // Position2 is the last emitted point. The chain is never empty at this stage, so Last()
        // has an element.
        new2DStiffener.Position2 = new2DStiffener.PointsList.Last().Position;

        return new2DStiffener;
    }

    #endregion

    #region xsection 2d

    public static void IntersectCellTopology(
        GeometryPart  part,
        IIntersection2D intersect2D,
        Projection2D  projection,
        bool          forceCreateBothSidesPanels,
        int           numInternalPoint          = 12,
        bool          forcePosition             = false,
        bool          hasSimplifiedImportedCells = false)
    {
        // int2D is null when intersect2D is not an Intersection2D. In that case panels are still
        // added, but node registration and compartment creation are skipped.
        var int2D        = intersect2D as Intersection2D;
        var cellTopology = part.RoomArrangement;

        if (cellTopology == null)
        {
            return;
        }

        // Unless forcePosition is set, the projection plane is moved on its own axis to a position
        // returned by FindBestPosition from P1's coordinate and the cell topology. This changes
        // the projection object the caller passed in.
        if (!forcePosition)
        {
            if (projection.Projection.IsX())
            {
                var projPos = FindBestPosition(EnumCoordinate.X, projection.P1.X, cellTopology);
                projection.SetXProjection(projPos);
            }
            else if (projection.Projection.IsY())
            {
                var projPos = FindBestPosition(EnumCoordinate.Y, projection.P1.Y, cellTopology);
                projection.SetYProjection(projPos);
            }
            else if (projection.Projection.IsZ())
            {
                var projPos = FindBestPosition(EnumCoordinate.Z, projection.P1.Z, cellTopology);
                projection.SetZProjection(projPos);
            }
        }

        // The plane is read after the position is adjusted, so every intersection below uses the
        // adjusted plane.
        var planeObject = projection.GetPlaneObject();

        FindXSectFacesCreateNodes(cellTopology, projection, out var xSectFaces, out var allNodes);

        var dictFaceSeg2D = new Dictionary<RefFace, List<Segment2D>>();
        var boundingBox = part.BoundingBox;

        ListListFaceIntersectEntry traversalCache = default;
        Dictionary<CurveSegment, CurveSegmentSurfaceInfo> ortThCache = default;

        // The loop stops only when xSectFaces empties. Within this method only GetSurfaceFaces
        // receives the list, so that call has to take out the faces it groups for the first face's
        // surface.
        while (xSectFaces.Count > 0)
        {
            var surfaceUniqueName = xSectFaces[0].Faces[0].Surface.ParentConceptScriptableName;
            var surfaceConceptName = xSectFaces[0].Faces[0].Surface.ParentConceptName;
            var surfaceSurfaceName = xSectFaces[0].Faces[0].Surface.Name;

            GetSurfaceFaces(surfaceUniqueName, xSectFaces, out var surfaceFaces, out var surfaces);

            var sortingCriterion = GetSortingCriterion(surfaceFaces[0].Faces[0].Surface, projection);

            // In Create2DL mode the internal point count is overwritten with 2. Because the
            // parameter itself changes, the value also holds for every later surface.
            if (IntersectMode == IntersectMode.Create2DL)
            {
                numInternalPoint = 2;
            }

            // The out caches are replaced on each iteration and passed straight to CreatePanel2D
            // for the same surface. They are not carried over between surfaces.
            var intersectedCurves =
                IntersectHelper.IntersectPlaneSurfacesSplitAtFunctionTypeChange(
                                                                                surfaces[0].Name, planeObject, surfaces,
                                                                                sortingCriterion,
                                                                                numInternalPoint, out ortThCache,
                                                                                out traversalCache
                                                                               );

            // Unmatched panels are created on both sides when the part's bounding box has a
            // starboard extent or when the caller forces it.
            var createUnmatchedBothSides = boundingBox.HasStarboardExtent() || forceCreateBothSidesPanels;
            var panelIntersections = CreatePanel2D(cellTopology, intersect2D, projection, allNodes, surfaceSurfaceName,
                                                   surfaceFaces, ortThCache, traversalCache, intersectedCurves,
                                                   planeObject,
                                                   dictFaceSeg2D, createUnmatchedBothSides);

            // Panels without segments are dropped. Unnamed panels take the surface's unique and
            // concept names.
            foreach (var panel2D in panelIntersections)
            {
                if (panel2D.Segments.Count > 0)
                {
                    if (string.IsNullOrWhiteSpace(panel2D.Name))
                    {
                        panel2D.Name      = surfaceUniqueName;
                        panel2D.SurfaceConceptName = surfaceConceptName;
                    }

                    intersect2D.Panels.Add(panel2D);
                }
            }
        }

        // Nodes are added only after all surfaces are processed, because the shared allNodes
        // dictionary is filled across every surface's panels.
        foreach (var node2D in allNodes.Values)
        {
            int2D?.AddNode(node2D);
        }

        // The null-conditional comparison is false when int2D is null, so compartments are built
        // only for a real Intersection2D that has segments.
        if (int2D?.Segments.Count > 0)
        {
            CreateIntersectionCompartments(int2D, part, dictFaceSeg2D, hasSimplifiedImportedCells);
        }
    }

    #endregion

    #region private

    private static EnumSortCriterion GetSortingCriterion(
        Surface         surface,
        Projection2D projection)
    {
        // Stays Undefined when the projection is on none of X, Y or Z.
        var sortingCriterion       = EnumSortCriterion.Undefined;
        EnumCoordinate orientationCoordinate = default;

        // evaluate whether whereas to sort surfaces vertically or horizontally
        if (projection.Projection.IsX())
        {
            // For X projections the surface decides the criterion along its longitudinal
            // scantlings axis. The orientation coordinate it returns is not used here.
            surface.GetScantlingsAxisAndSortCriterion(EnumScantlingsDirection.Longitudinal, false, false,
                                                      out orientationCoordinate,
                                                      out sortingCriterion);
        }
        else if (projection.Projection.IsY())
        {
            var boundingBox = surface.BoundingBox;
            sortingCriterion = EnumSortCriterion.IncreasingZ;
            // For Y projections the curves are sorted by increasing Z, unless the surface spans
            // less than 0.4 in Z, in which case they are sorted by increasing X.
            if (System.Math.Abs(boundingBox.MaxPoint.Z - boundingBox.MinPoint.Z) < 0.4)
            {
                sortingCriterion = EnumSortCriterion.IncreasingX;
            }
        }
        else if (projection.Projection.IsZ())
        {
            var boundingBox = surface.BoundingBox;
            // For Z projections the Y direction depends on the surface's side: increasing on
            // starboard, decreasing otherwise. A surface spanning less than 0.4 in Y falls back to
            // increasing X.
            sortingCriterion = surface.IsAtStarBoardSide(false) ? EnumSortCriterion.IncreasingY : EnumSortCriterion.DecreasingY;
            if (System.Math.Abs(boundingBox.MaxPoint.Y - boundingBox.MinPoint.Y) < 0.4)
            {
                sortingCriterion = EnumSortCriterion.IncreasingX;
            }
        }

        return sortingCriterion;
    }

    private static void CreateIntersectionCompartments(
        Intersection2D                                                               int2D,
        GeometryPart                                                                 part,
        Dictionary<RefFace, List<Segment2D>> dictFaceSeg2D,
        bool hasSimplifiedImportedCells)
    {
        // For each cell, gathers the 2D segments mapped from the cell's faces, removing
        // duplicates. Each cell is then turned into a Cell2D.
        foreach (var comp in part.Compartments)
        {
            foreach (var cell in comp.Cells)
            {
                var allSegments = new List<Segment2D>();
                foreach (var cof in cell.Faces)
                {
                    if (dictFaceSeg2D.ContainsKey(cof.Face))
                    {
                        foreach (var seg2D in dictFaceSeg2D[cof.Face])
                        {
                            // Segments missing either end point are skipped, both as candidates
                            // and as existing entries.
                            if (seg2D?.StartNode?.Point != null &&
                                seg2D.EndNode?.Point != null)
                            {
                                var sameSeg = false;
                                foreach (var existingSeg2D in allSegments)
                                {
                                    if (existingSeg2D?.StartNode?.Point != null &&
                                        existingSeg2D.EndNode?.Point != null)
                                    {
                                        // A segment counts as a duplicate when both endpoints
                                        // match within Tolerance.Snap in X and Y, either in the
                                        // same direction or swapped.
                                        if (System.Math.Abs(seg2D.StartNode.Point.X - existingSeg2D.StartNode.Point.X) < Tolerance.Snap &&
                                            System.Math.Abs(seg2D.StartNode.Point.Y - existingSeg2D.StartNode.Point.Y) < Tolerance.Snap &&
                                            System.Math.Abs(seg2D.EndNode.Point.X - existingSeg2D.EndNode.Point.X) < Tolerance.Snap &&
                                            System.Math.Abs(seg2D.EndNode.Point.Y - existingSeg2D.EndNode.Point.Y) < Tolerance.Snap)
                                        {
                                            sameSeg = true;
                                            break;
                                        }

                                        if (System.Math.Abs(seg2D.StartNode.Point.X - existingSeg2D.EndNode.Point.X) < Tolerance.Snap &&
                                            System.Math.Abs(seg2D.StartNode.Point.Y - existingSeg2D.EndNode.Point.Y) < Tolerance.Snap &&
                                            System.Math.Abs(seg2D.EndNode.Point.X - existingSeg2D.StartNode.Point.X) < Tolerance.Snap &&
                                            System.Math.Abs(seg2D.EndNode.Point.Y - existingSeg2D.StartNode.Point.Y) < Tolerance.Snap)
                                        {
                                            sameSeg = true;
                                            break;
                                        }
                                    }
                                }

                                if (!sameSeg)
                                {
                                    allSegments.Add(seg2D);
                                }
                            }
                        }
                    }
                }

                // comp2D is passed as null each time, so every cell that has segments gets its own
                // new Compartment2D, even when cells share one compartment.
                CreateIntersectionCompartment(comp, cell, null, int2D, allSegments, dictFaceSeg2D);
            }
        }

        // And finally sync the sides.
        int2D.UpdateSegmentLeftRightCompartment(hasSimplifiedImportedCells);
    }

    private static void CreateIntersectionCompartment(
        Compartment     comp,
        RefCell3D     cell,
        Compartment2D comp2D,
        Intersection2D                          int2D,
        List<Segment2D> allSegments,
        Dictionary<RefFace, List<Segment2D>> dictFaceSeg2D)
    {
        // A cell with no segments is not attached to any compartment, yet it is still assigned to
        // the internal-face segments below.
        var compCell2D = new Cell2D();

        foreach (var seg2D in allSegments)
        {
            compCell2D.Segments.Add(seg2D);
        }

        if (compCell2D.Segments.Count > 0)
        {
            if (comp2D == null)
            {
                comp2D = new Compartment2D(comp);
                int2D.Compartments.Add(comp2D);
            }

            comp2D.Cells.Add(compCell2D);

            compCell2D.Compartment2D = comp2D;
        }

        // Only the first segment mapped to each internal face is marked, with this cell on both
        // its left and its right side.
        foreach (var face in cell.InternalFaces)
        {
            if (dictFaceSeg2D.ContainsKey(face))
            {
                var segs2D = dictFaceSeg2D[face];

                segs2D[0].RightCell = compCell2D;
                segs2D[0].LeftCell = compCell2D;
            }
        }
    }

    #endregion
}
