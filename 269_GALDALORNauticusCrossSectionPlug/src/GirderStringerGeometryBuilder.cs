/*
 * Builds the curves and split surfaces of girder and stringer webs and flanges in a cross section,
 * starting from matching lists of surface segments. Each public method turns every segment list
 * into a vertex list and builds location-plane curves through those vertices. It then walks the
 * vertex index and makes one generated curve per index. Web curves are snapped onto surfaces or
 * offset from the previous curve by the web height; flange curves push the web height curve
 * sideways by the breadth, or reuse an existing web curve. Each generated curve goes onto the
 * parent surface and onto the current split surface, and a new split starts wherever function type
 * or watertightness changes between consecutive segments. The web call hands out its root and
 * height curves, which the flange call needs for its tip curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin
{
    /// <summary>
    /// All members are static and share no state; results pass between calls only through
    /// arguments, out parameters and the curve, vertex and surface objects they modify.
    /// </summary>
    public sealed class GirderStringerGeometryBuilder : CrossSectionSurfaceBuilder
    {
        /// <summary>
        /// Generate web surface curves and surfaces.
        /// </summary>
        /// <param name="surface">The surface to generate points should be added (at the end) to the *first* segment in each of the referenced segment lists.</param>
        /// <param name="segmentListList">segment list list.</param>
        /// <param name="locationPlaneStartEnd">the Start/end location plane for generating a cross section profile.</param>
        /// <param name="webHeight">web height.</param>
        /// <param name="webOrientation">web orientation.</param>
        /// <param name="panelSide">panel side.</param>
        /// <param name="webRootCurve">Web root curve which is the lowest curve in web.</param>
        /// <param name="webHeightCurve">Web height curve which is the highest curve in web.</param>
        /// <returns>The collection of split surfaces that are genenrated.</returns>
        public static List<ConnectionNodeSurface> GenerateWebSurfaceCurves(ConnectionNodeSurface surface,
            List<List<ConnectionNodeSurfaceSegment>> segmentListList,
            EnumProjection locationPlaneStartEnd, double webHeight, WebOrientations webOrientation, PanelSides panelSide,
            out Curve webRootCurve, out Curve webHeightCurve)
        {
            // Both out curves are cleared first so that every early return leaves them null; the
            // root curve is later set only if the first generated curve is not null.
            webRootCurve = null;
            webHeightCurve = null;
            // An empty segment list gives no points to build from, so an empty list is returned
            // before the surface is touched.
            if (segmentListList.Any(segments => segments.Count == 0))
            {
                return new List<ConnectionNodeSurface>();
            }

            // segmentsStart is the first list in segmentListList, is used as default referenced segment list
            List<ConnectionNodeSurfaceSegment> segmentsStart = segmentListList[0];

            // One vertex list per segment list; vertex i of every list together feeds generated
            // curve i, and BuildWebCurves accepts exactly two vertices per index, so two segment
            // lists are expected.
            List<List<Vertex>> pointListList = new List<List<Vertex>>();

            foreach (List<ConnectionNodeSurfaceSegment> segments in segmentListList)
            {
                pointListList.Add(GetPointListFromSegments(segments));
            }

            List<ConnectionNodeSurface> generatedSurfaces = new List<ConnectionNodeSurface>();

            // make sure number of points is the same for each segment (e.g. both upper and lower flange has 8-points if one side has 8!)
            if (pointListList.Any(pList => pList.Count != pointListList[0].Count))
            {
                return generatedSurfaces;
            }

            // Mismatched segment counts also return before the surface is cleared, so the surface
            // keeps its previous curves, faces and edges.
            if (segmentListList.Any(sList => sList.Count != segmentListList[0].Count))
            {
                return generatedSurfaces;
            }

            // From here the surface is rebuilt; an empty list returned further down still leaves
            // it holding the newly built curves.
            surface.CurveReferences.Clear();
            surface.Faces.Clear();
            surface.Edges.Clear();

            // The point count of these location-plane curves, not the vertex list length, sets how
            // many generated curves are built.
            InitializeCrossSectionCurves(pointListList, locationPlaneStartEnd, out List<Curve> createdCurves);

            foreach (Curve c in createdCurves)
            {
                // Names use the curve's position in the list; a surface named Web gives curves
                // Web0, Web1 and so on.
                c.Name = $"{surface.Name}{createdCurves.IndexOf(c)}";
            }

            AddLocationPlaneCurvesToSurface(surface, createdCurves);

            // One generated curve is made per point on the first location-plane curve.
            int ptCount = createdCurves[0].CurvePoints.Count;

            {
                // The first split surface takes the first segment's function type and starts
                // watertight. It is only kept when the segments differ somewhere, and the loop may
                // still clear IsWaterTight.
                ConnectionNodeSurface induceSurface = new ConnectionNodeSurface
                {
                    Name = $"{surface.Name}_Split{generatedSurfaces.Count}_{segmentsStart[0].FunctionType}",
                    DisplayName =
                        $"{surface.DisplayName} Split{generatedSurfaces.Count} ({segmentsStart[0].FunctionType})",
                    FunctionType = segmentsStart[0].FunctionType,
                    IsWaterTight = true
                };
                // only create new split surface if: segmentsStart does not contain only segments with same function type AND with the same waterTight value
                // if all segments have the same function type, though, then we don't need to do any splitting at all.
                if (!segmentsStart.TrueForAll(seg => seg.FunctionType == segmentsStart[0].FunctionType) ||
                    !segmentsStart.TrueForAll(seg => seg.IsWaterTight == segmentsStart[0].IsWaterTight))
                {
                    generatedSurfaces.Add(induceSurface);
                    AddLocationPlaneCurvesToSurface(induceSurface, createdCurves);
                }

                // Holds each generated curve by index so that curve i can be offset from curve
                // i−1; an entry is null when BuildWebCurves gets other than two vertices.
                Dictionary<int, Curve> curveDict = new Dictionary<int, Curve>();

                for (int i = 0; i < ptCount; i++)
                {
                    // Index 0 has no previous curve, so it always goes through BuildSnapCurve.
                    // Later indices are offset from the previous generated curve unless
                    // IsSnappingToSurface reports true for the i-th vertices. With no snapping,
                    // each step adds one more web-height offset along the local normal.
                    var featureCurve = BuildWebCurves($"{surface.Name}_genCurve{i}",
                        pointListList.Select(pList => pList[i]).ToList(),
                        ConnectionNodeSurfaceCurvePointInfo.IsSnappingToSurface(pointListList.Select(pList => pList[i].Point.ConnectionNodeSurfaceInfo).ToList()),
                        i > 0 ? curveDict[i - 1] : null,
                        webHeight, webOrientation, panelSide, out Curve unCutCurve);

                    curveDict.Add(i, featureCurve);

                    // webRootCurve comes from index 0 and webHeightCurve from the last index; the
                    // flange builder measures its sideways direction between these two.
                    if (i == 0 && featureCurve != null)
                    {
                        webRootCurve = featureCurve;
                    }

                    if (i == ptCount - 1)
                    {
                        webHeightCurve = featureCurve;
                    }
                    // Each curve is registered twice, on the parent and on the split surface being
                    // filled; cr2 belongs to the split that closes here if a new one starts below.
                    CurveReference cr = AddGeneratedCurveToSurface(surface, featureCurve);
                    CurveReference cr2 = AddGeneratedCurveToSurface(induceSurface, featureCurve);

                    //First and last generated curves are always defined as OnBoundary = true, First and last encapsulate entire curve
                    if (i == 0 || i == ptCount - 1)
                    {
                        cr.OnBoundary = true;
                        cr2.OnBoundary = true;
                    }

                    // A split starts at interior curve i when segment i differs from segment i−1
                    // in function type or watertightness. With types A, A, B on segments 0–2, the
                    // split comes at i = 2, and curve 2 closes the A surface and opens the B
                    // surface.
                    if ((i > 0 && i < ptCount - 1 &&
                        segmentsStart[i - 1].FunctionType != segmentsStart[i].FunctionType)
                        || (i > 0 && i < ptCount - 1 &&
                            segmentsStart[i - 1].IsWaterTight != segmentsStart[i].IsWaterTight))
                    {
                        induceSurface = new ConnectionNodeSurface
                        {
                            Name = $"{surface.Name}_Split{generatedSurfaces.Count}_{segmentsStart[i].FunctionType}",
                            DisplayName =
                                $"{surface.DisplayName} Split{generatedSurfaces.Count} ({segmentsStart[i].FunctionType})",
                            FunctionType = segmentsStart[i].FunctionType,
                            IsWaterTight = segmentsStart[i].IsWaterTight
                        };

                        generatedSurfaces.Add(induceSurface);
                        AddLocationPlaneCurvesToSurface(induceSurface, createdCurves);

                        // cr2 still points into the previous split surface, so curve i becomes its
                        // closing boundary before crNew makes it the opening boundary of the new
                        // one.
                        cr2.OnBoundary = true;

                        CurveReference crNew = AddGeneratedCurveToSurface(induceSurface, featureCurve);
                        crNew.OnBoundary = true;
                    }

                    // Watertightness is settled per segment: one non-watertight segment marks the
                    // whole current split non-watertight. The last index has no following segment
                    // and is skipped.
                    if (i < ptCount - 1 && !segmentsStart[i].IsWaterTight)
                    {
                        induceSurface.IsWaterTight = false;
                    }
                }

                // Refreshing waits until all curves exist, because UpdateVertexReferences moves
                // points of earlier curves when a later curve shares a vertex.
                foreach (CurveReference cr in surface.CurveReferences)
                {
                    // Have to re-create curves here since the control points have been modified
                    cr.Curve.CreateCurveSegments();
                }

                // Fewer than two splits means no splitting is needed; the caller gets an empty
                // list while the parent surface keeps the curves just built.
                if (generatedSurfaces.Count < 2)
                {
                    return new List<ConnectionNodeSurface>();
                }

                // The parent receives the function types of all splits in split order, duplicates
                // included.
                surface.UpdateSubFunctionTypes(generatedSurfaces.Select(s => s.FunctionType).ToList());

                return generatedSurfaces;
            }
        }

        /// <summary>
        /// Generate flange surface curves and surfaces.
        /// </summary>
        /// <param name="surface">The surface to generate points should be added (at the end) to the *first* segment in each of the referenced segment lists.</param>
        /// <param name="segmentListList">segment list list.</param>
        /// <param name="locationPlaneStartEnd">the Start/end location plane for generating a cross section profile.</param>
        /// <param name="flangeBreadth">flange breadth.</param>
        /// <param name="flangeOrientation">flange orientation.</param>
        /// <param name="isTBar">is the flange of a T-bar.</param>
        /// <param name="webIndex">Index of the web for T-bar in segmentListList.</param>
        /// <param name="webRootCurve">Web root curve which indicates the lowest curve in web.</param>
        /// <param name="webHeightCurve">Web height curve which indicates the highest curve in web.</param>
        /// <returns>The collection of split surfaces that are genenrated.</returns>
        public static List<ConnectionNodeSurface> GenerateFlangeSurfaceCurves(ConnectionNodeSurface surface,
            List<List<ConnectionNodeSurfaceSegment>> segmentListList,
            EnumProjection locationPlaneStartEnd, double flangeBreadth, FlangeOrientations flangeOrientation, bool isTBar,
            int webIndex, Curve webRootCurve, Curve webHeightCurve)
        {
            // A T-bar flange has a tip on each side of the web, so each tip gets half the breadth;
            // a breadth of 200 puts each tip 100 from the web height curve.
            if (isTBar)
            {
                flangeBreadth = flangeBreadth / 2;
            }

            // An empty segment list returns an empty list before the surface is touched.
            if (segmentListList.Any(segments => segments.Count == 0))
            {
                return new List<ConnectionNodeSurface>();
            }

            // segmentsStart is the first list in segmentListList, is used as default referenced segment list
            List<ConnectionNodeSurfaceSegment> segmentsStart = segmentListList[0];

            List<List<Vertex>> pointListList = new List<List<Vertex>>();

            foreach (List<ConnectionNodeSurfaceSegment> segments in segmentListList)
            {
                pointListList.Add(GetPointListFromSegments(segments));
            }

            List<ConnectionNodeSurface> generatedSurfaces = new List<ConnectionNodeSurface>();

            // make sure number of points is the same for each segment (e.g. both upper and lower flange has 8-points if one side has 8!)
            if (pointListList.Any(pList => pList.Count != pointListList[0].Count))
            {
                return generatedSurfaces;
            }

            // Both count checks return before the surface is modified, leaving its previous
            // curves, faces and edges in place.
            if (segmentListList.Any(sList => sList.Count != segmentListList[0].Count))
            {
                return generatedSurfaces;
            }

            surface.CurveReferences.Clear();
            surface.Faces.Clear();
            surface.Edges.Clear();

            // createdCurves collects the location-plane curves plus the tip curves so that all of
            // them get fresh segments at the end; a reused web curve is kept out of it.
            List<Curve> createdCurves = new List<Curve>();
            InitializeCrossSectionCurves(pointListList, locationPlaneStartEnd, out List<Curve> flatCurves);
            createdCurves.AddRange(flatCurves);

            foreach (Curve c in flatCurves)
            {
                c.Name =
                    $"{surface.Name}{flatCurves.IndexOf(c)}";
            }
            AddLocationPlaneCurvesToSurface(surface, flatCurves);

            // One curve is expected per point on the first location-plane curve.
            int ptCount = flatCurves[0].CurvePoints.Count;

            {
                // Same rule as for webs: the first split surface starts watertight with the first
                // segment's function type, and it is kept only if the segments differ.
                ConnectionNodeSurface induceSurface = new ConnectionNodeSurface
                {
                    Name = $"{surface.Name}_Split{generatedSurfaces.Count}_{segmentsStart[0].FunctionType}",
                    DisplayName =
                        $"{surface.DisplayName} Split{generatedSurfaces.Count} ({segmentsStart[0].FunctionType})",
                    FunctionType = segmentsStart[0].FunctionType,
                    IsWaterTight = true
                };

                // only create new split surface if: segmentsStart does not contain only segments with same function type AND with the same waterTight value
                // if all segments have the same function type and waterTight value, though, then we don't need to do any splitting at all.
                if (!segmentsStart.TrueForAll(seg => seg.FunctionType == segmentsStart[0].FunctionType) ||
                    !segmentsStart.TrueForAll(seg => seg.IsWaterTight == segmentsStart[0].IsWaterTight))
                {
                    generatedSurfaces.Add(induceSurface);
                    AddLocationPlaneCurvesToSurface(induceSurface, flatCurves);
                }

                // At most one branch supplies each index's curve. For a T-bar, index 0 is the
                // right tip, webIndex the reused web curve and index 2 the left tip. For other
                // flanges, index 1 is the single tip. So a T-bar with webIndex 1 and three points
                // gives right tip, web, left tip.
                for (int i = 0; i < ptCount; i++)
                {
                    List<Vertex> pList = pointListList.Select(pL => pL[i]).ToList();

                    Curve curve = null;

                    // When HasMasterNode succeeds and AreLocationPlanesEqual agrees, the curve
                    // that mdSf returns for midPoint is reused instead of building a new one.
                    if (i == webIndex && HasMasterNode(pList, out CurvePoint midPoint, out ConnectionNodeSurface mdSf) && AreLocationPlanesEqual(pList, mdSf))
                    {
                        curve = mdSf.GetCurveAtStartLocationPoint(midPoint);
                        if (curve != null)
                        {
                            // Appending to flatCurves hands this curve to later
                            // AddLocationPlaneCurvesToSurface calls for new splits. createdCurves
                            // is left unchanged, so the reused curve is not re-segmented below.
                            flatCurves.Add(curve);
                        }
                    }
                    else if (i == 0 & isTBar)
                    {
                        // The T-bar tip at index 0 is built as the right-hand tip.
                        curve = BuildFlangeTipCurve($"{surface.Name}_genCurve{i}", pList, flangeBreadth, webRootCurve, webHeightCurve, true);
                        createdCurves.Add(curve);
                    }
                    else if (i == 1 && !isTBar)
                    {
                        // For a single-sided flange the tip side follows flangeOrientation: Right
                        // subtracts the sideways axis, and any other orientation adds it.
                        curve = BuildFlangeTipCurve($"{surface.Name}_genCurve{i}", pointListList.Select(pList => pList[i]).ToList(), flangeBreadth, webRootCurve, webHeightCurve, flangeOrientation == FlangeOrientations.Right);
                        createdCurves.Add(curve);
                    }
                    else if (i == 2 & isTBar)
                    {
                        // The T-bar tip at index 2 is built as the left-hand tip.
                        curve = BuildFlangeTipCurve($"{surface.Name}_genCurve{i}", pointListList.Select(pList => pList[i]).ToList(), flangeBreadth, webRootCurve, webHeightCurve, false);
                        createdCurves.Add(curve);
                    }

                    // A missing curve ends the method with the splits gathered so far. This
                    // happens for an index that no branch covers, or when a builder returns null.
                    // The parent keeps only the curves added before this index, and the refresh
                    // and split-count check below are skipped.
                    if (curve == null)
                    {
                        return generatedSurfaces;
                    }

                    CurveReference cr = AddGeneratedCurveToSurface(surface, curve);
                    CurveReference cr2 = AddGeneratedCurveToSurface(induceSurface, curve);

                    //First and last generated curves are always defined as OnBoundary = true, First and last encapsulate entire curve
                    if (i == 0 || i == ptCount - 1)
                    {
                        cr.OnBoundary = true;
                        cr2.OnBoundary = true;
                    }

                    // Same split rule as for webs: a change in function type or watertightness
                    // between segments i−1 and i opens a new split on curve i.
                    if ((i > 0 && i < ptCount - 1 &&
                        segmentsStart[i - 1].FunctionType != segmentsStart[i].FunctionType)
                        || (i > 0 && i < ptCount - 1 &&
                            segmentsStart[i - 1].IsWaterTight != segmentsStart[i].IsWaterTight))
                    {
                        induceSurface = new ConnectionNodeSurface
                        {
                            Name = $"{surface.Name}_Split{generatedSurfaces.Count}_{segmentsStart[i].FunctionType}",
                            DisplayName =
                                $"{surface.DisplayName} Split{generatedSurfaces.Count} ({segmentsStart[i].FunctionType})",
                            FunctionType = segmentsStart[i].FunctionType,
                            IsWaterTight = segmentsStart[i].IsWaterTight
                        };

                        generatedSurfaces.Add(induceSurface);
                        AddLocationPlaneCurvesToSurface(induceSurface, flatCurves);

                        cr2.OnBoundary = true;

                        CurveReference crNew = AddGeneratedCurveToSurface(induceSurface, curve);
                        crNew.OnBoundary = true;
                    }

                    // One non-watertight segment marks the current split surface non-watertight.
                    if (i < ptCount - 1 && !segmentsStart[i].IsWaterTight)
                    {
                        induceSurface.IsWaterTight = false;
                    }
                }

                // Refreshes the location-plane and tip curves, whose points UpdateVertexReferences
                // may have moved.
                foreach (Curve reCreateCurve in createdCurves)
                {
                    // Have to re-create curves here since the control points have been modified
                    reCreateCurve.CreateCurveSegments();
                }

                // Fewer than two splits returns an empty list, while the parent keeps its new
                // curves.
                if (generatedSurfaces.Count < 2)
                {
                    return new List<ConnectionNodeSurface>();
                }

                surface.UpdateSubFunctionTypes(generatedSurfaces.Select(s => s.FunctionType).ToList());

                return generatedSurfaces;
            }
        }

        /// <summary>
        /// Starts from the root point's averaged surface normal and lets the helper adjust it
        /// toward horizontal or vertical per webOrientation. The result is scaled by length and
        /// reversed on a right panel side. An adjusted direction (0, 0, 1) with length 300 gives
        /// (0, 0, 300), or (0, 0, −300) on the right side.
        /// </summary>
        private static Vector3D ComputeWebOffsetVector(CurvePoint rootPoint, double length, WebOrientations webOrientation, PanelSides panelSide)
        {
            Vector3D horizonAxis = rootPoint.GetSurfaceNormalAveraged();
            horizonAxis = Vector3DHelper.AdjustVectorToHorizontalOrVertical(horizonAxis, rootPoint.Curve, webOrientation == WebOrientations.Horizontal, webOrientation == WebOrientations.Vertical, true);

            horizonAxis *= length;

            if (panelSide == PanelSides.Right)
            {
                horizonAxis *= -1.0;
            }

            return horizonAxis;
        }

        /// <summary>
        /// Returns null unless exactly two vertices are given. The vector shift is used only when
        /// the vertices don't snap and a previous curve exists; otherwise BuildSnapCurve snaps or
        /// draws a straight curve. unCutCurve is set only on the shifted path.
        /// </summary>
        private static Curve BuildWebCurves(string baseName, List<Vertex> vertices, bool isSnapping,
            Curve previousCurve, double webHeight, WebOrientations webOrientation, PanelSides panelSide, out Curve unCutCurve)
        {
            unCutCurve = null;
            if (vertices.Count != 2)
            {
                return null;
            }

            Curve shiftedCurve;
            if (!isSnapping && previousCurve != null)
            {
                shiftedCurve = InitializeCurve(baseName);
                Vertex v1 = vertices[0];
                Vertex v2 = vertices[1];
                BuildVectorShiftedWebCurve(shiftedCurve, v1, v2, previousCurve, webHeight, webOrientation, panelSide, out unCutCurve);
            }
            else
            {
                shiftedCurve = InitializeCurve(baseName);
                Vertex v1 = vertices[0];
                Vertex v2 = vertices[1];
                BuildSnapCurve(shiftedCurve, v1, v2);
            }

            return shiftedCurve;
        }

        /// <summary>
        /// Returns null unless there are two vertices and both web curves exist with the same
        /// non-zero point count, because tip point i is built from point i of each.
        /// </summary>
        private static Curve BuildFlangeTipCurve(string baseName, List<Vertex> points, double flangeBreadth, Curve webRootCurve, Curve webHeightCurve, bool isRightTip)
        {
            if (points.Count != 2 || webRootCurve == null || webHeightCurve == null || webRootCurve.CurvePoints.Count == 0 || webRootCurve.CurvePoints.Count != webHeightCurve.CurvePoints.Count)
            {
                return null;
            }

            Curve flangeTipCurve = InitializeCurve(baseName);
            for (int i = 0; i < webRootCurve.CurvePoints.Count; i++)
            {
                // The web direction at point i runs from root to height. Crossing it with the root
                // curve's direction gives a sideways axis perpendicular to both, normalized so
                // flangeBreadth is the real offset distance.
                Vector3D vector3D = webHeightCurve.CurvePoints[i].Point3D - webRootCurve.CurvePoints[i].Point3D;
                Vector3D intersectingDirection = (Vector3D)webRootCurve.GetDirectionVector(webRootCurve.CurvePoints[i].Point3D);
                Vector3DS horizonAxis = (Vector3DS)Vector3D.CrossProduct(vector3D, intersectingDirection);
                horizonAxis.Normalize();
                // Each tip point starts as a copy of the web height point and moves along the
                // axis: subtracted for the right tip, added for the left.
                CurvePoint flangeTip = new CurvePoint(webHeightCurve.CurvePoints[i]);
                if (isRightTip)
                {
                    flangeTip.Point3D -= (Vector3D)(horizonAxis * flangeBreadth);
                }
                else
                {
                    flangeTip.Point3D += (Vector3D)(horizonAxis * flangeBreadth);
                }
                flangeTipCurve.AddCurvePoint(flangeTip);
            }


            flangeTipCurve.CreateCurveSegments();

            // The tip curve is trimmed or extended to the X range of the web root curve, so flange
            // and web end at the same X values.
            TrimOrExtendCurve(webRootCurve.CurvePoints.First().X, webRootCurve.CurvePoints.Last().X, flangeTipCurve);

            // The tip curve's own end points are passed as point1 and point2, so the curve
            // registers itself as their intersection curve.
            UpdateVertexReferences(flangeTipCurve, points[0], points[1], flangeTipCurve.CurvePoints.First(), flangeTipCurve.CurvePoints.Last());

            return flangeTipCurve;
        }

        /// <summary>
        /// Build snapping curve between two points in a segment.
        /// </summary>
        /// <param name="curve">Curve to be snapped.</param>
        /// <param name="v1">Vertex 1.</param>
        /// <param name="v2">Vertex 2.</param>
        private static void BuildSnapCurve(Curve curve, Vertex v1, Vertex v2)
        {
            CurvePoint point1 = v1.Point;
            CurvePoint point2 = v2.Point;
            // Snapping onto surfaces happens only when both points share the same non-None
            // intersection axes and each has at least one surface to intersect. Otherwise the
            // curve is a straight curve between the two vertices.
            if (point1.ConnectionNodeSurfaceInfo != null && point2.ConnectionNodeSurfaceInfo != null &&
                point1.ConnectionNodeSurfaceInfo.IntersectionAxis ==
                point2.ConnectionNodeSurfaceInfo.IntersectionAxis &&
                point1.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis ==
                point2.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis &&
                point1.ConnectionNodeSurfaceInfo.IntersectionAxis != EnumSnapPlane.Undefined &&
                point1.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count > 0 &&
                point2.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count > 0)
            {
                PlaneObject intersectionPlane = BuildIntersectionPlane(point1.ConnectionNodeSurfaceInfo.IntersectionAxis,
                    point1.ConnectionNodeSurfaceInfo.IntersectionValue,
                    point2.ConnectionNodeSurfaceInfo.IntersectionValue,
                    point1.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis,
                    point1.ConnectionNodeSurfaceInfo.IntersectionStartEndValue,
                    point2.ConnectionNodeSurfaceInfo.IntersectionStartEndValue);

                // Without an intersection plane the curve falls back to a straight line between
                // the vertices, and IsSnapSuccessful is left as it was.
                if (intersectionPlane == null)
                {
                    CreateCurve(new List<Vertex>() { v1, v2 }, curve, false);
                    return;
                }
                // The surfaces of both points are merged, point1's first, skipping any surface
                // already listed.
                List<Surface> intersectingSurfaces = new List<Surface>();
                intersectingSurfaces.AddRange(point1.ConnectionNodeSurfaceInfo.IntersectingSurfaces);
                foreach (Surface sf in point2.ConnectionNodeSurfaceInfo.IntersectingSurfaces)
                {
                    if (!intersectingSurfaces.Contains(sf))
                    {
                        intersectingSurfaces.Add(sf);
                    }
                }

                // Each point gets its own start/end plane; after intersection they check that the
                // result really ends on one of them.
                PlaneObject startEndPlane1 = new PlaneObject
                {
                    PlaneType = EnumPlaneType.SinglePlane,
                    Axis = point1.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis,
                    Value = point1.ConnectionNodeSurfaceInfo.IntersectionStartEndValue
                };

                PlaneObject startEndPlane2 = new PlaneObject
                {
                    PlaneType = EnumPlaneType.SinglePlane,
                    Axis = point2.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis,
                    Value = point2.ConnectionNodeSurfaceInfo.IntersectionStartEndValue
                };

                // The nearest hints of both points are averaged; values 2.0 and 4.0 give 3.0.
                double nearestValue = (point1.ConnectionNodeSurfaceInfo.NearestValue +
                                       point2.ConnectionNodeSurfaceInfo.NearestValue) / 2;
                double nearestValue2 = (point1.ConnectionNodeSurfaceInfo.NearestValue2 +
                                        point2.ConnectionNodeSurfaceInfo.NearestValue2) / 2;

                curve.DefineCurveByIntersection(intersectingSurfaces, intersectionPlane,
                    startEndPlane1, startEndPlane2, point1.ConnectionNodeSurfaceInfo.NearestAxis,
                    nearestValue, point1.ConnectionNodeSurfaceInfo.NearestAxis2, nearestValue2);

                // The snap is rejected if fewer than two points result, or if either end lies off
                // both start/end planes within Tolerance.Snap1D.
                if (curve.CurvePoints.Count < 2 ||
                    (!startEndPlane1.IsPointInPlane(curve.CurvePoints[0].Point3D, Tolerance.Snap1D) &&
                        !startEndPlane2.IsPointInPlane(curve.CurvePoints[0].Point3D, Tolerance.Snap1D)) ||
                    (!startEndPlane1.IsPointInPlane(
                        curve.CurvePoints[curve.CurvePoints.Count - 1].Point3D, Tolerance.Snap1D) &&
                        !startEndPlane2.IsPointInPlane(
                            curve.CurvePoints[curve.CurvePoints.Count - 1].Point3D, Tolerance.Snap1D)))
                {
                    point1.ConnectionNodeSurfaceInfo.IsSnapSuccessful = false;
                    point2.ConnectionNodeSurfaceInfo.IsSnapSuccessful = false;
                    // The failed intersection points are cleared first, so the straight curve is
                    // built on an empty point list.
                    curve.CurvePoints.Clear();
                    CreateCurve(new List<Vertex>() { v1, v2 }, curve, false);
                    return;
                }

                // Both points are flagged successful only after the end checks pass, and only then
                // are the vertex references updated.
                point1.ConnectionNodeSurfaceInfo.IsSnapSuccessful = true;
                point2.ConnectionNodeSurfaceInfo.IsSnapSuccessful = true;
                UpdateVertexReferences(curve, v1, v2, point1, point2);
            }
            else
            {
                CreateCurve(new List<Vertex>() { v1, v2 }, curve, false);
            }

        }
        /// <summary>
        /// Build vector shifted web curve.
        /// </summary>
        /// <param name="shiftedCurve">Curve to store generated curve points.</param>
        /// <param name="v1">Vertex 1.</param>
        /// <param name="v2">Vertex 2.</param>
        /// <param name="rootCurve">Web root curve for computing vector.</param>
        /// <param name="webHeight">Web height value.</param>
        /// <param name="webOrientation">Web orientation type.</param>
        /// <param name="panelSide">Panel orientation type.</param>
        /// <param name="unCutCurve">Shifted Curve without trimming or extending.</param>
        private static void BuildVectorShiftedWebCurve(Curve shiftedCurve, Vertex v1, Vertex v2, Curve rootCurve, double webHeight, WebOrientations webOrientation, PanelSides panelSide, out Curve unCutCurve)
        {
            CurvePoint point1 = v1.Point;
            CurvePoint point2 = v2.Point;

            unCutCurve = null;

            // A root curve with fewer than two points leaves shiftedCurve empty and unCutCurve
            // null; BuildWebCurves still returns that empty curve.
            if (rootCurve.CurvePoints.Count < 2)
            {
                return;
            }

            foreach (CurvePoint rootPoint in rootCurve.CurvePoints)
            {
                Vector3D offsetVector = ComputeWebOffsetVector(rootPoint, webHeight, webOrientation, panelSide);
                // Each point is a copy of its root point moved by its own offset vector, so the
                // shift direction follows the surface normal along the root.
                CurvePoint point = new CurvePoint(rootPoint)
                {
                    Point3D = rootPoint.Point3D + offsetVector
                };

                shiftedCurve.AddCurvePoint(point);
            }

            // The copy is taken before segments are built and before trimming, so it keeps the
            // full offset shape.
            unCutCurve = shiftedCurve.CreateCopy();

            // The X range comes from the root curve's end points, so the shifted curve is fitted
            // back to where the root starts and ends.
            double minX = rootCurve.CurvePoints.First().X;
            double maxX= rootCurve.CurvePoints.Last().X;
            shiftedCurve.CreateCurveSegments();

            TrimOrExtendCurve(minX, maxX, shiftedCurve);

            UpdateVertexReferences(shiftedCurve, v1, v2, point1, point2);
        }

        /// <summary>
        /// Extends the line from p1 through p2 by the factor xIntervalLength, then intersects it
        /// with the plane X = x. With p1.X = 10, p2.X = 9 and a factor of 5, p3.X = 5, so the plane
        /// X = 8 is met between them. If no intersection is reported, p1 is returned.
        /// </summary>
        private static Point3D SetCoordinateFromTwoPoints(Point3D p1, Point3D p2, double xIntervalLength, double x)
        {
            Point3D p3 = p1 + xIntervalLength * (p2 - p1);
            IntersectHelper.IntersectLinePlane(p1, p3, new PlaneObject(EnumIntersectPlane.X, x), out List<CurvePoint> intPts);
            if (intPts.Count > 0)
            {
                return intPts[0].Point3D;
            }
            return p1;
        }

        /// <summary>
        /// Treats the curve as running toward increasing X, fitting its start to xMin and its end
        /// to xMax. Each end is snapped if within Tolerance.Snap, trimmed if it overshoots, or
        /// extended if it falls short.
        /// </summary>
        private static void TrimOrExtendCurve(double xMin, double xMax, Curve curve)
        {
            CurvePoint firstP = curve.CurvePoints.First();
            CurvePoint lastP = curve.CurvePoints.Last();

            if (Math.Abs(firstP.X - xMin) < Tolerance.Snap)
            {
                firstP.X = xMin;
            }
            else if (firstP.X < xMin)
            {
                // Overshooting the start: the curve is trimmed at the plane X = xMin, and the new
                // first point's X is then set exactly to xMin.
                curve.Trim(EnumIntersectPlane.X, xMin, GeometryRestrictions.StartPoint, false);
                curve.CurvePoints.First().X = xMin;
            }
            else if (firstP.X > xMin)
            {
                // Short at the start: the line from point 1 through point 0 is extended to xMin.
                // Only the X of the result is copied into the first point; its Y and Z stay as
                // they were.
                firstP.X = SetCoordinateFromTwoPoints(curve.CurvePoints[1].Point3D,
                    curve.CurvePoints[0].Point3D, Math.Abs(xMax - xMin), xMin).X;
            }

            if (Math.Abs(lastP.X - xMax) < Tolerance.Snap)
            {
                lastP.X = xMax;
            }
            else if (lastP.X > xMax)
            {
                // Overshooting the end: the curve is trimmed at the plane X = xMax, and the new
                // last point's X is then set exactly to xMax.
                curve.Trim(EnumIntersectPlane.X, xMax, GeometryRestrictions.EndPoint, false);
                curve.CurvePoints.Last().X = xMax;
            }
            else if (lastP.X < xMax)
            {
                // Short at the end: the line through the last two points is extended to xMax, and
                // a copy of the last point at that position is appended, so the curve gains one
                // point.
                int c = curve.CurvePoints.Count - 1;
                Point3D p3 = SetCoordinateFromTwoPoints(curve.CurvePoints[c - 1].Point3D,
                    curve.CurvePoints[c].Point3D, Math.Abs(xMax - xMin), xMax);
                curve.AddCurvePoint(new CurvePoint(lastP) { Point3D = p3 });
            }
        }

        /// <summary>
        /// Update the vertex references with new curve points.
        /// </summary>
        /// <param name="shiftedCurve">Curve to store generated curve points.</param>
        /// <param name="v1">Vertex 1.</param>
        /// <param name="v2">Vertex 2.</param>
        /// <param name="point1">Curve point 1.</param>
        /// <param name="point2">Curve point 2.</param>
        private static void UpdateVertexReferences(Curve shiftedCurve, Vertex v1, Vertex v2, CurvePoint point1, CurvePoint point2)
        {
            // Every point already referenced by v1 moves to this curve's start, and every point
            // referenced by v2 moves to its end, so all curves meeting at a vertex share its
            // position. The new curve's own ends are added as references only afterwards.
            foreach (CurvePoint point in v1.VertexReferences.Select(vr => vr.Point))
            {
                point.Point3D = shiftedCurve.CurvePoints[0].Point3D;
            }

            foreach (CurvePoint point in v2.VertexReferences.Select(vr => vr.Point))
            {
                point.Point3D = shiftedCurve.CurvePoints[shiftedCurve.CurvePoints.Count - 1].Point3D;
            }

            // point1 and point2 record this curve as one of their intersection curves.
            point1.AddIntersectionCurve(shiftedCurve);
            point2.AddIntersectionCurve(shiftedCurve);
            v1.VertexReferences.Add(new VertexReference() { Point = shiftedCurve.CurvePoints[0] });
            v2.VertexReferences.Add(new VertexReference()
                { Point = shiftedCurve.CurvePoints[shiftedCurve.CurvePoints.Count - 1] });
        }
    }
}
