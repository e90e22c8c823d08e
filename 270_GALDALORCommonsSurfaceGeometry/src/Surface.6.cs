/*
 * Intersects the surface's faces with a plane, a curve or a line segment, returning either
 * per-face intersection entries or hit points. Each per-face step runs inside Parallel.For and
 * writes only to its own slot of a list sized beforehand, one slot per face. The slots are merged
 * in order once the loop ends. Faces with a plane are intersected against that plane. Faces
 * without one fall back to a NURBS line intersection when they are trimmed patches and the query
 * is a straight line. IntersectPlane runs two passes that share one edge intersection info object,
 * and the first pass must finish before the second starts.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Surface : ISurface
    {
        /// <summary>
        /// Gathers the intersection entries of every face against the plane. onEdgeAllFaces stays
        /// true unless some collected entry has a face but no edges on the intersection, so it is
        /// also true when nothing is hit. hasPartiallyInPlaneEdges becomes true only when some edge
        /// lies partly in the plane. Throws GeometryException if any face throws during either
        /// parallel pass.
        /// </summary>
        internal ListFaceIntersectEntry IntersectPlane(Curve scurve, PlaneObject planeObj, SurfaceIntersectionOptions options, 
            out bool onEdgeAllFaces, out bool hasPartiallyInPlaneEdges)
        {
            var curveWithFaces = new ListFaceIntersectEntry(scurve);
            onEdgeAllFaces = true;
            hasPartiallyInPlaneEdges = false;

            // A new list, so appending the loose-edge wrappers below leaves Faces itself
            // unchanged.
            var allFaces = Faces.ToList();

            if (options == null)
            {
                options = new SurfaceIntersectionOptions();
            }

            if (options.IntersectLooseEdges)
            {
                // An edge with no faces is wrapped in a temporary Face holding only that edge, so
                // it goes through the same per-face intersection as real faces.
                var looseEdges = Edges.Where(e => e.NumberOfFaces == 0);
                allFaces.AddRange(looseEdges.Select(e => new Face() { Edges = { e } }));
            }
            
            // Only the edge helper uses this boundary-less plane; the face calls below still
            // receive the original planeObj.
            var planeObjSurface = new PlaneObject(planeObj);
            // Setting the boundary curve to null because the surface might
            // have a smaller area than the surface that was used to generate the plane
            // while the boundary planes are not relevant anyway
            planeObjSurface.BoundaryCurve = null;

            // The edge set is built from all faces, the loose-edge wrappers added above included.
            // The HashSet keeps an edge shared by two faces from being intersected twice.
            var edgeIntersecGeometryHelper = new EdgeIntersectionHelper(new HashSet<Edge>(
                allFaces.SelectMany(f => f.Edges)),
                planeObjSurface, false, true, true);
            // This info object is read by both parallel passes to decide which faces to process,
            // and the first pass updates it.
            var edgeIntersectionInfo = edgeIntersecGeometryHelper.IntersectEdgesWithPlane();

            if (edgeIntersectionInfo.HasPartiallyInPlaneEdges())
            {
                hasPartiallyInPlaneEdges = true;
                // One dictionary per face, index-aligned with allFaces; a face that is skipped
                // keeps its empty dictionary.
                var partiallyEqualIntersectionsGrossList = allFaces.Select(f => new Dictionary<Edge, List<Point3D>>()).ToList();
                var fatalPartEqualError = false;
                // Exceptions are caught inside the loop, so a failure only sets the flag and calls
                // state.Stop, which keeps new iterations from starting; the throw happens after
                // the loop.
                Parallel.For(0, allFaces.Count, new SurfaceGeometryParallelOptions(), (i, state) =>
                {
                    try
                    {
                        var face = allFaces[i];
                        if (!edgeIntersectionInfo.ShouldFaceBeEvaluatedForPartiallyEqualEdges(face))
                            return;

                        partiallyEqualIntersectionsGrossList[i] = face.EvaluateBeforeIntersectPlane(options.ComputeSurfaceNormals,
                                options.NumberOfInternalFacePoints, planeObj, false,
                                options.ReturnExistingCurvesIfPossible, edgeIntersectionInfo);
                    }
                    catch (Exception e)
                    {
                        fatalPartEqualError = true;
                        LogService.Error(e, false, true);
                        state.Stop();
                    }                    
                });
                if (fatalPartEqualError)
                {
                    throw new GeometryException(
                        GeometryError.CreateError("Error when intersecting surface", "Exception in Surface.IntersectPlane", DisplayName));
                }
                // Must run before the second pass, because ShouldFaceBeIntersected and
                // face.IntersectPlane both read edgeIntersectionInfo.
                edgeIntersecGeometryHelper.UpdateIntersectionInfoWithPartiallyEqualInfo(edgeIntersectionInfo, partiallyEqualIntersectionsGrossList);
            }

            var intersectionsGrossList = new List<List<FaceIntersectEntry>>();
            // Pre-sized so that iteration i can append to intersectionsGrossList[i] without any
            // other thread touching that list.
            intersectionsGrossList.AddRange(allFaces.Select(face => new List<FaceIntersectEntry>()));

            var fatalGeomError = false;
            Parallel.For(0, allFaces.Count, new SurfaceGeometryParallelOptions(), (i, state) =>
            {
                try
                {
                    var face = allFaces[i];

                    if (!edgeIntersectionInfo.ShouldFaceBeIntersected(face))
                        return;

                    intersectionsGrossList[i].AddRange(face.IntersectPlane(options.ComputeSurfaceNormals, 
                        options.NumberOfInternalFacePoints, planeObj, false,
                        options.ReturnExistingCurvesIfPossible, edgeIntersectionInfo));
                }
                catch (Exception e)
                {
                    fatalGeomError = true;
                    LogService.Error(e, false, true);
                    state.Stop();
                }
            });
            if (fatalGeomError)
            {
                throw new GeometryException(
                    GeometryError.CreateError("Error when intersecting surface", "Exception in Surface.IntersectPlane", DisplayName));
            }

            // The merge follows face order. Entries with a null Face are dropped and do not count
            // against onEdgeAllFaces.
            foreach (var entry in intersectionsGrossList.SelectMany(entryList => entryList))
            {
                if (entry.Face != null)
                {
                    curveWithFaces.Add(entry);
                    if (entry.EdgesOnIntersection == null || entry.EdgesOnIntersection.Count == 0)
                        onEdgeAllFaces = false;
                }
            }
            return curveWithFaces;
        }

        /// <summary>
        /// Returns the points where the curve crosses the faces' planes, or trimmed patches if the
        /// curve is straight. Returns an empty list for no faces, a null or invalid curve, or
        /// bounding boxes more than 1 apart.
        /// </summary>
        public List<Point3D> IntersectCurve(Curve curve, 
            bool checkEndPointsExplicitly = false, double? toleranceSurfaceBoundaryOverride = null)
        {
            if (Faces.Count <= 0) return new List<Point3D>();
            if (curve == null) return new List<Point3D>();
            if (!curve.IsValid()) return new List<Point3D>();
            if (!BoundingBox.IsOverlappingOrTouching(curve.BoundingBox, 1d)) return new List<Point3D>();

            // Slot i is treated as the plane of Faces[i]; a null slot means the face has no plane
            // and may take the NURBS fallback.
            var intersectionPlanesOnThis = CreateIntersectionPlanesFromFaces(curve.BoundingBox);
            var faceIntersections = intersectionPlanesOnThis.Select(f => new List<Point3D>()).ToList();

            var result = new List<Point3D>();
            // A straight curve is handled as the segment from its first to its last curve point;
            // with no curve points both ends stay as default Point3D values.
            var straightCurve = curve.IsStraight(true);
            Point3D lineStart = new Point3D(), lineEnd = new Point3D();
            if (straightCurve && curve.CurvePoints.Count > 0)
            {
                lineStart = curve.CurvePoints.First().Point3D;
                lineEnd = curve.CurvePoints.Last().Point3D;
            }
            // The override is used for both the NURBS line test and curve.Intersect; without it,
            // Tolerance.Snap is used for the line test.
            var lineTolerance = toleranceSurfaceBoundaryOverride ?? Tolerance.Snap;
            Parallel.For(0, intersectionPlanesOnThis.Length, new SurfaceGeometryParallelOptions(), i =>
            {
                var planeObj = intersectionPlanesOnThis[i];
                if (planeObj == null)
                {
                    // The NURBS fallback is only tried for a straight curve over a trimmed patch
                    // whose bounding box touches the curve's bounding box within Tolerance.Snap.
                    if (straightCurve && Faces[i].Geometry is SurfaceTrimmedPatch && curve.BoundingBox.IsOverlappingOrTouching(Faces[i].BoundingBox, Tolerance.Snap))
                    {
                        var intersections = Faces[i].IntersectLineWithNurbs(lineStart, lineEnd, lineTolerance);
                        if (intersections.Count > 0)
                        {
                            faceIntersections[i].AddRange(intersections);
                            return;
                        }
                    }
                    return;
                }
                if (curve.IsInPlane(planeObj)) return; //Should not be included in the surface

                var allIntersections = curve.Intersect(planeObj, checkEndPointsExplicitly, toleranceSurfaceBoundaryOverride); 
                faceIntersections[i].AddRange(allIntersections.Select(cp => cp.Point3D));

            });

            // Points found by several faces, such as on a shared edge, are merged here;
            // AddIfValueNotExisting skips a point that is already present.
            foreach (var point3D in faceIntersections.SelectMany(fi => fi))
            {
                result.AddIfValueNotExisting(point3D);
            }
            return result;
        }

        /// <summary>
        /// Same flow as the overload above, but the curve is intersected only within the given
        /// segment range and parameter bounds. This yields at most one point per plane, and the
        /// NURBS fallback always uses Tolerance.Snap.
        /// </summary>
        public List<Point3D> IntersectCurve(Curve curve, int iSegStart, int iSegEnd, double tStart, double tEnd)
        {
            if (Faces.Count <= 0) return new List<Point3D>();
            if (curve == null) return new List<Point3D>();
            if (!curve.IsValid()) return new List<Point3D>();
            if (!BoundingBox.IsOverlappingOrTouching(curve.BoundingBox, 1d)) return new List<Point3D>();
            var intersectionPlanesOnThis = CreateIntersectionPlanesFromFaces(curve.BoundingBox);
            var faceIntersections = intersectionPlanesOnThis.Select(f => new List<Point3D>()).ToList();

            var result = new List<Point3D>();
            var straightCurve = curve.IsStraight(true);
            Point3D lineStart = new Point3D(), lineEnd = new Point3D();
            if (straightCurve && curve.CurvePoints.Count > 0)
            {
                lineStart = curve.CurvePoints.First().Point3D;
                lineEnd = curve.CurvePoints.Last().Point3D;
            }
            Parallel.For(0, intersectionPlanesOnThis.Length, new SurfaceGeometryParallelOptions(), i =>
            {
                var planeObj = intersectionPlanesOnThis[i];
                if (planeObj == null)
                {
                    if (straightCurve && Faces[i].Geometry is SurfaceTrimmedPatch && curve.BoundingBox.IsOverlappingOrTouching(Faces[i].BoundingBox, Tolerance.Snap))
                    {
                        var intersections = Faces[i].IntersectLineWithNurbs(lineStart, lineEnd, Tolerance.Snap);
                        if (intersections.Count > 0)
                        {
                            faceIntersections[i].AddRange(intersections);
                            return;
                        }
                    }
                    return;
                }
                if (curve.IsInPlane(planeObj)) return; //Should not be included in the surface

                // A null result means the restricted part of the curve does not cross this plane.
                var foundIntersection = curve.Intersect(planeObj, iSegStart, iSegEnd, tStart, tEnd);

                if (foundIntersection != null)
                {
                    faceIntersections[i].Add(foundIntersection.Point3D);
                }


            });

            foreach (var point3D in faceIntersections.SelectMany(fi => fi))
            {
                result.AddIfValueNotExisting(point3D);
            }
            return result;
        }

        /// <summary>
        /// Intersects the segment with each face. Faces that have a plane are handled first and
        /// faces with a null plane second, so planar hits precede NURBS hits in the result, each
        /// paired with its face.
        /// </summary>
        public List<Tuple<Point3D, Face>> IntersectWithLine(Point3D lineStart, Point3D lineEnd, Dictionary<Face, PlaneObject> facesWithPlanes)
        {
            var lineBoundingBox = new BoundingBox(new List<Point3D>()
            {
                lineStart, lineEnd
            });
            var faceIntersections = new List<Tuple<List<Point3D>, Face, PlaneObject>>();
            var result = new List<Tuple<Point3D, Face>>();

            foreach (var keyValuePair in facesWithPlanes)
            {
                if (keyValuePair.Value != null)
                {
                    faceIntersections.Add(new Tuple<List<Point3D>, Face, PlaneObject>(new List<Point3D>(),
                        keyValuePair.Key, keyValuePair.Value));
                }
            }

            Parallel.For(0, faceIntersections.Count, new SurfaceGeometryParallelOptions(), i =>
            {
                var planeObj = faceIntersections[i].Item3;

                // The in-plane hit must lie within the plane's boundary at Tolerance.Snap / 10,
                // which is tighter than the Snap tolerance used for the boundary-curve check
                // below.
                if (PlaneIntersectHelper.IntersectLineSegmentPlane(lineStart, lineEnd, planeObj.GetPlane(), out var point, out _) 
                    && planeObj.IsPointWithinBoundary(point, Tolerance.Snap / 10))
                {
                    // A hit within Tolerance.Snap of the boundary curve is replaced by the curve
                    // point at the found parameter, so it lies exactly on the boundary.
                    if (planeObj.BoundaryCurve != null && planeObj.BoundaryCurve.ICurvePointOnCurve(new CurvePoint(point), out var t, out _, out var iSeg, Tolerance.Snap))
                    {
                        var pointOn = planeObj.BoundaryCurve.GetPointAtT(iSeg, iSeg, t, t, t);
                        // The whole tuple in slot i is replaced; each iteration writes only its
                        // own slot.
                        faceIntersections[i] = new Tuple<List<Point3D>, Face, PlaneObject>(new List<Point3D>()
                        {
                            pointOn
                        }, faceIntersections[i].Item2, planeObj);
                    }
                    else
                    {
                        faceIntersections[i] = new Tuple<List<Point3D>, Face, PlaneObject>(new List<Point3D>()
                        {
                            point
                        }, faceIntersections[i].Item2, planeObj);
                    }
                }
            });

            // Faces whose plane was missed still hold an empty list and add nothing.
            result.AddRange(faceIntersections.Where(fi => fi.Item1.Count > 0).SelectMany(fi => fi.Item1.Select(point => new Tuple<Point3D, Face>(point, fi.Item2))));

            // The list is rebuilt to hold only the faces without a plane, for the NURBS pass.
            faceIntersections = new List<Tuple<List<Point3D>, Face, PlaneObject>>();

            foreach (var keyValuePair in facesWithPlanes)
            {
                if (keyValuePair.Value == null)
                {
                    faceIntersections.Add(new Tuple<List<Point3D>, Face, PlaneObject>(new List<Point3D>(),
                        keyValuePair.Key, null));
                }
            }
            Parallel.For(0, faceIntersections.Count, new SurfaceGeometryParallelOptions(), i =>
            {
                // A face that is not a trimmed patch, or whose box does not touch the segment's
                // box within Tolerance.Snap, keeps an empty list.
                if (faceIntersections[i].Item2.Geometry is SurfaceTrimmedPatch && lineBoundingBox.IsOverlappingOrTouching(faceIntersections[i].Item2.BoundingBox, Tolerance.Snap))
                {
                    var intersections = faceIntersections[i].Item2.IntersectLineWithNurbs(lineStart, lineEnd, Tolerance.Snap);
                    if (intersections.Count > 0)
                    {
                        faceIntersections[i] = new Tuple<List<Point3D>, Face, PlaneObject>(intersections, faceIntersections[i].Item2, null);
                    }
                }
            });

            result.AddRange(faceIntersections.Where(fi => fi.Item1.Count > 0).SelectMany(fi => fi.Item1.Select(point => new Tuple<Point3D, Face>(point, fi.Item2))));


            return result;
        }

        /// <summary>
        /// Convenience overload that discards the out value of the fuller overload.
        /// </summary>
        public bool IsPointWithinCurveLoop(Point3D point, List<Curve> boundaryLoop, bool acceptPointOnBoundaryLoop = false, PointObject onBoundaryEndPoint = null)
        {
            return IsPointWithinCurveLoop(point, boundaryLoop, acceptPointOnBoundaryLoop, out _, onBoundaryEndPoint);
        }
    }
}
