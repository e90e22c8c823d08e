/*
 * Turns surface patches into triangle meshes and records a diagnostic on the patch's face when
 * meshing throws or yields no triangles. Plane patches go straight to a meshable plane helper.
 * Trimmed NURBS patches with no trim curves, or whose boundary runs along the parameter rectangle,
 * are tessellated whole. Other trimmed patches take a UV path: the trim curves are chained by
 * nearest end points, oriented, and sampled into one closed UV loop. This path may follow the
 * face's topological edges to estimate a U/V stretch, meshes the loop as a flat polygon, and maps
 * each vertex back to 3D with its surface normal.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Services.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.GameshaWrapper;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceGeometry.Helpers;

    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Has no fields other than the constant below, so every method works only through its
    /// arguments and the objects they reference.
    /// </summary>
    public static class TriangleMeshHelper
    {
        /// <summary>
        /// Compared against squared UV distances (LengthSquared), so it acts as a snap distance of
        /// 1e-4 in parameter units. It is the default merge tolerance when trim-curve samples are
        /// gathered and when the closing duplicate of a loop is removed.
        /// </summary>
        private const double SNAP_UV_SQUARED = 1e-08;

        /// <summary>
        /// The is face valid.
        /// </summary>
        /// <param name="face">
        /// The face.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private static bool FaceValid(Face face)
        {
            // A face passes only when it exists, has at least one edge, and lists no edge twice.
            // Any failure makes the plane-patch CreateTriangleMesh skip the patch silently,
            // without a diagnostic or a log entry.
            if (face == null)
            {
                return false;
            }

            if (face.Edges.Count == 0)
            {
                return false;
            }

            // Do not allow the same edge be included twice.
            for (var i = 0; i < face.Edges.Count; i++)
            {
                var edgeI = face.Edges[i];
                // Compares each edge only with the edges before it, so every pair is tested once
                // and the method returns at the first repeated entry; equality uses the edge
                // type's == operator.
                for (var j = 0; j < i; j++)
                {
                    var edgeJ = face.Edges[j];
                    if (edgeI == edgeJ)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Logs errors for failures in <see cref="SurfacePatch.Mesh"/> creation.
        /// </summary>
        /// <param name="patch">The <see cref="SurfacePatch"/> on which the mesh failed to be generated from.</param>
        /// <param name="ex">Optional Exception, if one exists, causing the failure to generate mesh.</param>
        /// <param name="referenceObject">reference object.</param>
        private static void LogMeshError(SurfacePatch patch, Exception ex, object referenceObject)
        {
            // The label only changes the wording of the message, and a patch of any other type
            // leaves it empty. A trimmed patch is called trimmed only when it actually carries
            // trim curves, and untrimmed otherwise.
            string patchType = "";
            if (patch is SurfacePlanePatch)
            {
                patchType = "planar";
            }
            else if (patch is SurfaceTrimmedPatch trimmedNurbsPatch && trimmedNurbsPatch.TrimCurves.Count > 0)
            {
                patchType = "trimmed nurbs";
            }
            else if (patch is SurfaceTrimmedPatch)
            {
                patchType = "untrimmed nurbs";
            }

            // Logs at warning level. The exception is null when meshing simply produced nothing,
            // and the ErrorInfo goes in as reference object so the log entry can be matched with
            // the diagnostic stored on the face.
            LogService.Warning(Constants.LogServiceModellingCategory,
                $"Failed to create graphics mesh for {patchType} surface patch - {patch.Face.Name} , {patch.Face.Surface?.Name}",
                ex,
                referenceObject: referenceObject);
        }

        /// <summary>
        /// Creates triangles from control points.
        /// </summary>
        /// <param name="planePatch">
        /// The plane patch.
        /// </param>
        public static void CreateTriangleMesh(SurfacePlanePatch planePatch)
        {
            // Validation and meshing both run inside this try, so an exception from either ends in
            // the handler below and becomes a face diagnostic plus a log entry instead of reaching
            // the caller.
            try
            {
                // Create only for patches with more than two control points.
                if (planePatch.PointList3D.Count > 2 && FaceValid(planePatch.Face))
                {
                    // A patch with fewer than three points or an invalid face is left untouched
                    // and nothing is logged. The meshing helper is disposable and is released as
                    // soon as it has produced the mesh.
                    using (var meshablePlanePatch = new MeshablePlanePatch())
                    {
                        // CreateMesh leaves its result on planePatch.Mesh rather than returning
                        // it, which is why the mesh is read back from the patch on the next line.
                        meshablePlanePatch.CreateMesh(planePatch);
                        var mesh = planePatch.Mesh as MeshTriangles;
                        // A missing mesh, a mesh that is not MeshTriangles, and a mesh with zero
                        // triangles all count as failure here and are reported without an
                        // exception.
                        if (mesh == null || mesh.Triangles.Count == 0)
                        {
                            LogErrorPlanePatch(planePatch);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogErrorPlanePatch(planePatch, ex);
            }
        }

        /// <summary>
        /// Logs errors for failures in plane patch.
        /// </summary>
        /// <param name="planePatch">The <see cref="SurfacePlanePatch"/> on which the mesh failed to be generated from.</param>
        /// <param name="ex">Optional Exception, if one exists, causing the failure to generate mesh.</param>
        private static void LogErrorPlanePatch(SurfacePlanePatch planePatch, Exception ex = null)
        {
            // Copies the patch's 3D control points into the diagnostic so the outline that failed
            // to mesh can be inspected later.
            var errorInfo = new ErrorInfo("Graphics error: " + planePatch.Face.Name,
                "Not able to create triangle mesh of plane patch")
            {
                ErrorType = ErrorInfoType.GraphicMesh,
                ControlPoints = planePatch.PointList3D.ConvertAll(x => (Point3D)x)
            };
            // Reading the face bounding box may throw. That failure is swallowed, so the
            // diagnostic is still stored and logged, only without a bounding box.
            try
            {
                errorInfo.BoundingBox = planePatch.Face.BoundingBox;
            }
            catch
            {
            }

            // ReSharper disable once PossibleNullReferenceException
            if (planePatch.Face.ErrorInfoList == null)
            {
                // The face's error list is created on first use. Every failure path in this class
                // repeats this null check before appending.
                planePatch.Face.ErrorInfoList = new List<ErrorInfo>();
            }

            planePatch.Face.ErrorInfoList.Add(errorInfo);

            // The same ErrorInfo object is stored on the face and handed to the logger as the
            // reference object.
            LogMeshError(planePatch, ex, errorInfo);
        }

        /// <summary>
        /// Creates triangles from control points.
        /// </summary>
        /// <param name="trimmedPatch">The nurbc patch.</param>
        public static void CreateTriangleMesh(SurfaceTrimmedPatch trimmedPatch)
        {
            // Check if boundaries fit along surface edges => mesh generated simpler and faster by surface without trim curves (no UV projection).
            trimmedPatch.NurbsSurface.GetParameterRangeU(out double minU, out double maxU);
            // The surface's full U and V parameter ranges form the rectangle that the boundary
            // curves are tested against. When every boundary corner lies on that rectangle, the
            // trims cut nothing away and the whole surface can be tessellated directly.
            trimmedPatch.NurbsSurface.GetParameterRangeV(out double minV, out double maxV);
            var boundaryIsAlongSurfaceEdges = IsBoundaryAlongSurfaceEdges(trimmedPatch.GetBoundaryCurves(), minU, maxU, minV, maxV);

            // Patches without trim curves take the same shortcut. That path assigns its own mesh
            // and handles its own errors, so this method returns right after it.
            if ((trimmedPatch.TrimCurves.Count <= 0) || boundaryIsAlongSurfaceEdges)
            {
                CreateTriangleMeshWithoutTrimCurves(trimmedPatch);
                return;
            }

            // The result mesh is built up front and assigned to the patch only at the end of the
            // try block. On an exception the handler records a diagnostic and does not assign a
            // mesh.
            var mesh = new MeshTriangles(trimmedPatch);
            try
            {
                // Missing knots or control points skip meshing but fall through to the assignment
                // below. Such a patch ends with a mesh of zero triangles and no diagnostic.
                if ((trimmedPatch.KnotU.Length == 0) || (trimmedPatch.KnotV.Length == 0) ||
                    (trimmedPatch.ControlPoints.Length == 0))
                {
                    // Do not throw exception, since these are not errors, there is simply no NURBS data to base mesh on.
                    // ==> This will most likely be the case for surfaces of infinite size (Planes, Cones).
                }
                else
                {
                    // The curvature feeds GetSuggestedMaxUVLengthBetweenPoints. That call returns
                    // two lengths: curvatureMaxLength sets how densely trim curves are sampled,
                    // and maxUVLengthInterior sets the interior triangle size for the plane
                    // mesher.
                    var curvature = trimmedPatch.GetMaxCurvature(10);
                    GetSuggestedMaxUVLengthBetweenPoints(trimmedPatch, curvature, out var curvatureMaxLength, out var maxUVLengthInterior);
                    // The returned loop is a list of Point3DS whose X and Y hold U and V. uvScale
                    // comes back non-null only when the edge-guided ordering could estimate a U/V
                    // aspect correction.
                    var points = OrderTrimCurvesPoints(trimmedPatch, curvatureMaxLength, out Tuple<double, double> uvScale);
                    // An empty loop means no valid boundary curves could be ordered. This path
                    // logs and returns without assigning any mesh, unlike the empty-NURBS case
                    // above.
                    if (points.Count == 0)
                    {
                        var errorInfo = new ErrorInfo("Graphics error: " + trimmedPatch.Face.Name,
                            "Unable to order trim curve points, count of points = 0");
                        if (trimmedPatch.Face.ErrorInfoList == null)
                        {
                            trimmedPatch.Face.ErrorInfoList = new List<ErrorInfo>();
                        }

                        trimmedPatch.Face.ErrorInfoList.Add(errorInfo);
                        errorInfo.ControlPoints = trimmedPatch.GetControlPointsAsFlatList();
                        errorInfo.BoundingBox = trimmedPatch.GetControlPointsBoundingBox();
                        errorInfo.ErrorType = ErrorInfoType.GraphicMesh;

                        LogMeshError(trimmedPatch, null, errorInfo);
                        return;
                    }

                    // The UV loop is meshed as a flat polygon in the XY plane. tempPlanePatch only
                    // carries the inner boundaries (holes), converted from 3D segments into UV
                    // polylines.
                    using (var meshablePlanePatch = new MeshablePlanePatch())
                    {
                        var tempPlanePatch = new SurfacePlanePatchTemp();
                        try
                        {
                            // With a scale, the loop points and the hole points are stretched by
                            // the same factors, so triangle shapes in UV better follow the 3D
                            // proportions. Every vertex is divided back by the scale before the
                            // surface is evaluated.
                            if (uvScale != null)
                            {
                                var scaledPoints = new List<Point3DS>();
                                foreach (var point in points)
                                {
                                    // Example: uvScale (2, 1) maps loop point (0.3, 0.5) to (0.6,
                                    // 0.5). Z is set to 0 because the loop lies in the UV plane.
                                    scaledPoints.Add(new Point3DS(point.X * uvScale.Item1, point.Y * uvScale.Item2, 0));
                                }

                                // Each hole segment is sampled in 3D and projected onto the
                                // surface to get a UV polyline. Segments yielding fewer than two
                                // UV points are dropped, and a hole left with no segments is not
                                // added at all.
                                foreach (var curveRef in trimmedPatch.InternalBoundaries)
                                {
                                    var curveRefForTempPatch = new CurveReference();
                                    var curve = new Curve();
                                    curveRefForTempPatch.Curve = curve;
                                    foreach (var curveSegment in curveRef.Curve.Segments)
                                    {
                                        var ptList = new List<Point3DS>();
                                        SurfacePlanePatch.ExtractPointListFromSegment(curveSegment, ptList);
                                        var uvList = ExtractPointUvListFrom3DPointsOnNurbsPatch(trimmedPatch, ptList, uvScale);
                                        if (uvList.Count > 1)
                                        {
                                            var curveSegmentForTempPatch = new CurveSegment();
                                            curveSegmentForTempPatch.SegmentUV = new SegmentUV();
                                            curveSegmentForTempPatch.SegmentUV.Points.AddRange(uvList);
                                            curve.Segments.Add(curveSegmentForTempPatch);
                                        }
                                    }
                                    if (curve.Segments.Count > 0)
                                    {
                                        tempPlanePatch.InternalBoundaries.Add(curveRefForTempPatch);
                                    }
                                }

                                // Every scale built in this class has one factor equal to 1.0, so
                                // the test picks whichever factor was actually stretched. The
                                // interior length is multiplied by a sixth of that factor.
                                // Example: length 0.1 with uvScale (3, 1) gives 0.1 * 3 / 6 =
                                // 0.05, and with (1, 2) gives about 0.033.
                                meshablePlanePatch.CreateMeshUV(scaledPoints, tempPlanePatch, new Vector3D(0, 0, 1), (uvScale.Item1 > 1) ? maxUVLengthInterior * (uvScale.Item1 / 6.0) : maxUVLengthInterior * (uvScale.Item2 / 6.0));

                                // Fallback if the above function failed to generate triangles
                                if (meshablePlanePatch.TriangleMesh == null || meshablePlanePatch.TriangleMesh.Triangles.Count == 0)
                                {
                                    // The fallback re-sorts the same scaled points by best fit in
                                    // XY and meshes again with the same interior length.
                                    // scaledPoints is reordered in place.
                                    CreateTriangleMeshWithBestFitSort(meshablePlanePatch, scaledPoints, tempPlanePatch, (uvScale.Item1 > 1) ? maxUVLengthInterior * (uvScale.Item1 / 6.0) : maxUVLengthInterior * (uvScale.Item2 / 6.0));
                                }
                            }
                            else
                            {
                                // Without a scale, the holes are projected with a unit scale so
                                // that their UV values match the unscaled loop points.
                                foreach (var curveRef in trimmedPatch.InternalBoundaries)
                                {
                                    var curveRefForTempPatch = new CurveReference();
                                    var curve = new Curve();
                                    curveRefForTempPatch.Curve = curve;
                                    foreach (var curveSegment in curveRef.Curve.Segments)
                                    {
                                        var ptList = new List<Point3DS>();
                                        SurfacePlanePatch.ExtractPointListFromSegment(curveSegment, ptList);
                                        var uvList = ExtractPointUvListFrom3DPointsOnNurbsPatch(trimmedPatch, ptList, new Tuple<double, double>(1, 1));
                                        if (uvList.Count > 1)
                                        {
                                            var curveSegmentForTempPatch = new CurveSegment();
                                            curveSegmentForTempPatch.SegmentUV = new SegmentUV();
                                            curveSegmentForTempPatch.SegmentUV.Points.AddRange(uvList);
                                            curve.Segments.Add(curveSegmentForTempPatch);
                                        }
                                    }
                                    if (curve.Segments.Count > 0)
                                    {
                                        tempPlanePatch.InternalBoundaries.Add(curveRefForTempPatch);
                                    }
                                }

                                // The normal (0, 0, 1) tells the plane mesher that the polygon
                                // lies in the XY plane, which is where the UV values sit.
                                meshablePlanePatch.CreateMeshUV(points, tempPlanePatch, new Vector3D(0, 0, 1), maxUVLengthInterior);

                                // Fallback if the above function failed to generate triangles
                                if (meshablePlanePatch.TriangleMesh == null || meshablePlanePatch.TriangleMesh.Triangles.Count == 0)
                                {
                                    // Same best-fit fallback as the scaled branch. Here it
                                    // reorders the points list returned by OrderTrimCurvesPoints
                                    // in place.
                                    CreateTriangleMeshWithBestFitSort(meshablePlanePatch, points, tempPlanePatch, maxUVLengthInterior);
                                }
                            }

                            // A null mesh from the mesher skips both the diagnostic and the vertex
                            // transfer, leaving the result mesh empty. A mesh with zero triangles
                            // is logged, and its vertices are still converted.
                            var meshablePlaneMesh = meshablePlanePatch.TriangleMesh;
                            if (meshablePlaneMesh != null)
                            {
                                if (meshablePlaneMesh.Triangles.Count <= 0)
                                {
                                    var errorInfo = new ErrorInfo("Graphics error: " + trimmedPatch.Face.Name,
                                        "Not able to generate triangles for trimmed surface.")
                                    {
                                        ControlPoints = trimmedPatch.GetControlPointsAsFlatList(),
                                        BoundingBox = trimmedPatch.GetControlPointsBoundingBox(),
                                        TrimPoints = trimmedPatch.GetTrimCurvesControlPoints(),
                                        ErrorType = ErrorInfoType.GraphicMesh,
                                    };

                                    if (trimmedPatch.Face.ErrorInfoList == null)
                                    {
                                        trimmedPatch.Face.ErrorInfoList = new List<ErrorInfo>();
                                    }

                                    trimmedPatch.Face.ErrorInfoList.Add(errorInfo);

                                    LogMeshError(trimmedPatch, null, errorInfo);
                                }

                                // Adapt from UV to normal coordinates
                                var meshVertexList = mesh.VertexList;
                                // Vertices are appended in the mesher's order, and each gets a
                                // matching normal, so the triangle indices copied afterwards refer
                                // to the same points. Each vertex is first unscaled back to
                                // surface parameters and then evaluated for position and normal.
                                foreach (var point in meshablePlaneMesh.VertexList)
                                {
                                    // Example: with uvScale (2, 1), mesher vertex (0.6, 0.5) is
                                    // evaluated at U = 0.3 and V = 0.5. Without a scale the
                                    // vertex's X and Y are used as U and V directly.
                                    var point3d = trimmedPatch.GetPoint3D(uvScale != null ? point.X / uvScale.Item1 : point.X, uvScale != null ? point.Y / uvScale.Item2 : point.Y);
                                    meshVertexList.Add((Point3DS)point3d);
                                    var normal = trimmedPatch.GetNormalAtUVThisDomain(uvScale != null ? point.X / uvScale.Item1 : point.X, uvScale != null ? point.Y / uvScale.Item2 : point.Y, false, null);
                                    mesh.Normals.Add((Vector3DS)normal);
                                }

                                // Adapt triangles
                                mesh.Triangles.AddRange(meshablePlaneMesh.Triangles.Select(element => element.CreateCopy()));
                            }
                        }
                        finally
                        {
                            // break(dispose) temporary circular PlanePatch <=> Face reference needed for mesh creation
                            tempPlanePatch.Face = null;
                            tempPlanePatch.Mesh = null;
                            tempPlanePatch = null;
                        }
                    }
                }

                // Reached on every non-throwing path except the empty-loop return. This includes
                // the empty-NURBS case, so the patch then holds a mesh without triangles.
                trimmedPatch.Mesh = mesh;
            }
            catch (Exception ex)
            {
                // Any exception in the trimmed pipeline ends here. The diagnostic records the
                // control points and their bounding box, is appended to the face, and is logged
                // with the exception; the patch's Mesh is not reassigned.
                var errorInfo = new ErrorInfo("Graphics error: " + trimmedPatch.Face.Name, 
                                              "Count of triangles = 0, generating triangles for entire untrimmed surface")
                {
                    ControlPoints = trimmedPatch.GetControlPointsAsFlatList(),
                    BoundingBox = trimmedPatch.GetControlPointsBoundingBox(),
                    ErrorType = ErrorInfoType.GraphicMesh,
                };

                if (trimmedPatch.Face.ErrorInfoList == null)
                {
                    trimmedPatch.Face.ErrorInfoList = new List<ErrorInfo>();
                }

                trimmedPatch.Face.ErrorInfoList.Add(errorInfo);

                LogMeshError(trimmedPatch, ex, errorInfo);
            }
        }

        /// <summary>
        /// Extracts UV point list from 3D pointlist. The 3D pointlist will form a segment(curve) on the patch. Generates UV values for this curve.
        /// </summary>
        /// <param name="trimmedPatch">The patch on which a 3D curve lies(as its segment).</param>
        /// <param name="pointList3D">The 3D segment.</param>
        /// <param name="uvScale">Optional Uv Scaling factors. <see cref="Tuple{double, double}"/>: Item1 = U, Item2 = V.</param>
        /// <returns>
        /// List of UV points forming a curve/segment on the patch.
        /// </returns>
        private static List<PointUV> ExtractPointUvListFrom3DPointsOnNurbsPatch(SurfaceTrimmedPatch trimmedPatch,
            List<Point3DS> pointList3D,
            Tuple<double, double> uvScale)
        {
            // Projects each 3D point onto the surface and keeps its UV multiplied by uvScale. A
            // point is skipped when its UV lies within Tolerance.Intersect of the previously kept
            // one in both U and V, so consecutive duplicates do not form zero-length segments.
            var pointsUV = new List<PointUV>();

            PointUV prevUVPoint = null;
            var index = 0;
            foreach (var pt3d in pointList3D)
            {
                // A failed projection still reports the point's distance from the patch. Points
                // closer than 0.0025 are accepted in the branch below with the U and V the
                // projection returned; farther points are dropped.
                if (trimmedPatch.GetUVAtPoint(pt3d, Tolerance.Snap,
                    out Double U, out Double V, out Double distFromPatch, out var projectedPoint))
                {
                    if (prevUVPoint is null ||
                        Math.Abs(prevUVPoint.U - (U * uvScale.Item1)) > Tolerance.Intersect ||
                        Math.Abs(prevUVPoint.V - (V * uvScale.Item2)) > Tolerance.Intersect)
                    {
                        PointUV currPoint = new PointUV(U * uvScale.Item1, V * uvScale.Item2);
                        pointsUV.Add(currPoint);
                        prevUVPoint = currPoint;
                    }
                    else if (index == pointList3D.Count - 1)
                    {
                        // When the final input point collapses onto the previously kept one, it
                        // replaces that point instead of being dropped, so the polyline ends at
                        // the segment's last sample. Example: kept (0.5, 0.5) and a final point at
                        // (0.5, 0.5000001) leave (0.5, 0.5000001).
                        pointsUV.RemoveAt(pointsUV.Count - 1);
                        pointsUV.Add(new PointUV(U * uvScale.Item1, V * uvScale.Item2));
                    }
                }
                else if (distFromPatch < 0.0025)
                {
                    if (prevUVPoint is null ||
                        Math.Abs(prevUVPoint.U - U) > Tolerance.Intersect ||
                        Math.Abs(prevUVPoint.V - V) > Tolerance.Intersect)
                    {
                        PointUV currPoint = new PointUV(U * uvScale.Item1, V * uvScale.Item2);
                        pointsUV.Add(currPoint);
                        prevUVPoint = currPoint;
                    }
                    else if (index == pointList3D.Count - 1)
                    {
                        pointsUV.RemoveAt(pointsUV.Count - 1);
                        pointsUV.Add(new PointUV(U * uvScale.Item1, V * uvScale.Item2));
                    }
                }

                // index counts every input point, whether it was projected, kept or dropped, so
                // the last-point rule depends on position in the input list.
                index++;
            }

            // May hold fewer than two points, for example when every sample was dropped or merged.
            // The callers in CreateTriangleMesh then discard the segment.
            return pointsUV;
        }
                
        /// <summary>
        /// Fallback sorting algorithm if UV sorting algorithm calls for PlainPatch meshing are not satisfactory. Will sort the points and create a planar patch mesh from the sorted points.
        /// </summary>
        /// <param name="planePatch">Meshable Plane Patch.</param>
        /// <param name="pointList">List of 3D points.</param>
        /// <param name="internalBoudariesPatch">Internal Boudaries a Plane Patch.</param>
        /// <param name="maxUVLengthInterior">Max UV Length of Intetrior for creation of the mesh.</param>
        private static void CreateTriangleMeshWithBestFitSort(MeshablePlanePatch planePatch,
                                                       List<Point3DS> pointList,
                                                       SurfacePlanePatch internalBoudariesPatch,
                                                       double maxUVLengthInterior)
        {
            // Wraps each point as a CurvePoint so the best-fit sorter can reorder them by their XY
            // projection, where X is U and Y is V.
            List<CurvePoint> curvePoints = new List<CurvePoint>();
            foreach (Point3DS pt in pointList)
            {
                curvePoints.Add(new CurvePoint((Point3D)pt));
            }
            CurvePointsBestFitSorter.Sort(EnumProjection.XY, EnumSortCriterion.BestFit, curvePoints);
            
            // The caller's list is cleared and refilled in sorted order, so the reordering is
            // visible to the caller after this method returns.
            pointList.Clear();
            foreach (var cpt in curvePoints)
            {
                pointList.Add((Point3DS)cpt.Point3D);
            }

            // The result lands in planePatch.TriangleMesh, where CreateTriangleMesh reads it. No
            // check for an empty result is made here.
            planePatch.CreateMeshUV(pointList, internalBoudariesPatch, new Vector3D(0, 0, 1), maxUVLengthInterior);
        }

        /// <summary>
        /// Get max UV Length for boundary and interior points hoping the Plane Patch (of trimmed patch) would start out as a mesh with acceptable number of points.
        /// </summary>
        /// <param name="trimmedPatch">The Trimmed Patch.</param>
        /// <param name="surfaceCurvature">Max curvature of Trimmed Patch.</param>
        /// <param name="maxLengthBoundary">Max UV Length for Boundary Creation of Plane Patch.</param>
        /// <param name="maxLengthInterior">Max UV Length for Internal Surface Creation of Plane Patch.</param>
        private static void GetSuggestedMaxUVLengthBetweenPoints(SurfaceTrimmedPatch trimmedPatch, double surfaceCurvature, out double maxLengthBoundary, out double maxLengthInterior)
        {
            // Turns the face's 3D size (its bounding-box diagonal) and the surface curvature into
            // an integer divisor of the larger UV extent. Bigger and more curved faces get shorter
            // sampling steps.
            BoundingBox patchBoundingBox = trimmedPatch.Face.GetBoundingBox();

            // We are working with non-3D coords, calculate just the bounding contour in 2DUV
            BoundingBox uvRange = new BoundingBox();
            uvRange.Reset();
            foreach (CurveUV curveUV in trimmedPatch.GetBoundaryCurves())
            {
                uvRange.Update(curveUV.GetBoundingBox());
            }
            // The boundary curves' control coordinates are UV, so these ranges are in parameter
            // units, not model units.
            double uRange = uvRange.MaxPoint.X - uvRange.MinPoint.X;
            double vRange = uvRange.MaxPoint.Y - uvRange.MinPoint.Y;
            // The diagonal of the face's 3D bounding box, used only to pick the complexity
            // coefficient.
            double overallLength3D = (patchBoundingBox.MaxPoint - patchBoundingBox.MinPoint).Length;
            var complexityCoefficient = 1.0;
            // Example: a diagonal of 30 falls in the band above 22 and gives 4. A diagonal of 1 or
            // less keeps the default 1.0.
            if (overallLength3D > 50)
            {
                complexityCoefficient = 6;
            }
            else if (overallLength3D > 35)
            {
                complexityCoefficient = 5;
            }
            else if (overallLength3D > 22)
            {
                complexityCoefficient = 4;
            }
            else if (overallLength3D > 12)
            {
                complexityCoefficient = 3;
            }
            else if (overallLength3D > 5)
            {
                complexityCoefficient = 2;
            }
            else if (overallLength3D > 1)
            {
                complexityCoefficient = 1.5;
            }
            // The cast truncates, so the 1.5 band acts like 1. Example: a diagonal of 3 with
            // curvature 0.05 or less ends with multiplier 1.
            var multiplier = (int)complexityCoefficient;
            // The curvature bands multiply the truncated coefficient by 2 up to 8, and curvature
            // of 0.05 or less leaves it unchanged. Example: coefficient 4 and curvature 0.4 give 4
            // * 5 = 20.
            if (surfaceCurvature > 1.5)
            {
                multiplier = (int)complexityCoefficient * 8;
            }
            else if (surfaceCurvature > 0.9)
            {
                multiplier = (int)complexityCoefficient * 7;
            }
            else if (surfaceCurvature > 0.5)
            {
                multiplier = (int)complexityCoefficient * 6;
            }
            else if (surfaceCurvature > 0.3)
            {
                multiplier = (int)complexityCoefficient * 5;
            }
            else if (surfaceCurvature > 0.19)
            {
                multiplier = (int)complexityCoefficient * 4;
            }
            else if (surfaceCurvature > 0.1)
            {
                multiplier = (int)complexityCoefficient * 3;
            }
            else if (surfaceCurvature > 0.05)
            {
                multiplier = (int)complexityCoefficient * 2;
            }
            // Example: U range 2, V range 0.5 and multiplier 20 give 2 / 20 = 0.1. The floor of
            // 0.001 keeps the length positive even for a tiny UV extent.
            maxLengthBoundary = Math.Max(uRange, vRange) / multiplier;
            maxLengthBoundary = Math.Max(0.001, maxLengthBoundary);

            // A planar face gets the whole larger UV extent as its interior length, so the plane
            // mesher adds few interior points. Curved faces reuse the boundary length.
            maxLengthInterior = trimmedPatch.Face?.IsPlane == true ? Math.Max(uRange, vRange) : maxLengthBoundary;
        }

        /// <summary>
        /// Creates simpler surface mesh without trim curves.
        /// </summary>
        /// <param name="trimmedPatch">Trimmed Patch.</param>
        public static void CreateTriangleMeshWithoutTrimCurves(SurfaceTrimmedPatch trimmedPatch)
        {
            // Unlike the trimmed path, the whole NURBS is tessellated. The boundary outline is
            // attached afterwards as a separate line contour.
            var mesh = new MeshTriangles(trimmedPatch);
            try
            {
                // As in the trimmed path, missing NURBS data is not an error. The empty mesh is
                // still assigned to the patch below.
                if ((trimmedPatch.KnotU.Length == 0) || (trimmedPatch.KnotV.Length == 0) ||
                    (trimmedPatch.ControlPoints.Length == 0))
                {
                    // Do not throw exception, since these are not errors, there is simply no NURBS data to base mesh on.
                    // ==> This will most likely be the case for surfaces of infinite size (Planes, Cones).
                }
                else
                {
                    // The tessellator is disposable and is released once its vertices, normals and
                    // triangles have been copied into the result mesh.
                    using (var nurbsPatch = new MeshableNurbsPatch(false))
                    {
                        trimmedPatch.NurbsSurface.GetParameterRangeU(out var uMin, out var uMax);
                        trimmedPatch.NurbsSurface.GetParameterRangeV(out uMax, out uMin);
                        nurbsPatch.Create(true, trimmedPatch.DegreeU, trimmedPatch.DegreeV,
                                          trimmedPatch.KnotU, trimmedPatch.KnotV, trimmedPatch.Weights,
                                          trimmedPatch.ControlPoints);
                        nurbsPatch.CreateMesh();

                        var nurbsMesh = nurbsPatch.TriangleMesh;
                        var meshVertexList = mesh.VertexList;
                        // Positions and normals are copied index for index, so normal i belongs to
                        // vertex i. When the patch carries a post transform, points get the full
                        // transform and normals only its relative, direction part.
                        for (var i = 0; i < nurbsMesh.Xyz.Count; i++)
                        {
                            var point = nurbsMesh.Xyz[i];
                            var normal = nurbsMesh.Normals[i];
                            if (trimmedPatch.PostTransform != null)
                            {
                                point = trimmedPatch.PostTransform.TransformPoint(point);
                                normal = trimmedPatch.PostTransform.TransformRelativeVector(normal);
                            }

                            meshVertexList.Add(point);
                            mesh.Normals.Add(normal);
                        }

                        var triangles = mesh.Triangles;

                        // Only triangular elements are copied. Element node numbers are one-based,
                        // hence the subtraction: nodes 1, 2, 3 become vertex indices 0, 1, 2.
                        foreach (var element in nurbsMesh.Elements.Where(e => e.IsTriangle))
                        {
                            var triangle = new SurfaceTriangle { V0 = element.N0 - 1, V1 = element.N1 - 1, V2 = element.N2 - 1 };

                            triangles.Add(triangle);
                        }

                        // A boundary with fewer than two points adds no contour.
                        var points = trimmedPatch.GetBoundaryCurve();
                        if (points.Count > 1)
                        {
                            // Outlines with more than 24 points are thinned. ReduceNumberOfPoints
                            // keeps a point wherever a span's squared length reaches 100 or the
                            // direction turns by more than 3.
                            if (points.Count > 24)
                            {
                                points = ReduceNumberOfPoints(points, distTolerance: 100, angleTolerance: 3);
                            }

                            var contour = mesh.AddContour();
                            var point = points[0];
                            // Indices start at the contour's current vertex count, so they stay
                            // consistent with any vertices the contour already holds.
                            int prevPointIndex = contour.LineVertexList.Count;
                            contour.LineVertexIndexes.Add(prevPointIndex);
                            contour.LineVertexList.Add((Point3DS)point);
                            // Each new index is written twice, closing one line segment and
                            // opening the next, and the first index closes the loop. Example: 3
                            // points give indexes 0, 1, 1, 2, 2, 0, which are the segments (0,1),
                            // (1,2) and (2,0).
                            for (var i = 1; i < points.Count; i++)
                            {
                                point = points[i];
                                contour.LineVertexIndexes.Add(contour.LineVertexList.Count); // same point two times => make a closed loop
                                contour.LineVertexIndexes.Add(contour.LineVertexList.Count); // same point two times => make a closed loop
                                contour.LineVertexList.Add((Point3DS)point);
                            }
                            contour.LineVertexIndexes.Add(prevPointIndex); // same point two times => make a closed loop
                        }
                    }
                }

                // Assigned even when only the outline or nothing at all was produced.
                trimmedPatch.Mesh = mesh;
            }
            catch (Exception ex)
            {
                // Any exception from tessellation or outline building ends here. The patch keeps
                // whatever Mesh it had before, and the face gets a diagnostic.
                var errorInfo = new ErrorInfo("Graphics error: " + trimmedPatch.Face.Name,
                                              "Not able to generate triangles for untrimmed surface ")
                {
                    ControlPoints = trimmedPatch.GetControlPointsAsFlatList(),
                    BoundingBox = trimmedPatch.GetControlPointsBoundingBox(),
                    ErrorType = ErrorInfoType.GraphicMesh
                };

                if (trimmedPatch.Face.ErrorInfoList == null)
                {
                    trimmedPatch.Face.ErrorInfoList = new List<ErrorInfo>();
                }

                trimmedPatch.Face.ErrorInfoList.Add(errorInfo);

                LogMeshError(trimmedPatch, ex, errorInfo);
            }
        }

        /// <summary>
        /// Adds points to pointlist if the distance between added and the current end point.
        /// </summary>
        /// <param name="trimCurvePoints">List of Points representing TrimCurves.</param>
        /// <param name="p">Point to be added or to replace the current end point of list.</param>
        /// <param name="forceReplace">Flag to indicate point to be replaced or added come what may.</param>
        /// <param name="tolerance">Tolerance between points to decide on whether end point should be replaced or added. default = 1e-8.</param>
        private static void AddPointToTrimCurvePoints(List<Point3DS> trimCurvePoints, Point3DS p, bool forceReplace, double tolerance = 1e-8)
        {
            // Appends p unless it lies within the squared tolerance of the current last point. In
            // that case p replaces the last point only when forceReplace is set, and is dropped
            // otherwise. Example: last (0, 0), p (0.00001, 0), tolerance 1e-8: the squared
            // distance 1e-10 is below it, so p is dropped unless forced.
            if (trimCurvePoints.Count > 0)
            {
                if ((trimCurvePoints.Last() - p).LengthSquared > tolerance)
                {
                    trimCurvePoints.Add(p);
                }
                else if (forceReplace)
                {
                    trimCurvePoints.RemoveAt(trimCurvePoints.Count - 1);
                    trimCurvePoints.Add(p);
                }
            }
            else
            {
                trimCurvePoints.Add(p);
            }
        }

        /// <summary>
        /// Extracts UV points from a trimCurve and adds points to the input pointlist
        /// </summary>
        /// <param name="boundaryCurve">Starting point to be added or to replace the current end point of pointlist.</param>
        /// <param name="trimCurvePoints">List of Points representing TrimCurves.</param>
        /// <param name="pickPointsInForwardDirection">Points pickup direction flag, pick points in counter clockwise direction.</param>
        /// <param name="addFirstPoint">Flag to indicate to add first point or not.</param>
        /// <param name="maxLength">Max UV Length between points.</param>
        /// <param name="tolerance">Tolerance between points to decide on whether end point should be replaced or added. default = 1e-8.</param>
        private static void GetCurvePointsUVFromTrimCurve(CurveUV boundaryCurve,
                                                   List<Point3DS> trimCurvePoints,
                                                   bool pickPointsInForwardDirection,
                                                   bool addFirstPoint,
                           double maxLength,
                           double tolerance = 1.0e-8)
        {
            // Curves with fewer than two control points add nothing. Every caller in this class
            // passes addFirstPoint as false, so a curve's start enters only through its first
            // sample or as the previous curve's forced end.
            if (boundaryCurve.CtrlPts.Count < 2)
            {
                return;
            }

            // Set number of points for curve sampling as proportion to the total arc length and the max length value.
            int nPoints = Math.Max((int)(boundaryCurve.GetControlPolygonLength() / maxLength), 3);

            // nPoints is the control-polygon length divided by maxLength, truncated, and at least
            // 3. Example: length 1.0 with maxLength 0.1 gives 10, and with 0.5 gives 2, raised to
            // 3. Forward runs from the first control point to the last; backward walks the same
            // samples in reverse order.
            if (pickPointsInForwardDirection)
            {
                // Special handling for linear edges so we keep the winding order invariant
                if (boundaryCurve.CtrlPts.Count == 2)
                {
                    // A straight two-point curve gets interior samples only when it is longer than
                    // three steps. A shorter line adds only its end point.
                    if (addFirstPoint)
                    {
                        var uv = boundaryCurve.CtrlPts[0];
                        AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(uv.X, uv.Y, uv.Z), false, tolerance);
                    }
                    var v = boundaryCurve.CtrlPts[1] - boundaryCurve.CtrlPts[0];
                    if (v.Length > 3d * maxLength)
                    {
                        var ptList = boundaryCurve.GetPointList3D(nPoints, false, false, true, 0.1);
                        foreach (var pt in ptList)
                        {
                            AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(pt.X, pt.Y, pt.Z), false, tolerance);
                        }
                    }
                    var lastUv = boundaryCurve.CtrlPts[1];
                    // The end control point is forced so that it replaces a sample landing within
                    // tolerance of it. Consecutive curves then meet exactly at their shared
                    // control point.
                    AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(lastUv.X, lastUv.Y, lastUv.Z), true, tolerance);
                }
                else
                {
                    // For curved segments the merge tolerance is the smaller of the squared step
                    // and the given tolerance. Example: maxLength 1e-5 gives 1e-10, tighter than
                    // 1e-8, so very short steps are not merged away.
                    var minSnap = maxLength * maxLength;
                    if (minSnap > tolerance)
                        minSnap = tolerance;

                    if (addFirstPoint)
                    {
                        var uv = boundaryCurve.CtrlPts[0];
                        AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(uv.X, uv.Y, uv.Z), false, minSnap);
                    }
                    // ReSharper disable once PossibleNullReferenceException
                    var ptList = boundaryCurve.GetPointList3D(nPoints, false, false, true, 0.1);
                    foreach (var pt in ptList)
                    {
                        AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(pt.X, pt.Y, pt.Z), false, minSnap);
                    }

                    var newUv = boundaryCurve.CtrlPts[boundaryCurve.CtrlPts.Count - 1];
                    AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(newUv.X, newUv.Y, newUv.Z), true, minSnap);
                }
            }
            else
            {
                // Special handling for linear edges so we keep the winding order invariant
                if (boundaryCurve.CtrlPts.Count == 2)
                {
                    // The backward cases mirror the forward ones: start from the last control
                    // point, walk the samples from the end of the list, and force the first
                    // control point last.
                    if (addFirstPoint)
                    {
                        var uv = boundaryCurve.CtrlPts[1];
                        AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(uv.X, uv.Y, uv.Z), false, tolerance);
                    }
                    var v = boundaryCurve.CtrlPts[0] - boundaryCurve.CtrlPts[1];
                    if (v.Length > 3d * maxLength)
                    {
                        var ptList = boundaryCurve.GetPointList3D(nPoints, false, false, true, 0.1);
                        for (int i = ptList.Count - 1; i >= 0; i--)
                        {
                            var pt = ptList[i];
                            AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(pt.X, pt.Y, pt.Z), false, tolerance);
                        }
                    }
                    var lastUv = boundaryCurve.CtrlPts[0];
                    AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(lastUv.X, lastUv.Y, lastUv.Z), true, tolerance);
                }
                else
                {
                    var minSnap = maxLength * maxLength;
                    if (minSnap > tolerance)
                        minSnap = tolerance;

                    if (addFirstPoint)
                    {
                        var uv = boundaryCurve.CtrlPts[boundaryCurve.CtrlPts.Count - 1];
                        AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(uv.X, uv.Y, uv.Z), false, minSnap);
                    }
                    var ptList = boundaryCurve.GetPointList3D(nPoints, false, false, true, 0.1);
                    for (int i = ptList.Count - 1; i >= 0; i--)
                    {
                        var pt = ptList[i];
                        AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(pt.X, pt.Y, pt.Z), false, minSnap);
                    }
                    var newUv = boundaryCurve.CtrlPts[0];
                    AddPointToTrimCurvePoints(trimCurvePoints, new Point3DS(newUv.X, newUv.Y, newUv.Z), true, minSnap);
                }
            }
        }

        /// <summary>
        /// Gets the trim curves points.
        /// </summary>
        /// <param name="trimmedPatch">The trimmed patch.</param>
        /// <param name="maxLength">The max length.</param>
        /// <param name="uvScale">The uv scale.</param>
        /// <returns>The <see cref="List{Point3DS}" />.</returns>
        public static List<Point3DS> GetTrimCurvesPoints(SurfaceTrimmedPatch trimmedPatch, double maxLength, out Tuple<double, double> uvScale)
        {
            // A simpler variant of OrderTrimCurvesPoints. Every valid boundary curve is taken in
            // nearest-end order and sampled forward with the default UV snap, then the closing
            // duplicate is removed. uvScale is always returned null.
            uvScale = null;
            var curves = (from c in trimmedPatch.GetBoundaryCurves() where c.IsValid() select c).ToList();

            var trimCurvePoints = new List<Point3DS>();

            var boundaryCurveList = SortCurves(trimmedPatch, curves);
            if (boundaryCurveList.Count <= 0)
            {
                return trimCurvePoints;
            }

            foreach (var boundaryCurve in boundaryCurveList)
            {
                // Every curve is sampled from its first control point, whichever of its ends
                // touches the previous curve.
                GetCurvePointsUVFromTrimCurve(boundaryCurve, trimCurvePoints, true, false, maxLength, SNAP_UV_SQUARED);
            }

            RemoveDuplicateEndPoints(trimCurvePoints, SNAP_UV_SQUARED);

            return trimCurvePoints;
        }

        /// <summary>
        /// Orders The points extracted from the trim curves in right order for mesh generation later on.
        /// </summary>
        /// <param name="trimmedPatch">The <see cref="SurfaceTrimmedPatch"/> being worked on.</param>
        /// <param name="maxLength">Max length between points from trim curves.</param>
        /// <param name="uvScale">Optional Uv Scaling factors. <see cref="Tuple{double, double}"/>: Item1 = U, Item2 = V.</param>
        /// <returns>List of 3d points from trim curves in the right order.</returns>
        public static List<Point3DS> OrderTrimCurvesPoints(SurfaceTrimmedPatch trimmedPatch, double maxLength, out Tuple<double, double> uvScale)
        {
            // uvScale stays null except on the non-degenerated path with two or more curves, where
            // the edge-guided ordering may set it.
            uvScale = null;
            var curves = (from c in trimmedPatch.GetBoundaryCurves() where c.IsValid() select c).ToList();

            List<Point3DS> trimCurvePoints = new List<Point3DS>();

            // SortCurves can throw when it cannot chain the curves. Here that exception reaches
            // the handler of CreateTriangleMesh.
            var boundaryCurveList = SortCurves(trimmedPatch, curves);
            int nSectionless = boundaryCurveList.Count;

            if (nSectionless <= 0)
            {
                return trimCurvePoints;
            }

            // A single curve is the whole loop. It is sampled forward, and its repeated start/end
            // point is dropped.
            if (nSectionless == 1)
            {
                GetCurvePointsUVFromTrimCurve(boundaryCurveList.ElementAt(0), trimCurvePoints, true, false, maxLength, SNAP_UV_SQUARED);
                RemoveDuplicateEndPoints(trimCurvePoints, SNAP_UV_SQUARED);
                return trimCurvePoints;
            }

            // On a degenerated surface the orientation of each curve is chosen by comparing
            // surface points evaluated in 3D. Otherwise UV distances are used, and the walk may
            // follow face edges.
            if (trimmedPatch.NurbsSurface.IsDegenerated)
            {
                trimCurvePoints = OrderTrimCurvesPointsDegeneratedPatch(trimmedPatch, boundaryCurveList, trimCurvePoints, maxLength);
            }
            else
            {
                trimCurvePoints = OrderTrimCurvesPointsUV(trimmedPatch, boundaryCurveList, trimCurvePoints, maxLength, out uvScale);
            }

            return trimCurvePoints;
        }

        /// <summary>
        /// Extracts UV points of trims curves in right order for mesh generation. It involves merging trim curves with common end points together.
        /// This version is used when the NURBS surface is degenerated (the UV could lose scaling), so the sorting is based on 3D points.
        /// </summary>
        /// <param name="trimmedPatch">The <see cref="SurfaceTrimmedPatch"/> being worked on.</param>
        /// <param name="boundaryCurveList">List of trim curves sorted correctly.</param>
        /// <param name="trimCurvePoints">List of Points representing TrimCurves.</param>
        /// <param name="maxLength">Max Length between points of trim curves.</param>
        /// <returns>List of UV points in the right order for mesh creation.</returns>
        private static List<Point3DS> OrderTrimCurvesPointsDegeneratedPatch(SurfaceTrimmedPatch trimmedPatch, List<CurveUV> boundaryCurveList, List<Point3DS> trimCurvePoints, double maxLength)
        {
            // Evaluates the end points of the first two curves on the surface. The first curve is
            // oriented so that its end, not its start, faces the second curve.
            var curveUV0 = boundaryCurveList.ElementAt(0);
            var curveUVN = boundaryCurveList.ElementAt(1);
            var uv0Start = curveUV0.CtrlPts[0];
            var pt3DStart0 = trimmedPatch.GetPoint3D(uv0Start.X, uv0Start.Y);
            var uv0End = curveUV0.CtrlPts[curveUV0.CtrlPts.Count - 1];
            var pt3DEnd0 = trimmedPatch.GetPoint3D(uv0End.X, uv0End.Y);
            var uvNStart = curveUVN.CtrlPts[0];
            var pt3DStartN = trimmedPatch.GetPoint3D(uvNStart.X, uvNStart.Y);
            var uvNEnd = curveUVN.CtrlPts[curveUVN.CtrlPts.Count - 1];
            var pt3DEndN = trimmedPatch.GetPoint3D(uvNEnd.X, uvNEnd.Y);
            var snapTol = Tolerance.SnapSquared;

            // End points are quite close, so reduce snap tolerance accordingly
            if ((pt3DEnd0 - pt3DStart0).LengthSquared <= Tolerance.SnapSquared || (pt3DEndN - pt3DStartN).LengthSquared <= Tolerance.SnapSquared)
            {
                snapTol = Math.Min((pt3DEnd0 - pt3DStart0).LengthSquared, (pt3DEndN - pt3DStartN).LengthSquared) / 5.0;
                if (snapTol < 1.0e-12)
                    snapTol = 1.0e-12;
            }

            // dist00 is the nearest distance from the first curve's start to either end of the
            // second curve, and dist10 the same from its end. When the end is strictly closer, the
            // curve runs forward.
            var dist00 = Math.Min((pt3DStart0 - pt3DStartN).LengthSquared, (pt3DStart0 - pt3DEndN).LengthSquared);
            var dist10 = Math.Min((pt3DEnd0 - pt3DStartN).LengthSquared, (pt3DEnd0 - pt3DEndN).LengthSquared);

            double maxLengthForCurvePickup = maxLength;
            // AdjustMaxLength replaces the step with one derived from the matching face edge, or
            // else from the curve itself.
            AdjustMaxLength(ref maxLengthForCurvePickup, curveUV0, trimmedPatch, 8);
            if (dist10 < dist00)
            {
                GetCurvePointsUVFromTrimCurve(curveUV0, trimCurvePoints, true, false, maxLengthForCurvePickup, snapTol);
            }
            else
            {
                GetCurvePointsUVFromTrimCurve(curveUV0, trimCurvePoints, false, false, maxLengthForCurvePickup, snapTol);
            }

            // Each further curve is oriented by which of its ends lies nearer, in 3D, to the last
            // point already collected. A tie picks forward.
            for (var i = 1; i < boundaryCurveList.Count; i++)
            {
                curveUVN = boundaryCurveList.ElementAt(i);
                uvNStart = curveUVN.CtrlPts[0];
                pt3DStartN = trimmedPatch.GetPoint3D(uvNStart.X, uvNStart.Y);
                uvNEnd = curveUVN.CtrlPts[curveUVN.CtrlPts.Count - 1];
                pt3DEndN = trimmedPatch.GetPoint3D(uvNEnd.X, uvNEnd.Y);

                var snapLocTol = Tolerance.SnapSquared;

                var pt3DLatest = trimCurvePoints[trimCurvePoints.Count - 1];

                // The last collected point holds UV in X and Y, so it is evaluated on the surface
                // before 3D distances are measured.
                var pt3DCurLoop = trimmedPatch.GetPoint3D(pt3DLatest.X, pt3DLatest.Y);
                var latestPoint3D = new Point3DS(pt3DCurLoop.X, pt3DCurLoop.Y, pt3DCurLoop.Z);

                var distStartPt3DCurve = (latestPoint3D - pt3DStartN).LengthSquared;
                var distEndPt3DCurve = (latestPoint3D - pt3DEndN).LengthSquared;

                maxLengthForCurvePickup = maxLength;
                AdjustMaxLength(ref maxLengthForCurvePickup, curveUVN, trimmedPatch, 5);
                if (distStartPt3DCurve <= distEndPt3DCurve)
                {
                    GetCurvePointsUVFromTrimCurve(curveUVN, trimCurvePoints, true, false, maxLengthForCurvePickup, snapLocTol);
                }
                else
                {
                    GetCurvePointsUVFromTrimCurve(curveUVN, trimCurvePoints, false, false, maxLengthForCurvePickup, snapLocTol);
                }
            }

            // Closure removal uses snapTol from the first two curves, which may have been reduced
            // above.
            RemoveDuplicateEndPoints(trimCurvePoints, snapTol);

            return trimCurvePoints;
        }

        /// <summary>
        /// Extracts UV points of trims curves in right order for mesh generation. It involves merging trim curves with common end points together.
        /// This version is used when NURBS surface has good UV scaling (not degenerated).
        /// </summary>
        /// <param name="trimmedPatch">The <see cref="SurfaceTrimmedPatch"/> being worked on.</param>
        /// <param name="boundaryCurveList">List of trim curves sorted correctly.</param>
        /// <param name="trimCurvePoints">List of Points representing TrimCurves.</param>
        /// <param name="maxLength">Max Length between points of trim curves.</param>
        /// <param name="uvScale">OUT: Required Uv Scaling factors. <see cref="Tuple{double, double}"/>: Item1 = U, Item2 = V.</param>
        /// <returns>List of UV points in the right order for mesh creation.</returns>
        private static List<Point3DS> OrderTrimCurvesPointsUV(SurfaceTrimmedPatch trimmedPatch, List<CurveUV> boundaryCurveList, List<Point3DS> trimCurvePoints, double maxLength, out Tuple<double, double> uvScale)
        {
            uvScale = null;

            var curveUV0 = boundaryCurveList.ElementAt(0);
            var curveUVN = boundaryCurveList.ElementAt(1);
            var uv0Start = curveUV0.CtrlPts[0];
            var uv0End = curveUV0.CtrlPts[curveUV0.CtrlPts.Count - 1];
            var uvNStart = curveUVN.CtrlPts[0];
            var uvNEnd = curveUVN.CtrlPts[curveUVN.CtrlPts.Count - 1];
            // Same closure-gap rule as the degenerated variant, measured on UV control points.
            // Example: gaps 1e-8 and 1e-6 give 1e-8 / 5 = 2e-9.
            var snapTol = SNAP_UV_SQUARED;

            // End points are quite close, so reduce snap tolerance accordingly
            if ((uv0End - uv0Start).LengthSquared <= 2.0e-8 || (uvNStart - uvNEnd).LengthSquared <= 2.0e-8)
            {
                snapTol = Math.Min((uv0End - uv0Start).LengthSquared, (uvNStart - uvNEnd).LengthSquared) / 5.0;
                if (snapTol < 1.0e-12)
                    snapTol = 1.0e-12;
            }

            // Tries to walk the loop along the face's topological edges. Each entry groups
            // consecutive curves with their direction and the edge they map to, or with null for
            // curves that follow no edge.
            List<Tuple<List<Tuple<CurveUV, bool>>, Edge>> UVCurvesOnEdges = TryMapUVCurvesToEdges(trimmedPatch, boundaryCurveList);

            // UV curves sorted starting from edge curve mapped one
            if (UVCurvesOnEdges.Count > 0)
            {
                // The aspect correction is attempted only on this edge-guided path, and it returns
                // null if any group lacks an edge.
                uvScale = TryAdjustUVAspectRatio(trimmedPatch, UVCurvesOnEdges);

                var normalSnapTolerance = SNAP_UV_SQUARED;

                int index = 0;

                foreach (var sortedCurves in UVCurvesOnEdges)
                {
                    // All curves of a group share one step: their combined UV control-polygon
                    // length divided by the edge's suggested mesh point count. An edge whose curve
                    // has at most two points divides by 2 instead. Example: total length 0.6 with
                    // 12 suggested points gives 0.05.
                    if (sortedCurves.Item2 != null)
                    {
                        var edgeUVLength = 0.0;
                        foreach (var curveUV in sortedCurves.Item1)
                        {
                            edgeUVLength += curveUV.Item1.GetControlPolygonLength();
                        }

                        var maxDistance = maxLength;
                        if (sortedCurves.Item2.Curve.CurvePoints.Count > 2)
                        {
                            maxDistance = edgeUVLength / sortedCurves.Item2.GetSuggestedNumberOfMeshPoints();
                        }
                        else
                        {
                            maxDistance = edgeUVLength / 2;
                        }

                        var startingCurveIndex = 0;
                        // Only the first curve of the loop is merged with snapTol; all later
                        // curves use the default UV snap. Curve directions come from the edge
                        // walk, not from distances.
                        if (index == 0)
                        {
                            var firstCurveUV = sortedCurves.Item1[0];
                            GetCurvePointsUVFromTrimCurve(firstCurveUV.Item1, trimCurvePoints, firstCurveUV.Item2, false, maxDistance, snapTol);
                            startingCurveIndex = 1;
                        }
                        for (int i = startingCurveIndex; i < sortedCurves.Item1.Count; i++)
                        {
                            var curveUV = sortedCurves.Item1[i];
                            GetCurvePointsUVFromTrimCurve(curveUV.Item1, trimCurvePoints, curveUV.Item2, false, maxDistance, normalSnapTolerance);
                        }
                    }
                    else
                    {
                        // Curves on no edge get their own adjusted length, as in the non-edge path
                        // below.
                        var startingCurveIndex = 0;
                        if (index == 0)
                        {
                            var firstCurveUV = sortedCurves.Item1[0];

                            var maxTempLength = maxLength;
                            AdjustMaxLength(ref maxTempLength, firstCurveUV.Item1, trimmedPatch, 8);

                            GetCurvePointsUVFromTrimCurve(firstCurveUV.Item1, trimCurvePoints, firstCurveUV.Item2, false, maxTempLength, snapTol);
                            startingCurveIndex = 1;
                        }
                        for (int i = startingCurveIndex; i < sortedCurves.Item1.Count; i++)
                        {
                            var curveUV = sortedCurves.Item1[i];

                            var maxTempLength = maxLength;
                            AdjustMaxLength(ref maxTempLength, curveUV.Item1, trimmedPatch, 5);

                            GetCurvePointsUVFromTrimCurve(curveUV.Item1, trimCurvePoints, curveUV.Item2, false, maxTempLength, normalSnapTolerance);
                        }
                    }
                    index++;
                }

                // The loop is closed with snapTol, which may be tighter than the default when the
                // first curves were nearly closed.
                RemoveDuplicateEndPoints(trimCurvePoints, snapTol);
                return trimCurvePoints;
            }

            // In case no edges are detected, sort UV curves with plain 2D lib methods (not edge guided)
            var dist00 = Math.Min((uv0Start - uvNStart).LengthSquared, (uv0Start - uvNEnd).LengthSquared);
            var dist10 = Math.Min((uv0End - uvNStart).LengthSquared, (uv0End - uvNEnd).LengthSquared);

            double maxLengthForCurvePickup = maxLength;
            AdjustMaxLength(ref maxLengthForCurvePickup, curveUV0, trimmedPatch, 8);
            if (dist10 < dist00)
            {
                GetCurvePointsUVFromTrimCurve(curveUV0, trimCurvePoints, true, false, maxLengthForCurvePickup, snapTol);
            }
            else
            {
                GetCurvePointsUVFromTrimCurve(curveUV0, trimCurvePoints, false, false, maxLengthForCurvePickup, snapTol);
            }

            for (var i = 1; i < boundaryCurveList.Count; i++)
            {
                curveUVN = boundaryCurveList.ElementAt(i);
                uvNStart = curveUVN.CtrlPts[0];
                uvNEnd = curveUVN.CtrlPts[curveUVN.CtrlPts.Count - 1];

                var snapLocTol = SNAP_UV_SQUARED;

                var latestUVPoint = trimCurvePoints[trimCurvePoints.Count - 1];

                var latestUVPointNew = new Point3DS(latestUVPoint.X, latestUVPoint.Y, latestUVPoint.Z);

                var distStartCurveUVN = (latestUVPointNew - uvNStart).LengthSquared;
                var distEndCurveUVN = (latestUVPointNew - uvNEnd).LengthSquared;

                maxLengthForCurvePickup = maxLength;
                AdjustMaxLength(ref maxLengthForCurvePickup, curveUVN, trimmedPatch, 5);

                // The next curve runs forward when its first control point is nearer, or equally
                // near, the last collected point.
                if (distStartCurveUVN <= distEndCurveUVN)
                {
                    GetCurvePointsUVFromTrimCurve(curveUVN, trimCurvePoints, true, false, maxLengthForCurvePickup, snapLocTol);
                }
                else
                {
                    GetCurvePointsUVFromTrimCurve(curveUVN, trimCurvePoints, false, false, maxLengthForCurvePickup, snapLocTol);
                }
            }

            RemoveDuplicateEndPoints(trimCurvePoints, snapTol);
            return trimCurvePoints;
        }

        /// <summary>
        /// Tries to compute and adjust the UV of Patch to approximately match its min-max UV range to its 3D shape aspect ratio. This is done to accomodate small changes of UV scaling so mesh is better.
        /// </summary>
        /// <param name="trimmedPatch">The Trimmed Patch.</param>
        /// <param name="UVCurvesOnEdges">List of <see cref="Tuple{List{Tuple{CurveUV, bool}}, Edge}"/> representing the uv curves to edges mapping of patch/face of the patch.</param>
        /// <returns></returns>
        private static Tuple<double, double> TryAdjustUVAspectRatio(SurfaceTrimmedPatch trimmedPatch, List<Tuple<List<Tuple<CurveUV, bool>>, Edge>> UVCurvesOnEdges)
        {
            // Scaling needs every group mapped to an edge; a single unmapped group means no scale.
            if (UVCurvesOnEdges.Any(c => c.Item2 == null)){ return null; }

            BoundingBox bbUV = new BoundingBox();
            bbUV.Reset();
            // The UV extent is taken from the trim curves. A U or V range below Tolerance.Default
            // would make the ratio meaningless, so it returns null.
            foreach (var trimCurve in trimmedPatch.TrimCurves)
            {
                bbUV.Update(trimCurve.GetBoundingBox());
            }

            var uRange = bbUV.MaxPoint.X - bbUV.MinPoint.X;
            var vRange = bbUV.MaxPoint.Y - bbUV.MinPoint.Y;
            if (uRange < Tolerance.Default || vRange < Tolerance.Default) { return null; }

            // Example: U range 2 and V range 1 give aspectRatioUV 2.
            var aspectRatioUV = uRange / vRange;

            Dictionary<Edge, Tuple<EnumUVCoordinate, bool>> edgesUVAdjustment = new Dictionary<Edge, Tuple<EnumUVCoordinate, bool>>();
            foreach (var curvesOnEdgeItem in UVCurvesOnEdges)
            {
                // Each edge group is classified by where its UV box touches the trim box. Lying
                // within a sixth of the range of the max-U or min-U side marks a constant-U edge,
                // and the same test on max-V or min-V marks a constant-V edge. The bool is true
                // for the max side and false for the min side.
                BoundingBox edgeUVSegmentBoundingBox = new BoundingBox();
                edgeUVSegmentBoundingBox.Reset();
                foreach (var curveUV in curvesOnEdgeItem.Item1)
                {
                    edgeUVSegmentBoundingBox.Update(curveUV.Item1.GetBoundingBox());
                }

                // It is a constant U edge
                if (Math.Abs(edgeUVSegmentBoundingBox.MinPoint.X - bbUV.MaxPoint.X) < uRange / 6.0)
                {
                    foreach (var curveUV in curvesOnEdgeItem.Item1)
                    {
                        // Analyze forward direction of U segments, if the need arises, we can analyze next the CCW orientation of U segments
                        var indexCurveEnd = curveUV.Item1.CtrlPts.IndexOf(curveUV.Item1.CtrlPts.Find(x => Math.Abs(x.X - bbUV.MaxPoint.X) < uRange / 6.0));
                        if (indexCurveEnd != -1)
                        {
                            var uvProjectedCurveEndTParam = curveUV.Item1.GetTAtControlPointIndex(indexCurveEnd);
                            var directionVectorAtTParam = curveUV.Item1.DirectionAt(uvProjectedCurveEndTParam);
                            if (Math.Abs(directionVectorAtTParam.Y) > Math.Abs(directionVectorAtTParam.X) // direction is predominantly along V
                                && !edgesUVAdjustment.ContainsKey(curvesOnEdgeItem.Item2))
                            {
                                edgesUVAdjustment.Add(curvesOnEdgeItem.Item2, new Tuple<EnumUVCoordinate, bool>(EnumUVCoordinate.U, true));
                            }
                        }
                    }
                }

                if (Math.Abs(edgeUVSegmentBoundingBox.MaxPoint.X - bbUV.MinPoint.X) < uRange / 6.0)
                {
                    foreach (var curveUV in curvesOnEdgeItem.Item1)
                    {
                        // Analyze forward direction of U segments, if the need arises, we can analyze next the CCW orientation of U segments
                        var indexCurveEnd = curveUV.Item1.CtrlPts.IndexOf(curveUV.Item1.CtrlPts.Find(x => Math.Abs(x.X - bbUV.MinPoint.X) < uRange / 6.0));
                        if (indexCurveEnd != -1)
                        {
                            var uvProjectedCurveEndTParam = curveUV.Item1.GetTAtControlPointIndex(indexCurveEnd);
                            var directionVectorAtTParam = curveUV.Item1.DirectionAt(uvProjectedCurveEndTParam);
                            if (!edgesUVAdjustment.ContainsKey(curvesOnEdgeItem.Item2) // direction is predominantly along V
                                && Math.Abs(directionVectorAtTParam.Y) > Math.Abs(directionVectorAtTParam.X))
                            {
                                edgesUVAdjustment.Add(curvesOnEdgeItem.Item2, new Tuple<EnumUVCoordinate, bool>(EnumUVCoordinate.U, false));
                            }
                        }
                    }
                }

                // Is a constant V edge
                if (Math.Abs(edgeUVSegmentBoundingBox.MinPoint.Y - bbUV.MaxPoint.Y) < vRange / 6.0)
                {
                    foreach (var curveUV in curvesOnEdgeItem.Item1)
                    {
                        // Analyze forward direction of U segments, if the need arises, we can analyze next the CCW orientation of U segments
                        var indexCurveEnd = curveUV.Item1.CtrlPts.IndexOf(curveUV.Item1.CtrlPts.Find(x => Math.Abs(x.Y - bbUV.MaxPoint.Y) < vRange / 6.0));
                        if (indexCurveEnd != -1)
                        {
                            var uvProjectedCurveEndTParam = curveUV.Item1.GetTAtControlPointIndex(indexCurveEnd);
                            var directionVectorAtTParam = curveUV.Item1.DirectionAt(uvProjectedCurveEndTParam);
                            if (!edgesUVAdjustment.ContainsKey(curvesOnEdgeItem.Item2) // direction is predominantly along U
                                && Math.Abs(directionVectorAtTParam.X) > Math.Abs(directionVectorAtTParam.Y))
                            {
                                edgesUVAdjustment.Add(curvesOnEdgeItem.Item2, new Tuple<EnumUVCoordinate, bool>(EnumUVCoordinate.V, true));
                            }
                        }
                    }
                }

                if (Math.Abs(edgeUVSegmentBoundingBox.MaxPoint.Y - bbUV.MinPoint.Y) < vRange / 6.0)
                {
                    foreach (var curveUV in curvesOnEdgeItem.Item1)
                    {
                        // Analyze forward direction of U segments, if the need arises, we can analyze next the CCW orientation of U segments
                        var indexCurveEnd = curveUV.Item1.CtrlPts.IndexOf(curveUV.Item1.CtrlPts.Find(x => Math.Abs(x.Y - bbUV.MinPoint.Y) < vRange / 6.0));
                        if (indexCurveEnd != -1)
                        {
                            var uvProjectedCurveEndTParam = curveUV.Item1.GetTAtControlPointIndex(indexCurveEnd);
                            var directionVectorAtTParam = curveUV.Item1.DirectionAt(uvProjectedCurveEndTParam);
                            if (!edgesUVAdjustment.ContainsKey(curvesOnEdgeItem.Item2) // direction is predominantly along U
                                && Math.Abs(directionVectorAtTParam.X) > Math.Abs(directionVectorAtTParam.Y))
                            {
                                edgesUVAdjustment.Add(curvesOnEdgeItem.Item2, new Tuple<EnumUVCoordinate, bool>(EnumUVCoordinate.V, false));
                            }
                        }
                    }
                }
            }

            // The edge-length method runs only when there are both U-type and V-type edges and
            // every face edge got classified. Otherwise the normal-based guess below is used.
            if (edgesUVAdjustment.Any(e => e.Value.Item1 == EnumUVCoordinate.U))
            {
                if (edgesUVAdjustment.Any(e => e.Value.Item1 == EnumUVCoordinate.V) && edgesUVAdjustment.Count == trimmedPatch.Face.Edges.Count)
                {
                    // Found edged that map nicely to both U and V
                    double maxEdgeUVAlignedLengthCombV = 0;
                    double maxEdgeUVAlignedLengthCounterV = 0;
                    double maxEdgeUVAlignedLengthCombU = 0;
                    double maxEdgeUVAlignedLengthCounterU = 0;

                    // Sums the edges' parameter lengths per side. Averaging opposite sides gives
                    // one length for the constant-U edges, which run along V, and one for the
                    // constant-V edges, which run along U.
                    foreach (var edgeUV in edgesUVAdjustment)
                    {
                        if (edgeUV.Value.Item1 == EnumUVCoordinate.U)
                        {
                            if (edgeUV.Value.Item2)
                            {
                                maxEdgeUVAlignedLengthCombU += edgeUV.Key.GetTParameterLength();
                            }
                            else
                            {
                                maxEdgeUVAlignedLengthCounterU += edgeUV.Key.GetTParameterLength();
                            }
                        }
                        else
                        {
                            if (edgeUV.Value.Item2)
                            {
                                maxEdgeUVAlignedLengthCombV += edgeUV.Key.GetTParameterLength();
                            }
                            else
                            {
                                maxEdgeUVAlignedLengthCounterV += edgeUV.Key.GetTParameterLength();
                            }
                        }
                    }

                    // Example: max-V edges summing 4 and min-V edges summing 6 give CombV 5.
                    maxEdgeUVAlignedLengthCombV = (maxEdgeUVAlignedLengthCombV + maxEdgeUVAlignedLengthCounterV) / 2.0;
                    maxEdgeUVAlignedLengthCombU = (maxEdgeUVAlignedLengthCombU + maxEdgeUVAlignedLengthCounterU) / 2.0;

                    if (maxEdgeUVAlignedLengthCombU < Tolerance.Default) { return null; }

                    // The ratio is the length along U over the length along V. Example: 4 against
                    // a UV ratio of 2 gives a diff of 2 and scale (2, 1), stretching U. A ratio of
                    // 1 gives a diff of 0.5 and scale (1, 2), stretching V.
                    var aspectRatio3D = maxEdgeUVAlignedLengthCombV / maxEdgeUVAlignedLengthCombU;

                    double aspectRatioDiff = aspectRatio3D / aspectRatioUV;

                    if (aspectRatioDiff > 1)
                    {
                        return new Tuple<double, double>(aspectRatioDiff, 1.0);
                    }
                    else
                    {
                        return new Tuple<double, double>(1.0, aspectRatioUV/aspectRatio3D);
                    }
                }
            }

            // Need to use normals to guess best bounding box
            var patch = trimmedPatch.Face.Geometry;
            // Samples the surface normal at the centre of the UV box and at four points at 1/5 and
            // 4/5 of each range. The coordinate with the smallest summed component picks which
            // helper compares the extents.
            var firstNormalForUVBounding = patch.GetNormal((bbUV.MaxPoint.X + bbUV.MinPoint.X) / 2.0, (bbUV.MaxPoint.Y + bbUV.MinPoint.Y) / 2.0, true, null);

            var patchAlt = trimmedPatch.Face.Geometry;
            var secondNormalForUVBounding = patchAlt.GetNormal(bbUV.MinPoint.X + (bbUV.MaxPoint.X - bbUV.MinPoint.X) / 5.0, bbUV.MinPoint.Y + (bbUV.MaxPoint.Y - bbUV.MinPoint.Y) / 5.0, true, null);
            var patchAlt1 = trimmedPatch.Face.Geometry;
            var thirdNormalForUVBounding = patchAlt1.GetNormal(bbUV.MinPoint.X + (bbUV.MaxPoint.X - bbUV.MinPoint.X) / 5.0, bbUV.MinPoint.Y + 4 * (bbUV.MaxPoint.Y - bbUV.MinPoint.Y) / 5.0, true, null);
            var patchAlt2 = trimmedPatch.Face.Geometry;
            var fourthNormalForUVBounding = patchAlt2.GetNormal(bbUV.MinPoint.X + 4 * (bbUV.MaxPoint.X - bbUV.MinPoint.X) / 5.0, bbUV.MinPoint.Y + (bbUV.MaxPoint.Y - bbUV.MinPoint.Y) / 5.0, true, null);
            var patchAlt3 = trimmedPatch.Face.Geometry;
            var fifthNormalForUVBounding = patchAlt3.GetNormal(bbUV.MinPoint.X + 4 * (bbUV.MaxPoint.X - bbUV.MinPoint.X) / 5.0, bbUV.MinPoint.Y + 4 * (bbUV.MaxPoint.Y - bbUV.MinPoint.Y) / 5.0, true, null);

            // The summed vector is only used to compare its components' magnitudes, so its length
            // does not matter.
            var combNormalForUVBounding = firstNormalForUVBounding + secondNormalForUVBounding + thirdNormalForUVBounding + fourthNormalForUVBounding + fifthNormalForUVBounding;

            // Normal essentially taking to Z XOR UV mapped to Z
            BoundingBox minUBB3D = new BoundingBox();
            // Sorts the 3D boxes of the classified edges into max-U, min-U, max-V and min-V
            // groups. The dictionary may be partly filled or empty here, leaving some boxes unset.
            minUBB3D.Reset();
            BoundingBox maxUBB3D = new BoundingBox();
            maxUBB3D.Reset();
            BoundingBox minVBB3D = new BoundingBox();
            minVBB3D.Reset();
            BoundingBox maxVBB3D = new BoundingBox();
            maxVBB3D.Reset();
            foreach (var edgeItem in edgesUVAdjustment)
            {
                if (edgeItem.Value.Item1 == EnumUVCoordinate.U)
                {
                    if (edgeItem.Value.Item2)
                    {
                        maxUBB3D.Update(edgeItem.Key.GetBoundingBox(false));
                    }
                    else
                    {
                        minUBB3D.Update(edgeItem.Key.GetBoundingBox(false));
                    }
                }
                else
                {
                    if (edgeItem.Value.Item2)
                    {
                        maxVBB3D.Update(edgeItem.Key.GetBoundingBox(false));
                    }
                    else
                    {
                        minVBB3D.Update(edgeItem.Key.GetBoundingBox(false));
                    }
                }
            }

            if (Math.Abs(combNormalForUVBounding.Z) < Math.Abs(combNormalForUVBounding.X) && Math.Abs(combNormalForUVBounding.Z) < Math.Abs(combNormalForUVBounding.Y))
            {
                // XY
                return AspectRatioUVScalingXYFrom3DBoundingBoxes(trimmedPatch, aspectRatioUV, maxUBB3D, minUBB3D, maxVBB3D, minVBB3D);
            }
            
            if (Math.Abs(combNormalForUVBounding.Y) < Math.Abs(combNormalForUVBounding.X) && Math.Abs(combNormalForUVBounding.Y) < Math.Abs(combNormalForUVBounding.Z))
            {
                // XZ
                return AspectRatioUVScalingXZFrom3DBoundingBoxes(trimmedPatch, aspectRatioUV, maxUBB3D, minUBB3D, maxVBB3D, minVBB3D);
            }
            
            if (Math.Abs(combNormalForUVBounding.X) < Math.Abs(combNormalForUVBounding.Y) && Math.Abs(combNormalForUVBounding.X) < Math.Abs(combNormalForUVBounding.Z))
            {
                // YZ
                return AspectRatioUVScalingYZFrom3DBoundingBoxes(trimmedPatch, aspectRatioUV, maxUBB3D, minUBB3D, maxVBB3D, minVBB3D);
            }

            // A tie in the smallest component matches none of the three tests. Example: a summed
            // normal (1, 1, 1) gives no scaling.
            return null;
        }

        /// <summary>
        /// Tries to aspect ratio U to V using the XY parts of 3D bounding boxes.
        /// </summary>
        /// <param name="trimmedPatch">The Patch.</param>
        /// <param name="aspectRatioUV">Aspect Ratio UV = URange/VRange.</param>
        /// <param name="bbUMax3D">BB for Max U3D.</param>
        /// <param name="bbUMin3D">BB for Min U3D.</param>
        /// <param name="bbVMax3D">BB for Max V3D.</param>
        /// <param name="bbVMin3D">BB for Min V3D.</param>
        /// <returns><see cref="Tuple{double, double}"/> where Item1 = U Scaling, Item2 = V Scaling. Also returns null in case this method fails or could not get a reliable prediction of UV scaling.</returns>
        private static Tuple<double, double> AspectRatioUVScalingXYFrom3DBoundingBoxes(SurfaceTrimmedPatch trimmedPatch, double aspectRatioUV, BoundingBox bbUMax3D, BoundingBox bbUMin3D, BoundingBox bbVMax3D, BoundingBox bbVMin3D)
        {
            // XY could still have valid normal XZ or YZ

            EnumCoordinate maxUCoord = EnumCoordinate.Undefined;
            // For U and for V, decides whether the direction runs mainly in the XY extent or in Z,
            // then takes the face's bounding-box sizes in those extents. Their ratio is compared
            // with the UV ratio.
            EnumCoordinate maxVCoord = EnumCoordinate.Undefined;

            // For the U-side edges, sizeOfBBMaxU sums the larger of their X and Y spans, and
            // sizeOfBBMinU sums their Z spans. The same two variables are reused for the V-side
            // edges below.
            double sizeOfBBMaxU = 0;
            double sizeOfBBMinU = 0;
            if (bbUMax3D.IsValid)
            {
                sizeOfBBMaxU += (bbUMax3D.MaxPoint.X - bbUMax3D.MinPoint.X) > (bbUMax3D.MaxPoint.Y - bbUMax3D.MinPoint.Y) ? (bbUMax3D.MaxPoint.X - bbUMax3D.MinPoint.X) : (bbUMax3D.MaxPoint.Y - bbUMax3D.MinPoint.Y);
                sizeOfBBMinU += bbUMax3D.MaxPoint.Z - bbUMax3D.MinPoint.Z;
            }

            if (bbUMin3D.IsValid)
            {
                sizeOfBBMaxU += (bbUMin3D.MaxPoint.X - bbUMin3D.MinPoint.X) > (bbUMin3D.MaxPoint.Y - bbUMin3D.MinPoint.Y) ? (bbUMin3D.MaxPoint.X - bbUMin3D.MinPoint.X) : (bbUMin3D.MaxPoint.Y - bbUMin3D.MinPoint.Y);
                sizeOfBBMinU += bbUMin3D.MaxPoint.Z - bbUMin3D.MinPoint.Z;
            }

            // Edges on the U sides run along V. So if they extend more in XY than in Z, U is taken
            // to run along Z, and the other way round. Both sums must be positive; an unset or
            // flat box leaves the value Undefined.
            if (sizeOfBBMaxU > 0 && sizeOfBBMinU > 0)
            {
                if (sizeOfBBMaxU > sizeOfBBMinU)
                {
                    maxUCoord = EnumCoordinate.Z;
                }
                else
                {
                    maxUCoord = EnumCoordinate.XY;
                }
            }

            sizeOfBBMaxU = 0;
            sizeOfBBMinU = 0;
            if (bbVMax3D.IsValid)
            {
                sizeOfBBMaxU += (bbVMax3D.MaxPoint.X - bbVMax3D.MinPoint.X) > (bbVMax3D.MaxPoint.Y - bbVMax3D.MinPoint.Y) ? (bbVMax3D.MaxPoint.X - bbVMax3D.MinPoint.X) : (bbVMax3D.MaxPoint.Y - bbVMax3D.MinPoint.Y);
                sizeOfBBMinU += bbVMax3D.MaxPoint.Z - bbVMax3D.MinPoint.Z;
            }

            if (bbVMin3D.IsValid)
            {
                sizeOfBBMaxU += (bbVMin3D.MaxPoint.X - bbVMin3D.MinPoint.X) > (bbVMin3D.MaxPoint.Y - bbVMin3D.MinPoint.Y) ? (bbVMin3D.MaxPoint.X - bbVMin3D.MinPoint.X) : (bbVMin3D.MaxPoint.Y - bbVMin3D.MinPoint.Y);
                sizeOfBBMinU += Math.Abs(bbVMin3D.MaxPoint.Z - bbVMin3D.MinPoint.Z);
            }

            if (sizeOfBBMaxU > 0 && sizeOfBBMinU > 0)
            {
                if (sizeOfBBMaxU > sizeOfBBMinU)
                {
                    maxVCoord = EnumCoordinate.Z;
                }
                else
                {
                    maxVCoord = EnumCoordinate.XY;
                }
            }

            // Matching directions, including both Undefined, return null.
            if (maxVCoord == maxUCoord)
            {
                // XY plane suspected to be on both U and V most likely due to warping => therefore return non-ratio adjustment
                return null;
            }

            // An undefined direction is set to the complement of the other one.
            if (maxUCoord == EnumCoordinate.Undefined)
            {
                if (maxVCoord == EnumCoordinate.Z)
                {
                    maxUCoord = EnumCoordinate.XY;
                }
                else
                {
                    maxUCoord = EnumCoordinate.Z;
                }
            }
            if (maxVCoord == EnumCoordinate.Undefined)
            {
                if (maxUCoord == EnumCoordinate.Z)
                {
                    maxVCoord = EnumCoordinate.XY;
                }
                else
                {
                    maxVCoord = EnumCoordinate.Z;
                }
            }

            // Sizes come from the whole face's bounding box: the larger of the X and Y spans for
            // XY, and the Z span for Z. Example: a face box of 8 x 3 x 2 with U along XY and V
            // along Z gives 8 / 2 = 4.
            sizeOfBBMaxU = maxUCoord == EnumCoordinate.XY ? (Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X) > Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y) ? Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y)) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z);
            sizeOfBBMinU = maxVCoord == EnumCoordinate.XY ? (Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X) > Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y) ? Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y)) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z);

            if (sizeOfBBMinU < Tolerance.Default)
            {
                return null;
            }

            // Turned into a scale exactly as in the edge-length method: the larger-than-one diff
            // stretches U, otherwise V is stretched by the inverse.
            var aspectRatio3D = sizeOfBBMaxU / sizeOfBBMinU;

            double aspectRatioDiff = aspectRatio3D / aspectRatioUV;
            if (aspectRatioDiff > 1)
            {
                return new Tuple<double, double>(aspectRatioDiff, 1.0);
            }
            else
            {
                return new Tuple<double, double>(1.0, aspectRatioUV / aspectRatio3D);
            }
        }

        /// <summary>
        /// Tries to aspect ratio U to V using the XZ parts of 3D bounding boxes.
        /// </summary>
        /// <param name="trimmedPatch">The Patch.</param>
        /// <param name="aspectRatioUV">Aspect Ratio UV = URange/VRange.</param>
        /// <param name="bbUMax3D">BB for Max U3D.</param>
        /// <param name="bbUMin3D">BB for Min U3D.</param>
        /// <param name="bbVMax3D">BB for Max V3D.</param>
        /// <param name="bbVMin3D">BB for Min V3D.</param>
        /// <returns><see cref="Tuple{double, double}"/> where Item1 = U Scaling, Item2 = V Scaling. Also returns null in case this method fails or could not get a reliable prediction of UV scaling.</returns>
        private static Tuple<double, double> AspectRatioUVScalingXZFrom3DBoundingBoxes(SurfaceTrimmedPatch trimmedPatch, double aspectRatioUV, BoundingBox bbUMax3D, BoundingBox bbUMin3D, BoundingBox bbVMax3D, BoundingBox bbVMin3D)
        {
            // XZ could still have valid normal XY or YZ

            EnumCoordinate maxUCoord = EnumCoordinate.Undefined;
            // Same procedure as the XY variant, with X and Z as the in-plane pair and Y as the
            // out-of-plane axis. Here EnumCoordinate.XY stands for that pair and EnumCoordinate.Z
            // for Y.
            EnumCoordinate maxVCoord = EnumCoordinate.Undefined;

            double sizeOfBBMaxU = 0;
            double sizeOfBBMinU = 0;
            if (bbUMax3D.IsValid)
            {
                sizeOfBBMaxU += (bbUMax3D.MaxPoint.X - bbUMax3D.MinPoint.X) > (bbUMax3D.MaxPoint.Z - bbUMax3D.MinPoint.Z) ? (bbUMax3D.MaxPoint.X - bbUMax3D.MinPoint.X) : (bbUMax3D.MaxPoint.Z - bbUMax3D.MinPoint.Z);
                sizeOfBBMinU += bbUMax3D.MaxPoint.Y - bbUMax3D.MinPoint.Y;
            }

            if (bbUMin3D.IsValid)
            {
                sizeOfBBMaxU += (bbUMin3D.MaxPoint.X - bbUMin3D.MinPoint.X) > (bbUMin3D.MaxPoint.Z - bbUMin3D.MinPoint.Z) ? (bbUMin3D.MaxPoint.X - bbUMin3D.MinPoint.X) : (bbUMin3D.MaxPoint.Z - bbUMin3D.MinPoint.Z);
                sizeOfBBMinU += bbUMin3D.MaxPoint.Y - bbUMin3D.MinPoint.Y;
            }

            // U-side edges spanning more in the X/Z pair than in Y make U run along Y, labelled Z
            // here.
            if (sizeOfBBMaxU > 0 && sizeOfBBMinU > 0)
            {
                if (sizeOfBBMaxU > sizeOfBBMinU)
                {
                    maxUCoord = EnumCoordinate.Z;
                }
                else
                {
                    maxUCoord = EnumCoordinate.XY;
                }
            }

            sizeOfBBMaxU = 0;
            sizeOfBBMinU = 0;
            if (bbVMax3D.IsValid)
            {
                sizeOfBBMaxU += (bbVMax3D.MaxPoint.X - bbVMax3D.MinPoint.X) > (bbVMax3D.MaxPoint.Z - bbVMax3D.MinPoint.Z) ? (bbVMax3D.MaxPoint.X - bbVMax3D.MinPoint.X) : (bbVMax3D.MaxPoint.Z - bbVMax3D.MinPoint.Z);
                sizeOfBBMinU += bbVMax3D.MaxPoint.Y - bbVMax3D.MinPoint.Y;
            }

            if (bbVMin3D.IsValid)
            {
                sizeOfBBMaxU += (bbVMin3D.MaxPoint.X - bbVMin3D.MinPoint.X) > (bbVMin3D.MaxPoint.Z - bbVMin3D.MinPoint.Z) ? (bbVMin3D.MaxPoint.X - bbVMin3D.MinPoint.X) : (bbVMin3D.MaxPoint.Z - bbVMin3D.MinPoint.Z);
                sizeOfBBMinU += Math.Abs(bbVMin3D.MaxPoint.Y - bbVMin3D.MinPoint.Y);
            }

            if (sizeOfBBMaxU > 0 && sizeOfBBMinU > 0)
            {
                if (sizeOfBBMaxU > sizeOfBBMinU)
                {
                    maxVCoord = EnumCoordinate.Z;
                }
                else
                {
                    maxVCoord = EnumCoordinate.XY;
                }
            }

            // Matching directions, including both Undefined, return null as in the XY variant.
            if (maxVCoord == maxUCoord)
            {
                // XZ plane suspected to be on both U and V most likely due to warping => therefore return non-ratio adjustment
                return null;
            }

            if (maxUCoord == EnumCoordinate.Undefined)
            {
                if (maxVCoord == EnumCoordinate.Z)
                {
                    maxUCoord = EnumCoordinate.XY;
                }
                else
                {
                    maxUCoord = EnumCoordinate.Z;
                }
            }
            if (maxVCoord == EnumCoordinate.Undefined)
            {
                if (maxUCoord == EnumCoordinate.Z)
                {
                    maxVCoord = EnumCoordinate.XY;
                }
                else
                {
                    maxVCoord = EnumCoordinate.Z;
                }
            }

            // Sizes use the larger of the face's X and Z spans for the pair, and its Y span for
            // the other axis.
            sizeOfBBMaxU = maxUCoord == EnumCoordinate.XY ? (Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X) > Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z) ? Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z)) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y);
            sizeOfBBMinU = maxVCoord == EnumCoordinate.XY ? (Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X) > Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z) ? Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z)) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y);

            if (sizeOfBBMinU < Tolerance.Default)
            {
                return null;
            }

            var aspectRatio3D = sizeOfBBMaxU / sizeOfBBMinU;

            double aspectRatioDiff = aspectRatio3D / aspectRatioUV;
            if (aspectRatioDiff > 1)
            {
                return new Tuple<double, double>(aspectRatioDiff, 1.0);
            }
            else
            {
                return new Tuple<double, double>(1.0, aspectRatioUV / aspectRatio3D);
            }
        }

        /// <summary>
        /// Tries to aspect ratio U to V using the YZ parts of 3D bounding boxes.
        /// </summary>
        /// <param name="trimmedPatch">The Patch.</param>
        /// <param name="aspectRatioUV">Aspect Ratio UV = URange/VRange.</param>
        /// <param name="bbUMax3D">BB for Max U3D.</param>
        /// <param name="bbUMin3D">BB for Min U3D.</param>
        /// <param name="bbVMax3D">BB for Max V3D.</param>
        /// <param name="bbVMin3D">BB for Min V3D.</param>
        /// <returns><see cref="Tuple{double, double}"/> where Item1 = U Scaling, Item2 = V Scaling. Also returns null in case this method fails or could not get a reliable prediction of UV scaling.</returns>
        private static Tuple<double, double> AspectRatioUVScalingYZFrom3DBoundingBoxes(SurfaceTrimmedPatch trimmedPatch, double aspectRatioUV, BoundingBox bbUMax3D, BoundingBox bbUMin3D, BoundingBox bbVMax3D, BoundingBox bbVMin3D)
        {
            // YZ could still have valid normal XY or XZ

            EnumCoordinate maxUCoord = EnumCoordinate.Undefined;
            // Same procedure again, with Y and Z as the in-plane pair and X as the out-of-plane
            // axis, labelled Z.
            EnumCoordinate maxVCoord = EnumCoordinate.Undefined;

            double sizeOfBBMaxU = 0;
            double sizeOfBBMinU = 0;
            if (bbUMax3D.IsValid)
            {
                sizeOfBBMaxU += (bbUMax3D.MaxPoint.Y - bbUMax3D.MinPoint.Y) > (bbUMax3D.MaxPoint.Z - bbUMax3D.MinPoint.Z) ? (bbUMax3D.MaxPoint.Y - bbUMax3D.MinPoint.Y) : (bbUMax3D.MaxPoint.Z - bbUMax3D.MinPoint.Z);
                sizeOfBBMinU += bbUMax3D.MaxPoint.X - bbUMax3D.MinPoint.X;
            }

            if (bbUMin3D.IsValid)
            {
                sizeOfBBMaxU += (bbUMin3D.MaxPoint.Y - bbUMin3D.MinPoint.Y) > (bbUMin3D.MaxPoint.Z - bbUMin3D.MinPoint.Z) ? (bbUMin3D.MaxPoint.Y - bbUMin3D.MinPoint.Y) : (bbUMin3D.MaxPoint.Z - bbUMin3D.MinPoint.Z);
                sizeOfBBMinU += bbUMin3D.MaxPoint.X - bbUMin3D.MinPoint.X;
            }

            // U-side edges spanning more in the Y/Z pair than in X make U run along X.
            if (sizeOfBBMaxU > 0 && sizeOfBBMinU > 0)
            {
                if (sizeOfBBMaxU > sizeOfBBMinU)
                {
                    maxUCoord = EnumCoordinate.Z;
                }
                else
                {
                    maxUCoord = EnumCoordinate.XY;
                }
            }

            sizeOfBBMaxU = 0;
            sizeOfBBMinU = 0;
            if (bbVMax3D.IsValid)
            {
                sizeOfBBMaxU += (bbVMax3D.MaxPoint.Y - bbVMax3D.MinPoint.Y) > (bbVMax3D.MaxPoint.Z - bbVMax3D.MinPoint.Z) ? (bbVMax3D.MaxPoint.Y - bbVMax3D.MinPoint.Y) : (bbVMax3D.MaxPoint.Z - bbVMax3D.MinPoint.Z);
                sizeOfBBMinU += bbVMax3D.MaxPoint.X - bbVMax3D.MinPoint.X;
            }

            if (bbVMin3D.IsValid)
            {
                sizeOfBBMaxU += (bbVMin3D.MaxPoint.Y - bbVMin3D.MinPoint.Y) > (bbVMin3D.MaxPoint.Z - bbVMin3D.MinPoint.Z) ? (bbVMin3D.MaxPoint.Y - bbVMin3D.MinPoint.Y) : (bbVMin3D.MaxPoint.Z - bbVMin3D.MinPoint.Z);
                sizeOfBBMinU += Math.Abs(bbVMin3D.MaxPoint.X - bbVMin3D.MinPoint.X);
            }

            if (sizeOfBBMaxU > 0 && sizeOfBBMinU > 0)
            {
                if (sizeOfBBMaxU > sizeOfBBMinU)
                {
                    maxVCoord = EnumCoordinate.Z;
                }
                else
                {
                    maxVCoord = EnumCoordinate.XY;
                }
            }

            // Matching directions, including both Undefined, return null.
            if (maxVCoord == maxUCoord)
            {
                // YZ plane suspected to be on both U and V most likely due to warping => therefore return non-ratio adjustment
                return null;
            }

            if (maxUCoord == EnumCoordinate.Undefined)
            {
                if (maxVCoord == EnumCoordinate.Z)
                {
                    maxUCoord = EnumCoordinate.XY;
                }
                else
                {
                    maxUCoord = EnumCoordinate.Z;
                }
            }
            if (maxVCoord == EnumCoordinate.Undefined)
            {
                if (maxUCoord == EnumCoordinate.Z)
                {
                    maxVCoord = EnumCoordinate.XY;
                }
                else
                {
                    maxVCoord = EnumCoordinate.Z;
                }
            }

            // Sizes use the larger of the face's Y and Z spans for the pair, and its X span for
            // the other axis.
            sizeOfBBMaxU = maxUCoord == EnumCoordinate.XY ? (Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y) > Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z) ? Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z)) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X);
            sizeOfBBMinU = maxVCoord == EnumCoordinate.XY ? (Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y) > Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z) ? Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Y - trimmedPatch.Face.BoundingBox.MinPoint.Y) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.Z - trimmedPatch.Face.BoundingBox.MinPoint.Z)) : Math.Abs(trimmedPatch.Face.BoundingBox.MaxPoint.X - trimmedPatch.Face.BoundingBox.MinPoint.X);

            if (sizeOfBBMinU < Tolerance.Default)
            {
                return null;
            }

            var aspectRatio3D = sizeOfBBMaxU / sizeOfBBMinU;

            double aspectRatioDiff = aspectRatio3D / aspectRatioUV;
            if (aspectRatioDiff > 1)
            {
                return new Tuple<double, double>(aspectRatioDiff, 1.0);
            }
            else
            {
                return new Tuple<double, double>(1.0, aspectRatioUV / aspectRatio3D);
            }
        }

        /// <summary>
        /// Walks the sorted boundary curves as a closed cycle and groups consecutive curves by the
        /// face edge they run along, with each curve's direction. Before a start is found, curves
        /// are only stepped over. Once a curve links to an edge, the walk follows edges vertex by
        /// vertex with IsCurveUVOnEdges, which updates the current vertex, edge and neighbouring
        /// edge through its ref arguments. If no start is found in a whole lap, the result is an
        /// empty list.
        /// </summary>
        private static List<Tuple<List<Tuple<CurveUV, bool>>, Edge>> TryMapUVCurvesToEdges(SurfacePatch trimmedPatch, List<CurveUV> boundaryCurveList)
        {
            List<Tuple<List<Tuple<CurveUV, bool>>, Edge>> UVCurvesOnEdges = new List<Tuple<List<Tuple<CurveUV, bool>>, Edge>>();

            // Working copy of the face edges. IsCurveUVOnEdges removes each edge it matches, so
            // later curves cannot claim that edge again.
            var edges = new List<Edge>();
            edges.AddRange(trimmedPatch.Face.Edges);

            var foundStart = false;
            Vertex currentVertex = null;
            Edge currentEdge = null;
            Edge otherEdge = null;

            // UV Curve start point with min distance from sorted UV curve end point
            var curveUV = boundaryCurveList.ElementAt(0);
            var uv0Start = curveUV.CtrlPts[0];
            var uvN = curveUV.CtrlPts[curveUV.CtrlPts.Count - 1];
            // index0 always names the curve after curveUV in cycle order and wraps to 0 after the
            // last curve, so the list is treated as a closed loop.
            var index0 = 1;
            var i = 0;
            var pt3D = trimmedPatch.GetPoint3D(uv0Start.X, uv0Start.Y);
            var prevPoint = pt3D;
            var prevUVPt = uv0Start;
            List<Tuple<CurveUV, bool>> sortedEdgeCurveUVs = null;
            bool forward = true;
            int cycleIndex = 0;
            // cycleIndex advances only after a start is found, so from then on one full cycle of
            // curves is processed. i counts every curve tried and ends a fruitless search after
            // one lap.
            while (cycleIndex < boundaryCurveList.Count)
            {
                if (!foundStart) // No start found after visiting all curves
                {
                    if (i == boundaryCurveList.Count)
                    {
                        return UVCurvesOnEdges;
                    }
                }

                var nextCurveUV = boundaryCurveList.ElementAt(index0);
                if (index0 == boundaryCurveList.Count - 1)
                {
                    index0 = 0;
                }
                else
                {
                    index0++;
                }

                var nextUVPt0 = nextCurveUV.CtrlPts[0];
                var nextUVPt = nextCurveUV.CtrlPts[nextCurveUV.CtrlPts.Count - 1];

                if (!foundStart)
                {
                    // Orients the first curve: whichever of its ends is nearer the next curve
                    // becomes its far end. pt3D is always the surface point of prevUVPt, the far
                    // end.
                    if (i == 0)
                    {
                        var minUVEndPointDist = Math.Min((uv0Start - nextUVPt0).LengthSquared, (uv0Start - nextUVPt).LengthSquared);
                        if (Math.Min((uvN - nextUVPt0).LengthSquared, (uvN - nextUVPt).LengthSquared) < minUVEndPointDist)
                        {
                            prevPoint = trimmedPatch.GetPoint3D(uv0Start.X, uv0Start.Y);
                            prevUVPt = uvN;
                            forward = true;
                        }
                        else
                        {
                            prevPoint = trimmedPatch.GetPoint3D(uvN.X, uvN.Y);
                            prevUVPt = uv0Start;
                            forward = false;
                        }

                        pt3D = trimmedPatch.GetPoint3D(prevUVPt.X, prevUVPt.Y);
                    }

                    // A start is found either when a face edge carries the next curve as its UV
                    // curve, or when an edge vertex lies within Tolerance.Snap of prevPoint in
                    // squared distance. The vertex case also records the neighbouring face edge at
                    // that vertex and opens a new group.
                    var edgeList = trimmedPatch.Face.Edges;
                    foreach (var faceEdge in edgeList)
                    {
                        if (faceEdge.Curve?.NurbsCurveUV == nextCurveUV)
                        {
                            foundStart = true;
                            currentEdge = faceEdge;
                            break;
                        }
                        else if (faceEdge.Start.Point != null && faceEdge.End.Point != null)
                        {
                            if (faceEdge.Start.Point.DistanceToSquared(prevPoint) < Tolerance.Snap)
                            {
                                foundStart = true;
                                currentVertex = faceEdge.Start;
                                currentEdge = faceEdge;
                                otherEdge = currentVertex.Edges.FirstOrDefault(e => e != faceEdge && e.Faces.Contains(trimmedPatch.Face));

                                sortedEdgeCurveUVs = new List<Tuple<CurveUV, bool>>();
                                break;
                            }
                            else if (faceEdge.End.Point.DistanceToSquared(prevPoint) < Tolerance.Snap)
                            {
                                foundStart = true;
                                currentVertex = faceEdge.End;
                                currentEdge = faceEdge;
                                otherEdge = currentVertex.Edges.FirstOrDefault(e => e != faceEdge && e.Faces.Contains(trimmedPatch.Face));

                                sortedEdgeCurveUVs = new List<Tuple<CurveUV, bool>>();
                                break;
                            }
                        }
                    }
                }

                // The next curve runs forward when its first control point is nearer, or equally
                // near, the current far end. Its last control point then becomes the new far end.
                var nextUVPt0DistFromPrevUVPt = (prevUVPt - nextUVPt0).LengthSquared;
                var nextUVPtDistFromPrevUVPt = (prevUVPt - nextUVPt).LengthSquared;

                i++;
                if (foundStart)
                {
                    // endReached goes in as 'this is the last curve of the cycle' and comes back
                    // as 'this curve finished the current edge'.
                    var endReached = cycleIndex == boundaryCurveList.Count - 1;
                    if (IsCurveUVOnEdges(curveUV, forward, prevPoint, pt3D, ref currentVertex, ref currentEdge, ref otherEdge, edges, sortedEdgeCurveUVs != null, trimmedPatch, ref endReached))
                    {
                        if (sortedEdgeCurveUVs == null)
                        {
                            sortedEdgeCurveUVs = new List<Tuple<CurveUV, bool>>();
                        }
                        sortedEdgeCurveUVs.Add(new Tuple<CurveUV, bool>(curveUV, forward));
                        // A finished edge closes the group with currentEdge. The neighbouring edge
                        // at the reached vertex becomes current, and a new group opens only when
                        // such an edge exists.
                        if (endReached)
                        {
                            UVCurvesOnEdges.Add(new Tuple<List<Tuple<CurveUV, bool>>, Edge>(sortedEdgeCurveUVs, currentEdge));

                            // Look to map another two edges for compact boundary curve list (only 2 UVCurves, where one maps to a boundary)
                            if (otherEdge != null)
                            {
                                sortedEdgeCurveUVs = new List<Tuple<CurveUV, bool>>();
                            }
                            else
                            {
                                sortedEdgeCurveUVs = null;
                            }
                            currentEdge = otherEdge;
                            otherEdge = null;
                        }
                    }
                    else
                    {
                        // A curve off the edges is still kept, together with any curves already
                        // collected for the current edge, in a group with a null edge. The
                        // exception is a curve whose two ends coincide in 3D arriving with no open
                        // group in a boundary of two or more curves; it is left out. The edge
                        // state is reset in every case.
                        var other3DPt = new PointObject(pt3D);
                        if (boundaryCurveList.Count < 2 || sortedEdgeCurveUVs != null || other3DPt.DistanceToSquared(prevPoint) >= Tolerance.Snap)
                        {
                            if (sortedEdgeCurveUVs == null)
                            {
                                sortedEdgeCurveUVs = new List<Tuple<CurveUV, bool>>();
                            }
                            sortedEdgeCurveUVs.Add(new Tuple<CurveUV, bool>(curveUV, forward));
                            UVCurvesOnEdges.Add(new Tuple<List<Tuple<CurveUV, bool>>, Edge>(sortedEdgeCurveUVs, null));
                        }
                        sortedEdgeCurveUVs = null;
                        currentEdge = null;
                        otherEdge = null;
                    }
                    prevPoint = pt3D;
                    if (nextUVPt0DistFromPrevUVPt <= nextUVPtDistFromPrevUVPt)
                    {
                        pt3D = trimmedPatch.GetPoint3D(nextUVPt.X, nextUVPt.Y);
                        prevUVPt = nextUVPt;
                        forward = true;
                    }
                    else
                    {
                        pt3D = trimmedPatch.GetPoint3D(nextUVPt0.X, nextUVPt0.Y);
                        prevUVPt = nextUVPt0;
                        forward = false;
                    }
                    curveUV = nextCurveUV;
                    cycleIndex++;
                }
                else
                {
                    // Before a start is found the cursor advances the same way, but cycleIndex
                    // does not, so these curves are visited again in the full cycle.
                    prevPoint = pt3D;
                    if (nextUVPt0DistFromPrevUVPt <= nextUVPtDistFromPrevUVPt)
                    {
                        pt3D = trimmedPatch.GetPoint3D(nextUVPt.X, nextUVPt.Y);
                        prevUVPt = nextUVPt;
                        forward = true;
                    }
                    else
                    {
                        pt3D = trimmedPatch.GetPoint3D(nextUVPt0.X, nextUVPt0.Y);
                        prevUVPt = nextUVPt0;
                        forward = false;
                    }
                    // UV Curve with start point with min distance from current UV curve end point
                    curveUV = nextCurveUV;
                }
            }

            return UVCurvesOnEdges;
        }

        /// <summary>
        /// Decides whether a trim curve continues along the face edge chain and updates the walk
        /// state through its ref arguments. A curve that is an edge's own UV curve, or whose far
        /// end currPoint reaches a new vertex of the current or neighbouring edge, completes that
        /// edge. The completed edge is removed from edgesToCheck, and reachedEnd is set.
        /// </summary>
        private static bool IsCurveUVOnEdges(CurveUV trimCurve, bool forward, Point3D prevPoint, Point3D currPoint, ref Vertex currentVertex, ref Edge currentEdge, ref Edge otherEdge, List<Edge> edgesToCheck, bool foundStart, SurfacePatch trimmedPatch, ref bool reachedEnd)
        {
            // oldReachedEnd keeps the caller's 'last curve of the cycle' flag. reachedEnd is then
            // reused as an output.
            var oldReachedEnd = reachedEnd;
            reachedEnd = false;

            // With no open group, a curve that is itself the UV curve of a remaining edge matches
            // that whole edge. Otherwise the remaining edge with a vertex at prevPoint becomes
            // current, and the checks below run.
            if (!foundStart)
            {
                if (currentEdge?.Curve?.NurbsCurveUV == trimCurve)
                {
                    otherEdge = null;
                    reachedEnd = true;
                    edgesToCheck.Remove(currentEdge);
                    return true;
                }
                else
                {
                    var edgeLookUp = edgesToCheck.FirstOrDefault(e => e.Curve?.NurbsCurveUV == trimCurve);
                    if (edgeLookUp != null)
                    {
                        otherEdge = null;
                        reachedEnd = true;
                        edgesToCheck.Remove(edgeLookUp);
                        return true;
                    }
                    else
                    {
                        foreach (var edge in edgesToCheck)
                        {
                            if (edge.Start.Point != null && edge.End.Point != null)
                            {
                                if (edge.Start.Point.DistanceToSquared(prevPoint) < Tolerance.Snap)
                                {
                                    currentEdge = edge;
                                    currentVertex = edge.Start;
                                    otherEdge = currentVertex.Edges.FirstOrDefault(e => e != edge && e.Faces.Contains(trimmedPatch.Face));
                                    foundStart = true;
                                    break;
                                }
                                else if (edge.End.Point.DistanceToSquared(prevPoint) < Tolerance.Snap)
                                {
                                    currentEdge = edge;
                                    currentVertex = edge.End;
                                    otherEdge = currentVertex.Edges.FirstOrDefault(e => e != edge && e.Faces.Contains(trimmedPatch.Face));
                                    foundStart = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (foundStart)
            {
                // A curve completes the current edge when it is that edge's UV curve, or when
                // currPoint reaches the edge's vertex other than the one the walk came from. The
                // neighbouring face edge at the reached vertex becomes otherEdge.
                if (currentEdge != null)
                {
                    if (currentEdge.Curve?.NurbsCurveUV == trimCurve)
                    {
                        otherEdge = null;
                        reachedEnd = true;
                        edgesToCheck.Remove(currentEdge);
                        return true;
                    }
                    else if (currentEdge.Start != currentVertex && currentEdge.Start.Point.DistanceToSquared(currPoint) < Tolerance.Snap)
                    {
                        currentVertex = currentEdge.Start;
                        var checkEdge = currentEdge;
                        otherEdge = currentVertex.Edges.FirstOrDefault(e => e != checkEdge && e.Faces.Contains(trimmedPatch.Face));
                        reachedEnd = true;
                        edgesToCheck.Remove(currentEdge);

                        return true;
                    }
                    else if (currentEdge.End != currentVertex && currentEdge.End.Point.DistanceToSquared(currPoint) < Tolerance.Snap)
                    {
                        currentVertex = currentEdge.End;
                        var checkEdge = currentEdge;
                        otherEdge = currentVertex.Edges.FirstOrDefault(e => e != checkEdge && e.Faces.Contains(trimmedPatch.Face));
                        reachedEnd = true;
                        edgesToCheck.Remove(currentEdge);

                        return true;
                    }

                    // The same tests against otherEdge cover a curve that passes the vertex and
                    // finishes on the neighbouring edge. That edge then becomes current.
                    if (otherEdge != null)
                    {
                        if (otherEdge.Curve?.NurbsCurveUV == trimCurve)
                        {
                            currentEdge = otherEdge;
                            otherEdge = null;
                            reachedEnd = true;
                            edgesToCheck.Remove(currentEdge);
                            return true;
                        }
                        else if (otherEdge.Start != currentVertex && otherEdge.Start.Point.DistanceToSquared(currPoint) < Tolerance.Snap)
                        {
                            currentVertex = otherEdge.Start;
                            currentEdge = otherEdge;
                            var checkEdge = currentEdge;
                            otherEdge = currentVertex.Edges.FirstOrDefault(e => e != checkEdge && e.Faces.Contains(trimmedPatch.Face));
                            reachedEnd = true;
                            edgesToCheck.Remove(currentEdge);
                            return true;
                        }
                        else if (otherEdge.End != currentVertex && otherEdge.End.Point.DistanceToSquared(currPoint) < Tolerance.Snap)
                        {
                            currentVertex = otherEdge.End;
                            currentEdge = otherEdge;
                            var checkEdge = currentEdge;
                            otherEdge = currentVertex.Edges.FirstOrDefault(e => e != checkEdge && e.Faces.Contains(trimmedPatch.Face));
                            reachedEnd = true;
                            edgesToCheck.Remove(currentEdge);
                            return true;
                        }

                        // A curve ending at a vertex of any other remaining edge has left the
                        // current edge chain and is reported as not on edges.
                        foreach (var edge in edgesToCheck)
                        {
                            if (edge == currentEdge || edge == otherEdge) { continue; }

                            if (edge.Start.Point != null && edge.End.Point != null)
                            {
                                if (edge.Start != currentVertex && edge.Start.Point.DistanceToSquared(currPoint) < Tolerance.Snap)
                                {
                                    reachedEnd = false;
                                    return false;
                                }
                                else if (edge.End != currentVertex && edge.End.Point.DistanceToSquared(currPoint) < Tolerance.Snap)
                                {
                                    reachedEnd = false;
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            // A curve ending partway along the current edge counts as on it, except the last curve
            // of the cycle, which must finish an edge to count.
            reachedEnd = false;
            if (oldReachedEnd)
            {
                return false; // Trim not guaranteed to the there so stop projection
            }

            return true;
        }

        /// <summary>
        /// Picks a sampling step for one trim curve from the face edge it belongs to: the edge
        /// whose UV curve it is, or else one whose end vertices match the curve's end points in 3D,
        /// in either order. A matched edge with more than two curve points divides the curve's
        /// control-polygon length by the edge's suggested mesh point count; other matches divide by
        /// 2. With no match the divisor is the curve's control-point count, so length 1.2 with 4
        /// points gives 0.3. The incoming value is always overwritten.
        /// </summary>
        private static void AdjustMaxLength(ref double maxLength, CurveUV trimCurve, SurfacePatch trimmedPatch, int criticalControlPointsLimit)
        {
            var edge = trimmedPatch.Face.Edges.FirstOrDefault(e => e.Curve?.NurbsCurveUV == trimCurve);
            if (edge != null)
            {
                if (edge.Curve.CurvePoints.Count > 2)
                {
                    maxLength = trimCurve.GetControlPolygonLength() / edge.GetSuggestedNumberOfMeshPoints();
                }
                else
                {
                    maxLength = trimCurve.GetControlPolygonLength() / 2;
                }
            }
            else
            {
                var startPtOfTrimCurve = trimmedPatch.GetPoint3D(trimCurve.CtrlPts[0].X, trimCurve.CtrlPts[0].Y);
                var endPtOfTrimCurve = trimmedPatch.GetPoint3D(trimCurve.CtrlPts.Last().X, trimCurve.CtrlPts.Last().Y);
                foreach (var faceEdge in trimmedPatch.Face.Edges)
                {
                    if (faceEdge.Start.Point != null && faceEdge.End.Point != null)
                    {
                        if ((faceEdge.Start.Point.DistanceToSquared(startPtOfTrimCurve) < Tolerance.Snap &&
                            faceEdge.End.Point.DistanceToSquared(endPtOfTrimCurve) < Tolerance.Snap) ||
                            (faceEdge.End.Point.DistanceToSquared(startPtOfTrimCurve) < Tolerance.Snap &&
                            faceEdge.Start.Point.DistanceToSquared(endPtOfTrimCurve) < Tolerance.Snap))
                        {
                            if (faceEdge.Curve.CurvePoints.Count > 2)
                            {
                                maxLength = trimCurve.GetControlPolygonLength() / faceEdge.GetSuggestedNumberOfMeshPoints();
                            }
                            else
                            {
                                maxLength = trimCurve.GetControlPolygonLength() / 2;
                            }
                            return;
                        }
                    }
                }
                
                maxLength = trimCurve.GetControlPolygonLength() / trimCurve.CtrlPts.Count;
            }
        }

        /// <summary>
        /// Sorts a bunch of trim curves starting with the ID starting with probable lowest ID in sorted manner.
        /// upport currently has the direction sorting tricks(forward/backward)
        /// based on distance between start or end points of the trim curves.
        /// </summary>
        /// <param name="trimmedPatch">The Trimmed Face/Patch.</param>
        /// <param name="unsortedCurves">The unsorted <see cref="CurveUV"/>s being worked on.</param>
        /// <returns> The sorted <see cref="List{CurveUV}"/>.</returns>
        private static List<CurveUV> SortCurves(SurfaceTrimmedPatch trimmedPatch, IEnumerable<CurveUV> unsortedCurves)
        {
            // Greedy chaining: starts from the first curve and repeatedly appends the remaining
            // curve whose nearest end-point pair is closest to the last one appended. Only
            // distance decides; each curve's direction is chosen later by the ordering methods.
            var curves = unsortedCurves.ToList();
            if (curves.Count < 2)
            {
                return curves;
            }

            var nCurves = curves.Count;
            // default to first curve orientation
            var sortedCurves = new List<CurveUV> { curves[0] };
            curves.RemoveAt(0);

            while (sortedCurves.Count < nCurves)
            {
                var prevCurve = sortedCurves.Last();
                var nextCurve =
                curves.GetObjectWithMinValue(c => ShortestDistanceBetweenCurveEndPoints(trimmedPatch, prevCurve, c),
                                             out var distance);

                // GetObjectWithMinValue also reports the minimum distance. When it gives no curve
                // and that distance is above the UV snap, the chain is reported broken with an
                // exception.
                if (nextCurve != null)
                {
                    sortedCurves.Add(nextCurve);
                    curves.Remove(nextCurve);
                }
                else if (distance > SNAP_UV_SQUARED)
                {
                    throw new Exception("Trim curves are not in sequence");
                }
            }

            return sortedCurves;
        }

        /// <summary>
        /// Tries to shortest distance between end points of two 2D UV Curves, based on their CtrlPts. If the distance presents values near zero, it means the two sequential curves are in the right order.
        /// Wraps ShortestDistanceBetweenCurveEndPointsUV and ShortestDistanceBetweenCurveEndPointsUV based on whether the nurbs is degenerated or not.
        /// </summary>
        /// <param name="trimmedPatch">The Patch.</param>
        /// <param name="curve1">First Curve.</param>
        /// <param name="curve2">Second Curve.</param>
        /// <returns><see cref="double"/> representing the Minimum distance between end points of two curves.</returns>
        private static double ShortestDistanceBetweenCurveEndPoints(SurfaceTrimmedPatch trimmedPatch, CurveUV curve1, CurveUV curve2)
        {
            // Returns the squared distance. On a degenerated surface the end points are compared
            // in 3D, otherwise their UV control points are compared directly.
            double dist;
            if (trimmedPatch.NurbsSurface.IsDegenerated)
            {
                dist = ShortestDistanceBetweenCurveEndPointsDegenerated(trimmedPatch, curve1, curve2);
            }
            else
            {
                dist = ShortestDistanceBetweenCurveEndPointsUV(curve1, curve2);
            }

            return dist;
        }

        /// <summary>
        /// Evaluates all four end points on the surface and returns the smallest squared distance
        /// of the four end-to-end pairings. Adjacency is thus judged by position on the surface,
        /// not by parameter values.
        /// </summary>
        private static double ShortestDistanceBetweenCurveEndPointsDegenerated(SurfaceTrimmedPatch trimmedPatch, CurveUV curve1, CurveUV curve2)
        {
            var start1UV = curve1.CtrlPts[0];
            var start1 = trimmedPatch.GetPoint3D(start1UV.X, start1UV.Y);
            var end1UV = curve1.CtrlPts.Last();
            var end1 = trimmedPatch.GetPoint3D(end1UV.X, end1UV.Y);
            var start2UV = curve2.CtrlPts[0];
            var start2 = trimmedPatch.GetPoint3D(start2UV.X, start2UV.Y);
            var end2UV = curve2.CtrlPts.Last();
            var end2 = trimmedPatch.GetPoint3D(end2UV.X, end2UV.Y);

            var dist1 = (end1 - start2).LengthSquared;
            var dist2 = (end1 - end2).LengthSquared;
            var mind = Math.Min(dist1, dist2);
            var dist3 = (start1 - start2).LengthSquared;
            mind = Math.Min(mind, dist3);
            var dist4 = (start1 - end2).LengthSquared;
            mind = Math.Min(mind, dist4);
            return mind;
        }

        /// <summary>
        /// Same four pairings on the UV control points. Example: end1 (1, 0) and start2 (1, 0.001)
        /// give 1e-6.
        /// </summary>
        private static double ShortestDistanceBetweenCurveEndPointsUV(CurveUV curve1, CurveUV curve2)
        {
            var start1 = curve1.CtrlPts[0];
            var end1 = curve1.CtrlPts.Last();
            var start2 = curve2.CtrlPts[0];
            var end2 = curve2.CtrlPts.Last();

            var dist1 = (end1 - start2).LengthSquared;
            var dist2 = (end1 - end2).LengthSquared;
            var mind = Math.Min(dist1, dist2);
            var dist3 = (start1 - start2).LengthSquared;
            mind = Math.Min(mind, dist3);
            var dist4 = (start1 - end2).LengthSquared;
            mind = Math.Min(mind, dist4);
            return mind;
        }

        /// <summary>
        /// Removes a duplicate point of a pointlist if the start and end points are really close, according to a given tolerance.
        /// </summary>
        /// <param name="trimCurvePoints">List of Points representing TrimCurves.</param>
        /// <param name="tolerance">Tolerance between points to decide on whether end point should be replaced or added. default = 1e-8.</param>
        private static void RemoveDuplicateEndPoints(List<Point3DS> trimCurvePoints, double tolerance = 1e-8)
        {
            // The loop is stored open: if the last point repeats the first within the squared
            // tolerance, the first one is removed and the forced curve end at the back remains.
            // Example: first (0, 0), last (0, 0.00005): the squared distance 2.5e-9 is below 1e-8,
            // so the first point is dropped.
            if (trimCurvePoints.Count <= 1)
            {
                return;
            }

            var distBetwNewPointAndLastPoint = (trimCurvePoints.Last() - trimCurvePoints.First()).LengthSquared;// 2D UV points without numbers after decimal in Nurbs format
            if (distBetwNewPointAndLastPoint < tolerance)
            {
                trimCurvePoints.RemoveAt(0);
            }
        }

        /// <summary>
        /// Checks if Boundary Curves of the Patch are along the surface edges.
        /// </summary>
        /// <param name="boundaryCurves">Boundary Curves Collection.</param>
        /// <param name="minU"> MinU of Patch.</param>
        /// <param name="maxU"> MaxU of Patch.</param>
        /// <param name="minV"> MinV of Patch.</param>
        /// <param name="maxV"> MaxV of Patch.</param>
        public static bool IsBoundaryAlongSurfaceEdges(IEnumerable<CurveUV> boundaryCurves, double minU, double maxU, double minV, double maxV)
        {
            // An empty boundary counts as lying along the edges, which sends such patches to the
            // untrimmed path.
            var curves = boundaryCurves.ToList();
            int nCurves = curves.Count;
            if (nCurves == 0)
            {
                return true;
            }

            var firstCurve = curves.ElementAt(0);
            // Only straight curves qualify, meaning degree 1 with control points present and at
            // most two of them. Any other curve fails at once.
            if (firstCurve.Degree > 1)
            {
                return false;
            }

            if (firstCurve.CtrlPts == null)
            {
                return false;
            }

            if (firstCurve.CtrlPts.Count > 2)
            {
                return false;
            }

            var startUV0 = firstCurve.CtrlPts[0];

            // Runs nCurves times and wraps to the first curve at i == nCurves, so the joint from
            // the last curve back to the first is checked too. At each joint, the current end and
            // the next start must both lie on some side of the parameter rectangle within Snap1D,
            // and must coincide after rounding to 3 decimals.
            for (var i = 1; i <= nCurves; i++)
            {
                var othCurve = i < nCurves ? curves.ElementAt(i) : curves.ElementAt(0);

                if (othCurve.Degree > 1)
                {
                    return false;
                }

                if (othCurve.CtrlPts == null)
                {
                    return false;
                }

                if (othCurve.CtrlPts.Count > 2)
                {
                    return false;
                }

                var endUV0 = firstCurve.CtrlPts[firstCurve.CtrlPts.Count - 1];
                if (Math.Abs(endUV0.X - minU) > Tolerance.Snap1D && Math.Abs(endUV0.X - maxU) > Tolerance.Snap1D &&
                    Math.Abs(endUV0.Y - minV) > Tolerance.Snap1D && Math.Abs(endUV0.Y - maxV) > Tolerance.Snap1D)
                {
                    return false;
                }

                var startUV = othCurve.CtrlPts[0];

                if (Math.Abs(startUV.X - minU) > Tolerance.Snap1D && Math.Abs(startUV.X - maxU) > Tolerance.Snap1D &&
                    Math.Abs(startUV.Y - minV) > Tolerance.Snap1D && Math.Abs(startUV.Y - maxV) > Tolerance.Snap1D)
                {
                    return false;
                }

                // Example: 0.49996 and 0.5001 both round to 0.5, so the joint passes.
                if (Math.Abs(Math.Round(endUV0.X,3) - Math.Round(startUV.X,3)) > Tolerance.Default)
                {
                    return false;
                }

                if (Math.Abs(Math.Round(endUV0.Y, 3) - Math.Round(startUV.Y, 3)) > Tolerance.Default)
                {
                    return false;
                }

                if (Math.Abs(Math.Round(endUV0.Z, 3) - Math.Round(startUV.Z, 3)) > Tolerance.Default)
                {
                    return false;
                }

                // A curve whose start lies on neither U side must keep V unchanged up to the next
                // start, and one on neither V side must keep U unchanged, so no curve runs
                // diagonally. Example: on [0,1]x[0,1], a curve from (0.5, 0) to (1, 0) passes
                // because its V stays 0.
                if (Math.Abs(startUV0.X - minU) > Tolerance.Snap1D && Math.Abs(startUV0.X - maxU) > Tolerance.Snap1D && Math.Abs(Math.Round(startUV0.Y,3) - Math.Round(startUV.Y,3)) > Tolerance.Default)
                {
                    return false;
                }

                if (Math.Abs(startUV0.Y - minV) > Tolerance.Snap1D && Math.Abs(startUV0.Y - maxV) > Tolerance.Snap1D && Math.Abs(Math.Round(startUV0.X,3) - Math.Round(startUV.X,3)) > Tolerance.Default)
                {
                    return false;
                }

                firstCurve = othCurve;
                startUV0 = startUV;
            }

            return true;
        }

        /// <summary>
        /// Reduces number of points of a pointlist based on angle and distance tolerances.
        /// </summary>
        /// <param name="points">List of 3D points.</param>
        /// <param name="distTolerance">Distance Tolerance often denoting the max distance between points. Will be ignored if current angle is greater than given tolerance.</param>
        /// <param name="angleTolerance">Angle Tolerance.</param>
        /// <returns>List of points with reduced number compared to input list.</returns>
        private static List<Point3D> ReduceNumberOfPoints(List<Point3D> points, double distTolerance, double angleTolerance)
        {
            // Fewer than three points give an empty list, not a copy of the input.
            var newPoints = new List<Point3D>();
            if (points.Count < 3)
            {
                return newPoints;
            }
            var p0 = points[0];
            newPoints.Add(p0);
            var p1 = points[1];
            // While the span p0 to p1 has a squared length below distTolerance, p1 is kept only
            // when the next direction turns by more than angleTolerance. A longer span keeps p1
            // unconditionally. After a keep the window moves on; otherwise p0 and p1 stay, and
            // later points are compared against the same span.
            for (var i = 2; i < points.Count; i++)
            {
                var p2 = points[i];
                var v1 = p1 - p0;
                if (v1.LengthSquared < distTolerance)
                {
                    var v2 = p2 - p1;
                    if (Vector3D.AngleBetween(v1, v2) > angleTolerance)
                    {
                        newPoints.Add(p1);
                        p0 = p1;
                        p1 = p2;
                    }
                }
                else
                {
                    newPoints.Add(p1);
                    p0 = p1;
                    p1 = p2;
                }
            }
            // The last input point is appended when its squared distance from the last kept point
            // exceeds Tolerance.Intersect, so the outline still ends at its final point.
            var pn = points[points.Count - 1];
            var v = pn - p0;
            if (v.LengthSquared > Tolerance.Intersect)
            {
                newPoints.Add(pn);
            }

            return newPoints;
        }
    }
}
