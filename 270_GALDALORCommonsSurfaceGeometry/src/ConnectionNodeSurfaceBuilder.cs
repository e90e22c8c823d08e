/*
 * Splits a connection-node surface, built from rows of segments, into sub-surfaces wherever the
 * function type or watertightness of the segments changes along the first row. It also builds the
 * curves that join the rows at each point index. GenerateSurfaceCurves drives every step: it turns
 * the segment rows into vertex lists, drops zero-length steps and sets the surface's overall type.
 * It then creates one location-plane curve per row and walks the point indices, building crossing
 * curves with BuildCurves and handing them to both the original surface and the current
 * sub-surface. Where all vertices at an index snap to intersecting surfaces, BuildSnapCurve fits a
 * curve by surface intersection between neighbouring rows, or uses a straight curve when that
 * fails. After the walk, points placed relative to a reference point are moved, and segments are
 * created for every curve gathered in the shared generatedCurves list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Every member is static; data passes between steps through the lists handed in, chiefly the
    /// vertex lists and the list of curves whose segments are created at the end.
    /// </summary>
    public class ConnectionNodeSurfaceBuilder : CrossSectionSurfaceBuilder
    {
        /// <summary>
        /// Generates Distinct Surfaces in case the segments of one curve row have distinct combinations of FunctionTypes and waterTightness
        /// </summary>
        public static List<ConnectionNodeSurface> GenerateSurfaceCurves(
            ConnectionNodeSurface surface,
            List<List<ConnectionNodeSurfaceSegment>> segmentListList,
            EnumProjection locationPlaneStartEnd)
        {
            // The same empty list is returned both when the input is rejected and when no split is
            // needed, as the end of the method shows.
            List<ConnectionNodeSurface> generatedSurfaces = new List<ConnectionNodeSurface>();

            // A row without segments yields no points, so nothing can be built; the method returns
            // before any indexing.
            if (segmentListList.Any(segments => segments.Count == 0))
            {
                return generatedSurfaces;
            }

            // The first row alone decides where splits happen and which function type each
            // sub-surface gets; the other rows only supply geometry.
            List<ConnectionNodeSurfaceSegment> startSegments = segmentListList[0];

            List<List<Vertex>> pointListList = new List<List<Vertex>>();

            foreach (List<ConnectionNodeSurfaceSegment> segments in segmentListList)
            {
                // RemoveDuplicatedPoints removes point i together with segment i-1, which assumes
                // that each row's vertex list holds one point more than its segments, in the same
                // order.
                pointListList.Add(GetPointListFromSegments(segments));
            }

            // Removal can empty a row: a row of one segment whose two points coincide loses point
            // 1 and segment 0. That is why the check is repeated below.
            RemoveDuplicatedPoints(segmentListList, pointListList);

            if (segmentListList.Any(segments => segments.Count == 0))
            {
                return generatedSurfaces;
            }

            // Runs before the count checks below, so the surface's function type and
            // watertightness are updated even when those checks then return an empty list.
            SetSurfaceProperties(surface, segmentListList);

            List<Curve> generatedCurves = new List<Curve>();

            // All rows must have equal point and segment counts because every later step indexes
            // all rows with the same iPoint.
            if (pointListList.Any(pList => pList.Count != pointListList[0].Count))
                return generatedSurfaces;

            if (segmentListList.Any(sList => sList.Count != segmentListList[0].Count))
                return generatedSurfaces;
            
            surface.Clear();
            

            List<Curve> rawCurves;
            // The trimming step pairs rawCurves[j] with pointListList[j], so the curves are
            // expected in row order.
            InitializeCrossSectionCurves(pointListList, locationPlaneStartEnd, out rawCurves);

            foreach (Curve rawCurve in rawCurves)
            {
                // Curve names are the surface name plus the curve's position, e.g. "S0" and "S1"
                // for a surface named S.
                rawCurve.Name = surface.Name + rawCurves.IndexOf(rawCurve);
            }

            // Raw curves join generatedCurves so that their segments are created at the end along
            // with all the others.
            generatedCurves.AddRange(rawCurves);
            AddLocationPlaneCurvesToSurface(surface, rawCurves);
            
            // nPoints comes from the first raw curve's point count, not from the vertex list;
            // GetSplitIndices and BuildCurves index the rows with it, so the two counts are
            // assumed to match.
            int nPoints = rawCurves[0].CurvePoints.Count;

            // The first sub-surface takes the first segment's function type and starts watertight;
            // the loop clears IsWaterTight as soon as one of its segments is not. Its name is e.g.
            // "S_Split0_OUTERSHELL".
            ConnectionNodeSurface previousSurface = new ConnectionNodeSurface
            {
                Name = surface.Name + "_Split" + generatedSurfaces.Count + "_" + startSegments[0].FunctionType,
                DisplayName = GetSplitSurfaceDisplayName(surface.DisplayName, generatedSurfaces.Count, startSegments[0].FunctionType, startSegments[0].FunctionTypeLevel2),
                FunctionType = startSegments[0].FunctionType,
                FunctionTypeLevel2 = startSegments[0].FunctionTypeLevel2,
                IsWaterTight = true
            };

            // Example with 5 points and segment types A, A, B, B: the only change lies between
            // segments 1 and 2, so splitIndices is [2]. Points 0 to 2 go to the first sub-surface
            // and points 2 to 4 to the second, with point 2 shared.
            List<int> splitIndices = GetSplitIndices(nPoints, startSegments);

            // The first sub-surface is kept only when at least one split exists; otherwise it
            // still receives curves but is never returned.
            if (splitIndices.Count > 0)
            {
                generatedSurfaces.Add(previousSurface);
            }
            // splitIdx points at the next split index to reach and becomes -1 once all split
            // indices have been consumed.
            int splitIdx = 0;
            for (int iPoint = 0; iPoint < nPoints; iPoint++)
            {
                // BuildCurves returns the curves crossing all rows at this point index and appends
                // the curves it creates to generatedCurves.
                List<Curve> genCurveList = BuildCurves(surface.Name + "_genCurve" + iPoint, iPoint, pointListList, IsAtKnuckleLine(iPoint, nPoints, segmentListList), generatedCurves);

                List<CurveReference> curveRefsOfNewSurface = new List<CurveReference>();
                foreach (Curve currCurve in genCurveList)
                {
                    CurveReference curveRefOriginalSurface = AddGeneratedCurveToSurface(surface, currCurve);
                    CurveReference curveRefNewSurface = AddGeneratedCurveToSurface(previousSurface, currCurve);
                    curveRefsOfNewSurface.Add(curveRefNewSurface);
                    // The first and last crossing curves bound both the original surface and the
                    // sub-surface.
                    if (iPoint == 0 || iPoint == (nPoints - 1))
                    {
                        curveRefOriginalSurface.OnBoundary = true;
                        curveRefNewSurface.OnBoundary = true;
                    }
                }
                // check if a split surface needs to be generated
                if (splitIdx > -1 && splitIndices.Count > 0 && splitIndices.Count > splitIdx && splitIndices[splitIdx] == iPoint)
                {
                    // The closing sub-surface spans from the previous split, or point 0, to this
                    // split; e.g. with splits [2, 5], reaching point 5 trims from 2 to 5.
                    int trimIndexEnd = splitIndices[splitIdx];
                    int trimIndexStart = splitIdx > 0 ? splitIndices[splitIdx - 1] : 0;
                    // Moves to the next split, or to -1 after the last one. That disables this
                    // branch, so the final trim is done by the else-if below.
                    splitIdx = splitIndices.Count > (splitIdx + 1) ? splitIdx + 1 : -1;
                    
                    // Done before previousSurface is replaced, so the trimmed row curves go to the
                    // sub-surface that has just closed.
                    AddTrimmedLocationPlaneCurvesToSubSurface(rawCurves, pointListList, trimIndexStart, trimIndexEnd, previousSurface, generatedCurves);

                    // The new sub-surface takes its type and initial watertightness from the
                    // segment that starts at this point, the first segment after the split.
                    previousSurface = new ConnectionNodeSurface
                    {
                        Name = surface.Name + "_Split" + generatedSurfaces.Count + "_" + startSegments[iPoint].FunctionType,
                        DisplayName = GetSplitSurfaceDisplayName(surface.DisplayName, generatedSurfaces.Count, startSegments[iPoint].FunctionType, startSegments[iPoint].FunctionTypeLevel2),
                        FunctionType = startSegments[iPoint].FunctionType,
                        FunctionTypeLevel2 = startSegments[iPoint].FunctionTypeLevel2,
                        IsWaterTight = startSegments[iPoint].IsWaterTight
                    };
                    generatedSurfaces.Add(previousSurface);
                    // The crossing curves at a split become a shared boundary: they are marked on
                    // the closing sub-surface and added again, also as boundary, to the new one.
                    for (int iCurve = 0; iCurve < curveRefsOfNewSurface.Count; iCurve++)
                    {
                        curveRefsOfNewSurface[iCurve].OnBoundary = true;
                        CurveReference curveRefNewSurface = AddGeneratedCurveToSurface(previousSurface, genCurveList[iCurve]);
                        curveRefNewSurface.OnBoundary = true;
                    }
                }
                else if (iPoint == nPoints - 1 && splitIndices.Count > 0)
                {
                    // At the last point, the still-open sub-surface receives row curves trimmed
                    // from the last split to the end; without splits no trimming happens.
                    AddTrimmedLocationPlaneCurvesToSubSurface(rawCurves, pointListList, splitIndices.Last(), nPoints - 1, previousSurface, generatedCurves);
                }
                // Segment iPoint runs from this point to the next, so the last point has no
                // segment of its own. At a split index previousSurface is already the new
                // sub-surface, so the segment counts toward it, and one leaky segment makes the
                // whole sub-surface not watertight.
                if (iPoint < nPoints - 1 && !startSegments[iPoint].IsWaterTight)
                {
                    previousSurface.IsWaterTight = false;
                }
            }

            foreach (List<Vertex> pList in pointListList)
            {
                // Runs after all curves exist, so points placed relative to a reference point take
                // that point's final coordinates, including snapped ones.
                UpdateReferencingPoints(pList);
            }

            foreach (Curve c in generatedCurves)
            {
                // Segments are created last, once every point coordinate has been settled.
                c.CreateCurveSegments();
            }
            // Any split index adds two sub-surfaces, so fewer than two means no split. The result
            // is then empty even though the original surface now carries the curves.
            if (generatedSurfaces.Count < 2)
            {
                return new List<ConnectionNodeSurface>();
            }
            else
            {
                // The original surface records the function type of each sub-surface in order,
                // repeats included, e.g. A, B, A.
                surface.UpdateSubFunctionTypes(generatedSurfaces.Select(s => s.FunctionType).ToList());
                return generatedSurfaces;
            }
        }

        /// <summary>
        /// Derives the surface's overall function type and watertightness from the first row of
        /// segments only.
        /// </summary>
        private static void SetSurfaceProperties(Surface surface, List<List<ConnectionNodeSurfaceSegment>> segmentListList)
        {
            // A null or empty row list leaves the surface untouched.
            List<ConnectionNodeSurfaceSegment> startSegments = segmentListList?.FirstOrDefault();
            if (startSegments == null)
            {
                return;
            }

            // Sub function types are reset here; GenerateSurfaceCurves sets them again only when
            // it returns a split.
            surface.UpdateSubFunctionTypes(new List<EnumSurfaceFunctionType>());


            List<EnumSurfaceFunctionType> functionTypes1 = startSegments.Select(s => s.FunctionType).ToList();
            List<EnumSurfaceFunctionTypeLevel2> functionTypes2 = startSegments.Select(s => s.FunctionTypeLevel2).ToList();
            EnumSurfaceFunctionType actualType1;
            EnumSurfaceFunctionTypeLevel2 actualType2;
            // When GetTheOneAndOnlyType finds a single type on both levels, those types are used.
            // When AreAllTypesOuterShell accepts the mixture, the surface becomes OUTERSHELL with
            // an UNDEFINED second level. Any other mixture is UNDEFINED on both levels.
            if (EnumSurfaceFunctionTypeHelper.GetTheOneAndOnlyType(functionTypes1, out actualType1) && EnumSurfaceFunctionTypeHelper.GetTheOneAndOnlyType(functionTypes2, out actualType2))
            {
                surface.FunctionType = actualType1;
                surface.FunctionTypeLevel2 = actualType2;
            }
            else if (EnumSurfaceFunctionTypeHelper.AreAllTypesOuterShell(functionTypes1, functionTypes2))
            {
                surface.FunctionType = EnumSurfaceFunctionType.OUTERSHELL;
                surface.FunctionTypeLevel2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
            }
            else
            {
                surface.FunctionType = EnumSurfaceFunctionType.UNDEFINED;
                surface.FunctionTypeLevel2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
            }            

            // The surface is watertight only if every segment of the first row is; an empty row
            // counts as watertight, since TrueForAll returns true for it.
            surface.IsWaterTight = startSegments.TrueForAll(seg => seg.IsWaterTight);
        }

        /// <summary>
        /// Returns the point indices where consecutive segments of the first row differ in function
        /// type or watertightness; each index is the point between segment i-1 and segment i.
        /// </summary>
        private static List<int> GetSplitIndices(int n, IReadOnlyList<ConnectionNodeSurfaceSegment> segmentsStart)
        {
            List<int> splitIndices = new List<int>();
            
            // The iPoint < n - 1 test keeps segmentsStart[iPoint] within the n - 1 segments a row
            // of n points has, so every change between adjacent segments is found.
            for (int iPoint = 1; iPoint < n; iPoint++)
            {
                if ((iPoint > 0 && iPoint < n - 1 && !segmentsStart[iPoint - 1].FunctionTypeEqual(segmentsStart[iPoint]))||
                    (iPoint > 0 && iPoint < n - 1 && segmentsStart[iPoint - 1].IsWaterTight != segmentsStart[iPoint].IsWaterTight))
                {
                    splitIndices.Add(iPoint);
                }
            }
            return splitIndices;
        }

        /// <summary>
        /// Removes all duplicate points of the vertexList in all lists of the given segments and from the given vertex list
        /// (assert: all segmentLists have corresponding points in the points container list))
        /// </summary>
        private static void RemoveDuplicatedPoints(List<List<ConnectionNodeSurfaceSegment>> segmentListList, List<List<Vertex>> pointListList)
        {
            // Walks backwards so that removing index i never shifts indices still to be visited;
            // index 0 is never removed, so a run of equal points collapses onto its first point.
            for (int i = pointListList[0].Count - 1; i > 0; i--)
            {
                // One row with a coincident pair is enough to drop that index from all rows, which
                // keeps the rows aligned.
                if (IsPointEqualToPrevious(i, pointListList))
                {
                    foreach (List<Vertex> pList in pointListList)
                    {
                        pList.RemoveAt(i);
                    }
                    foreach (List<ConnectionNodeSurfaceSegment> segments in segmentListList)
                    {
                        // Segment i-1 is the zero-length one between the removed point and its
                        // predecessor; e.g. with points P0 to P3 and P2 equal to P1, point 2 and
                        // segment 1 are removed.
                        segments.RemoveAt(i - 1);
                    }
                }
            }
        }
        
        /// <summary>
        /// Gives a sub-surface its own copy of every row curve, limited to the stretch between two
        /// point indices by edge overrides rather than by cutting the curve.
        /// </summary>
        private static void AddTrimmedLocationPlaneCurvesToSubSurface(List<Curve> curves, List<List<Vertex>> pointListList, int trimStartIndex, int trimEndIndex, ConnectionNodeSurface splitSurf, List<Curve> curvesToUpdate)
        {
            for (int j = 0; j < curves.Count; j++)
            {
                List<Vertex> pList = pointListList[j];
                Curve curveCopy = curves[j].CreateCopy();
                // Copies go into curvesToUpdate so that their segments are created with the rest
                // at the end.
                curvesToUpdate.Add(curveCopy);
                // Inserted at position j so that the sub-surface keeps the row order of the
                // original.
                CurveReference curveRef = splitSurf.InsertCurve(curveCopy, j);

                Vertex v1 = pList[trimStartIndex];
            
                curveRef.StartOfFirstEdgeOverride = v1.Point.Point3D;
                Vertex v2 = pList[trimEndIndex];
                curveRef.EndOfLastEdgeOverride = v2.Point.Point3D;
                
                splitSurf.LocationPlaneCurves.Add(curveRef);
                curveRef.OnBoundary = true;
                // References are added only when the copy has exactly one curve point per vertex,
                // since trimStartIndex and trimEndIndex address both lists.
                // SetPointCoordinatesFromReferencePoint and BuildSnapCurve move a vertex's
                // references, so these curve points then follow the vertex.
                if (pointListList[j].Count == curveRef.Curve.CurvePoints.Count)
                {
                    v1.VertexReferences.Add(new VertexReference(){Point = curveRef.Curve.CurvePoints[trimStartIndex]});
                    v2.VertexReferences.Add(new VertexReference(){Point = curveRef.Curve.CurvePoints[trimEndIndex]});
                }
            }
        }

        public static string GetSplitSurfaceDisplayName(string baseName, int index, EnumSurfaceFunctionType functionType, EnumSurfaceFunctionTypeLevel2 functionType2)
        {
            // For example, base "Base", index 1, OUTERSHELL and UNDEFINED give "Base Split1
            // (OUTERSHELL)".
            return baseName + " Split" + index + " (" + GetNameFromFunctionTypes(functionType, functionType2) + ")";
        }

        private static string GetNameFromFunctionTypes(EnumSurfaceFunctionType functionType1, EnumSurfaceFunctionTypeLevel2 functionType2)
        {
            // An UNDEFINED second level is left out; otherwise both enum names are joined with a
            // comma, e.g. "A, B".
            if (functionType2 == EnumSurfaceFunctionTypeLevel2.UNDEFINED)
            {
                return functionType1.ToString();
            }
            return functionType1 + ", " + functionType2;
        }
        
        /// <summary>
        /// Index i counts as a duplicate when, in any row, point i lies within snap distance of
        /// point i-1 and both snap to the same first intersecting surface, or both to none.
        /// </summary>
        private static bool IsPointEqualToPrevious(int i, List<List<Vertex>> pointListList)
        {
            if (i <= 0)
            {
                return false;
            }

            foreach (List<Vertex> pList in pointListList)
            {
                CurvePoint cp = pList[i].Point;
                CurvePoint refCp = pList[i - 1].Point;
                // Compares the squared distance with the squared tolerance, which avoids a square
                // root.
                if (!(cp.DistanceToSquared(refCp) < Tolerance.SnapSquared))
                {
                    continue;
                }
                Surface s1 = GetSnapSurface(cp);
                Surface s2 = GetSnapSurface(refCp);
                // Two unsnapped points both give null, and null equals null, so close plain points
                // are merged too.
                if (s1 == s2)
                {
                    return true;
                }
            }
            return false;
        }

        private static Surface GetSnapSurface(CurvePoint cp)
        {
            // Null when the point has no connection-node info or no intersecting surfaces; the
            // first surface alone stands for the point.
            return cp?.ConnectionNodeSurfaceInfo?.IntersectingSurfaces?.FirstOrDefault();
        }
        
        /// <summary>
        /// Three passes let a point that refers to another point, which itself refers to a third,
        /// pick up updated coordinates even when it comes before its reference in the list.
        /// </summary>
        private static void UpdateReferencingPoints(List<Vertex> pointList)
        {
            for (int iRun = 0; iRun < 3; iRun++)
            {
                for (int i = 0; i < pointList.Count; i++)
                {
                    UpdateReferencingPoints(pointList[i], pointList);
                }
            }
        }

        /// <summary>
        /// Only reference points in the same row are considered; a point whose RefPoint lies in
        /// another list is not moved here.
        /// </summary>
        private static void UpdateReferencingPoints(Vertex point, List<Vertex> possibleRefPoints)
        {
            foreach (Vertex refPoint in possibleRefPoints)
            {
                // The condition repeats the guard of SetPointCoordinatesFromReferencePoint: only
                // unsnapped points, those without intersecting surfaces, follow their reference
                // point.
                if (point.Point.ConnectionNodeSurfaceInfo != null
                    && point.Point.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count == 0
                    && point.Point.ConnectionNodeSurfaceInfo.RefPoint == refPoint.Point
                    && refPoint != point)
                {
                    SetPointCoordinatesFromReferencePoint(point, refPoint);
                }
            }
        }

        private static void SetPointCoordinatesFromReferencePoint(Vertex point, Vertex refPoint)
        {
            // Points snapped to a surface keep the position found by intersection instead of
            // following a reference point.
            if (point.Point.ConnectionNodeSurfaceInfo == null 
                || point.Point.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count > 0
                || point.Point.ConnectionNodeSurfaceInfo.RefPoint != refPoint.Point
                || point == refPoint)
            {
                return;
            }

            // Each axis with a stored offset becomes the reference coordinate plus that offset;
            // e.g. reference X 10 and offset -2 give X 8. Axes without an offset keep their own
            // value.
            if (point.Point.ConnectionNodeSurfaceInfo.XRelativeToRefPoint.HasValue)
            {
                point.Point.X = refPoint.Point.X + point.Point.ConnectionNodeSurfaceInfo.XRelativeToRefPoint.Value;
            }
            if (point.Point.ConnectionNodeSurfaceInfo.YRelativeToRefPoint.HasValue)
            {
                point.Point.Y = refPoint.Point.Y + point.Point.ConnectionNodeSurfaceInfo.YRelativeToRefPoint.Value;
            }
            if (point.Point.ConnectionNodeSurfaceInfo.ZRelativeToRefPoint.HasValue)
            {
                point.Point.Z = refPoint.Point.Z + point.Point.ConnectionNodeSurfaceInfo.ZRelativeToRefPoint.Value;
            }

            // Copies the new position to every vertex reference except the first, so curve points
            // registered through the vertex follow it.
            for (int j = 1; j < point.VertexReferenceCount; j++)
            {
                point.GetVertexReferences()[j].Point.Point3D = point.Point.Point3D;
            }
        }
        
        /// <summary>
        /// Builds the curves crossing all rows at one point index and returns them; curves created
        /// here, unlike reused ones, are also appended to curvesToUpdate.
        /// </summary>
        public static List<Curve> BuildCurves(string baseName, int iPoint, List<List<Vertex>> pointsListList, bool isAtKnuckleLine, List<Curve> curvesToUpdate)
        {
            List<Curve> generatedCurves = new List<Curve>();
            // With no rows there is nothing to connect.
            if (pointsListList.Count == 0)
            {
                return generatedCurves;
            }
            // Every row must hold at least iPoint + 1 vertices.
            List<Vertex> vertices = pointsListList.Select(pList => pList[iPoint]).ToList();
            
            // When all vertices snap along the same axes, each neighbouring pair of rows gets its
            // own intersection curve, so n rows give n - 1 curves and a single row gives none.
            if (IsSnapping(vertices))
            {
                for (int iSnap = 0; iSnap < vertices.Count - 1; iSnap++)
                {
                    Curve curve = InitializeCurve(baseName + iSnap);
                    List<Vertex> vertices1 = pointsListList[iSnap];
                    List<Vertex> vertices2 = pointsListList[iSnap + 1];
                    BuildSnapCurve(curve, iPoint, vertices1, vertices2);
                    generatedCurves.Add(curve);
                    curvesToUpdate.Add(curve);
                }
            }
            else
            {
                CurvePoint masterCp;
                ConnectionNodeSurface masterSurface;
                // If HasMasterNode finds a master surface and AreLocationPlanesEqual accepts it,
                // that surface's existing curve at the master point is reused. It is not added to
                // curvesToUpdate, so it gets no new segments here, and a null curve leaves this
                // point without one.
                if (HasMasterNode(vertices, out masterCp, out masterSurface) && AreLocationPlanesEqual(vertices, masterSurface))
                {
                    Curve curveAtPoint = masterSurface.GetCurveAtStartLocationPoint(masterCp);
                    if (curveAtPoint != null)
                    {
                        generatedCurves.Add(curveAtPoint);
                    }
                }
                else
                {
                    // Otherwise one curve is passed through the vertices of all rows in row order.
                    Curve curve = InitializeCurve(baseName);

                    if (isAtKnuckleLine)
                    {
                        CreateCurve(vertices, curve, false);
                    }
                    else
                    {
                        CreateCurve(vertices, curve, false);
                    }

                    generatedCurves.Add(curve);
                    curvesToUpdate.Add(curve);
                }
            }
            // The knuckle-line side code is applied to every returned curve, including one reused
            // from a master surface.
            if (isAtKnuckleLine)
            {
                foreach (Curve genCurve in generatedCurves)
                {
                    genCurve.SideCode = EnumSideCode.KnuckleLine;
                }
            }

            return generatedCurves;
        }

        /// <summary>
        /// True when every vertex has connection-node info, shares the first vertex's intersection
        /// axis and start-end axis, that axis is not Undefined, and each vertex has at least one
        /// intersecting surface.
        /// </summary>
        private static bool IsSnapping(List<Vertex> points)
        {
            return points.TrueForAll(p => p.Point.ConnectionNodeSurfaceInfo != null && points[0].Point.ConnectionNodeSurfaceInfo != null && p.Point.ConnectionNodeSurfaceInfo.IntersectionAxis == points[0].Point.ConnectionNodeSurfaceInfo.IntersectionAxis && p.Point.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis == points[0].Point.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis && p.Point.ConnectionNodeSurfaceInfo.IntersectionAxis != EnumSnapPlane.Undefined && p.Point.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count > 0 && points[0].Point.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count > 0);
        }

        /// <summary>
        /// Fits the curve between the same point index of two adjacent rows by intersecting the
        /// surfaces both points snap to, cut by a plane through neighbouring points. When that
        /// fails it uses a straight curve between the two vertices.
        /// </summary>
        private static void BuildSnapCurve(Curve scurve, int index, IReadOnlyList<Vertex> vertices1, IReadOnlyList<Vertex> vertices2)
        {
            Vertex v1 = vertices1[index];
            Vertex v2 = vertices2[index];

            CurvePoint cp1 = v1.Point;
            CurvePoint cp2 = v2.Point;

            List<PlaneObject> planesPointPair;
            // Neighbours define the cutting plane: the first point uses the next index, the last
            // uses the previous, and inner points try previous, then next. Each row needs at least
            // two points.
            if (index == 0)
            {
                planesPointPair = new List<PlaneObject>
                {
                    TryBuildIntersectionPlane(cp1, cp2, vertices1[1].Point, vertices2[1].Point)
                };
            }
            else if (index == vertices1.Count - 1)
            {
                planesPointPair = new List<PlaneObject>()
                {
                    TryBuildIntersectionPlane(cp1, cp2, vertices1[index - 1].Point, vertices2[index - 1].Point)
                };
            }
            else
            {
                planesPointPair = new List<PlaneObject>()
                {
                    TryBuildIntersectionPlane(cp1, cp2, vertices1[index - 1].Point, vertices2[index - 1].Point),
                    TryBuildIntersectionPlane(cp1, cp2, vertices1[index + 1].Point, vertices2[index + 1].Point)
                };
            }

            // TryBuildIntersectionPlane returns null when no plane can be defined; without any
            // plane the straight curve is used.
            planesPointPair = planesPointPair.Where(p => p != null).ToList();
            if (planesPointPair.Count <= 0)
            {
                CreateCurve(new List<Vertex> { v1, v2 }, scurve, false);
                return;
            }

            List<Surface> intersectingSurfaces = new List<Surface>();

            // Collects both points' intersecting surfaces, skipping surfaces already present.
            intersectingSurfaces.AddRange(cp1.ConnectionNodeSurfaceInfo.IntersectingSurfaces);
            foreach (Surface surface in cp2.ConnectionNodeSurfaceInfo.IntersectingSurfaces)
            {
                if (!intersectingSurfaces.Contains(surface))
                {
                    intersectingSurfaces.Add(surface);
                }
            }

            // The start and end planes bound the intersection curve at each point's start-end axis
            // value.
            PlaneObject planeStart = new PlaneObject
            {
                PlaneType = EnumPlaneType.IntersectAxis,
                Axis = cp1.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis,
                Value = cp1.ConnectionNodeSurfaceInfo.IntersectionStartEndValue
            };
            PlaneObject planeEnd = new PlaneObject
            {
                PlaneType = EnumPlaneType.IntersectAxis,
                Axis = cp2.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis,
                Value = cp2.ConnectionNodeSurfaceInfo.IntersectionStartEndValue
            };
            // The nearest values are averaged, e.g. 2.0 and 4.0 give 3.0; the nearest axes
            // themselves are taken from cp1 only.
            double nearestValue = (cp1.ConnectionNodeSurfaceInfo.NearestValue 
                + cp2.ConnectionNodeSurfaceInfo.NearestValue) / 2.0;
            double nearestValue2 = (cp1.ConnectionNodeSurfaceInfo.NearestValue2 
                + cp2.ConnectionNodeSurfaceInfo.NearestValue2) / 2.0;
            scurve.DefineCurveByIntersection(intersectingSurfaces, planesPointPair.First(), planeStart, planeEnd, cp1.ConnectionNodeSurfaceInfo.NearestAxis, nearestValue, cp1.ConnectionNodeSurfaceInfo.NearestAxis2, nearestValue2);
            
            // A second plane, which exists only for inner points, is tried when the first does not
            // yield a curve ending on the start or end plane.
            if (!IsSnapIntersectionSuccessful(scurve, planeStart, planeEnd) && planesPointPair.Count > 1)
            {
                scurve.DefineCurveByIntersection(intersectingSurfaces, planesPointPair.Last(), planeStart, planeEnd, cp1.ConnectionNodeSurfaceInfo.NearestAxis, nearestValue, cp1.ConnectionNodeSurfaceInfo.NearestAxis2, nearestValue2);
            }
            if (!IsSnapIntersectionSuccessful(scurve, planeStart, planeEnd))
            {
                // Failure is recorded on both points, and the curve is replaced by a straight line
                // between the vertices.
                cp1.ConnectionNodeSurfaceInfo.IsSnapSuccessful = false;
                cp2.ConnectionNodeSurfaceInfo.IsSnapSuccessful = false;
                scurve.CurvePoints.Clear();
                CreateCurve(new List<Vertex> { v1, v2 }, scurve, false);
                return;
            }
            cp1.ConnectionNodeSurfaceInfo.IsSnapSuccessful = true;
            cp2.ConnectionNodeSurfaceInfo.IsSnapSuccessful = true;
            // On success, every curve point already registered on each vertex moves to the
            // matching end of the new curve, so earlier curves meet it exactly.
            foreach (CurvePoint cp in v1.VertexReferences.Select(vr => vr.Point))
            {
                cp.Point3D = scurve.CurvePoints[0].Point3D;
            }
            foreach (CurvePoint cp in v2.VertexReferences.Select(vr => vr.Point))
            {
                cp.Point3D = scurve.CurvePoints[scurve.CurvePoints.Count - 1].Point3D;
            }

            cp1.AddIntersectionCurve(scurve);
            cp2.AddIntersectionCurve(scurve);

            // The new curve's end points are registered after the move, so later moves of these
            // vertices carry them along.
            v1.VertexReferences.Add(new VertexReference { Point = scurve.CurvePoints[0] });
            v2.VertexReferences.Add(new VertexReference { Point = scurve.CurvePoints[scurve.CurvePoints.Count - 1] });
        }

        /// <summary>
        /// Accepts a curve of at least two points whose first and last points each lie in either
        /// the start or the end plane within Snap1D; which end lies in which plane is not checked.
        /// </summary>
        private static bool IsSnapIntersectionSuccessful(Curve intersectionCurve, PlaneObject planeStart, PlaneObject planeEnd)
        {
            if (intersectionCurve.CurvePoints.Count < 2)
            {
                return false;
            }
            if (!planeStart.IsPointInPlane(intersectionCurve.CurvePoints[0].Point3D, Tolerance.Snap1D)
                && !planeEnd.IsPointInPlane(intersectionCurve.CurvePoints[0].Point3D, Tolerance.Snap1D))
            {
                return false;
            }
            if (!planeStart.IsPointInPlane(intersectionCurve.CurvePoints[intersectionCurve.CurvePoints.Count - 1].Point3D, Tolerance.Snap1D)
                && !planeEnd.IsPointInPlane(intersectionCurve.CurvePoints[intersectionCurve.CurvePoints.Count - 1].Point3D, Tolerance.Snap1D))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a three-point plane through both snap points and the first neighbour, only when
        /// both points snap by plane; the second neighbour must also lie in that plane.
        /// </summary>
        private static PlaneObject BuildIntersectionPlane(CurvePoint cp1, CurvePoint cp2, CurvePoint previousPoint1, CurvePoint previousPoint2)
        {
            if ((cp1.ConnectionNodeSurfaceInfo.IntersectionAxis != EnumSnapPlane.Plane) ||
                (cp2.ConnectionNodeSurfaceInfo.IntersectionAxis != EnumSnapPlane.Plane))
            {
                return null;
            }
            // Collinear points span no plane.
            if (ArePointsCollinear(cp1.Point3D, cp2.Point3D, previousPoint1.Point3D))
            {
                return null;
            }
            PlaneObject plane = new PlaneObject
            {
                PlaneType = EnumPlaneType.ThreePoint,
                P1 = new PointObject(cp1),
                P2 = new PointObject(cp2),
                P3 = new PointObject(previousPoint1),
            };

            // If the fourth point is off the plane, the four points do not share a plane, so an
            // error is logged and no plane is returned.
            if (!plane.IsPointInPlane(previousPoint2, Tolerance.Snap))
            {
                //should never occurr
                LogService.Error(System.Reflection.MethodBase.GetCurrentMethod()?.ToString() + " => " 
                    + "Error defining plane from four points. The fourth point is not lying in the plane defined by the first three\r\n"
                    + "Points:\r\n"
                    + cp1 + "\r\n"
                    + cp2 + "\r\n"
                    + previousPoint1 + "\r\n"
                    + previousPoint2 + "\r\n", false, false);
                return null;
            }
            return plane;
        }

        /// <summary>
        /// The cross product of p2-p1 and p3-p1 has near-zero length for points on one line, e.g.
        /// (0,0,0), (1,0,0), (2,0,0) give length 0; NaN also counts as collinear.
        /// </summary>
        private static bool ArePointsCollinear(Point3D p1, Point3D p2, Point3D p3)
        {
            Vector3D cp = Vector3D.CrossProduct((p2 - p1), p3 - p1);
            return Double.IsNaN(cp.Length) || cp.Length < Tolerance.Snap;
        }
        
        /// <summary>
        /// Axis intersections get a plane from the axis and start-end values of both points, and
        /// the neighbour points are used only for plane intersections; null when neither case
        /// applies.
        /// </summary>
        public static PlaneObject TryBuildIntersectionPlane(CurvePoint cp1, CurvePoint cp2, CurvePoint prevOrNextPoint1, CurvePoint prevOrNextPoint2)
        {
            if (ConnectionNodeSurfaceCurvePointInfo.IsWellDefinedAxisIntersection(cp1.ConnectionNodeSurfaceInfo, cp2.ConnectionNodeSurfaceInfo))
            {
                return BuildIntersectionPlane(cp1.ConnectionNodeSurfaceInfo.IntersectionAxis, cp1.ConnectionNodeSurfaceInfo.IntersectionValue, cp2.ConnectionNodeSurfaceInfo.IntersectionValue,
                    cp1.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis, cp1.ConnectionNodeSurfaceInfo.IntersectionStartEndValue, cp2.ConnectionNodeSurfaceInfo.IntersectionStartEndValue);
            }
            if (ConnectionNodeSurfaceCurvePointInfo.IsWellDefinedPlaneIntersection(cp1.ConnectionNodeSurfaceInfo, cp2.ConnectionNodeSurfaceInfo))
            {
                return BuildIntersectionPlane(cp1, cp2, prevOrNextPoint1, prevOrNextPoint2);
            }
            return null;
        }
    }
}
