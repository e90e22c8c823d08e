/*
 * Cuts the surface with planes through a given point to find an open intersection curve that
 * passes through or near it, and gives faces consistent outside normals. Candidate planes come
 * from the two GetPlanesForCurveThroughPoint overloads, and GetIntersectionCurvesThroughPoint
 * turns each plane into curves through IntersectPlane. The two curve pickers then rank the open
 * curves by squared distance to the point, and the inside-check picker first joins a plane's
 * pieces with GetOneCurveFromCurveList. Orientation runs through SetLocalOutsideVectors: it either
 * copies the global Outside to every face, or walks neighbouring faces across shared edges and
 * then flips them all if a 2D or 3D test disagrees with Outside. Orientation problems are logged
 * and added to ErrorInfoList; no exception is thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Model;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Surface : ISurface
    {
        /// <summary>
        /// Returns 8 to 11 planes through the point: up to three axis planes (X = point.X, Y =
        /// point.Y, Z = point.Z), then eight fixed tilted three-point planes. An axis plane is
        /// dropped when any face is almost flat at that coordinate, when it matches the boundary
        /// loop's own plane, or when any loop segment lies in it. Cutting along a plane that a face
        /// or boundary piece lies in would overlap that geometry instead of crossing it.
        /// </summary>
        private List<PlaneObject> GetPlanesForCurveThroughPoint(Point3D point, List<Curve> boundaryLoop)
        {
            List<PlaneObject> result = new List<PlaneObject>();
            // GetPlane may give null, for example for a loop that is not planar; the null checks
            // below then keep the axis plane.
            PlaneObject boundaryLoopPlane = boundaryLoop.GetPlane();
            PlaneObject xPlane = new PlaneObject(EnumIntersectPlane.X, point.X);
            PlaneObject yPlane = new PlaneObject(EnumIntersectPlane.Y, point.Y);
            PlaneObject zPlane = new PlaneObject(EnumIntersectPlane.Z, point.Z);
            bool includeXPlane =
                !Faces.Exists(f => f.IsAlmostFlatOnX(point.X))
                && (boundaryLoopPlane == null || !boundaryLoopPlane.IsSamePlaneAs(xPlane));

            bool includeYPlane =
                !Faces.Exists(f => f.IsAlmostFlatOnY(point.Y))
                && (boundaryLoopPlane == null || !boundaryLoopPlane.IsSamePlaneAs(yPlane));

            bool includeZPlane =
                !Faces.Exists(f => f.IsAlmostFlatOnZ(point.Z))
                && (boundaryLoopPlane == null || !boundaryLoopPlane.IsSamePlaneAs(zPlane));

            // IsInPlane can report up to two planes that hold a segment, so each plane is tested
            // against all three axis planes. When all three flags are already false, the &&
            // short-circuits and IsInPlane is no longer called.
            foreach (var segment in boundaryLoop.SelectMany(c => c.Segments))
            {
                if ((includeXPlane || includeYPlane || includeZPlane) && segment.IsInPlane(out var plane1, out var plane2))
                {
                    if (includeXPlane && plane1 != null && plane1.IsSamePlaneAs(xPlane))
                    {
                        includeXPlane = false;
                    }

                    if (includeXPlane && plane2 != null && plane2.IsSamePlaneAs(xPlane))
                    {
                        includeXPlane = false;
                    }

                    if (includeYPlane && plane1 != null && plane1.IsSamePlaneAs(yPlane))
                    {
                        includeYPlane = false;
                    }

                    if (includeYPlane && plane2 != null && plane2.IsSamePlaneAs(yPlane))
                    {
                        includeYPlane = false;
                    }

                    if (includeZPlane && plane1 != null && plane1.IsSamePlaneAs(zPlane))
                    {
                        includeZPlane = false;
                    }

                    if (includeZPlane && plane2 != null && plane2.IsSamePlaneAs(zPlane))
                    {
                        includeZPlane = false;
                    }
                }
            }

            if (includeXPlane)
            {
                result.Add(xPlane);
            }

            if (includeYPlane)
            {
                result.Add(yPlane);
            }

            if (includeZPlane)
            {
                result.Add(zPlane);
            }

            // The tilted planes are added whatever the flags are, so the list is never empty. Each
            // one passes through the point because P1 is the point itself. For example, with point
            // (0,0,0), this plane holds (1,1,1) and (0.8,0,1). The next planes change the X
            // offsets (±1, ±1.1, 0, ±0.8, 0.9) and the Y offset (1 or ±0.5) to give different
            // tilts.
            var plane3 = new PlaneObject()
            {
                PlaneType = EnumPlaneType.ThreePoint,
                P1 = new PointObject(point),
                P2 = new PointObject(point.X+1, point.Y+1, point.Z+1),
                P3 = new PointObject(point.X+0.8, point.Y, point.Z+1)
            };
            result.Add(plane3);
            
            var plane4 = new PlaneObject()
            {
                PlaneType = EnumPlaneType.ThreePoint,
                P1 = new PointObject(point),
                P2 = new PointObject(point.X-1, point.Y + 1, point.Z + 1),
                P3 = new PointObject(point.X-0.8, point.Y, point.Z + 1)
            };
            result.Add(plane4);
            
            var plane5 = new PlaneObject()
            {
                PlaneType = EnumPlaneType.ThreePoint,
                P1 = new PointObject(point),
                P2 = new PointObject(point.X, point.Y + 1, point.Z + 1),
                P3 = new PointObject(point.X + 1, point.Y, point.Z + 1)
            };
            result.Add(plane5);
            
            var plane6 = new PlaneObject()
            {
                PlaneType = EnumPlaneType.ThreePoint,
                P1 = new PointObject(point),
                P2 = new PointObject(point.X + 1.1, point.Y + 1, point.Z + 1),
                P3 = new PointObject(point.X + 0.8, point.Y, point.Z + 1)
            };
            result.Add(plane6);

            var plane7 = new PlaneObject()
            {
                PlaneType = EnumPlaneType.ThreePoint,
                P1 = new PointObject(point),
                P2 = new PointObject(point.X - 1.1, point.Y + 1, point.Z + 1),
                P3 = new PointObject(point.X - 0.8, point.Y, point.Z + 1)
            };
            result.Add(plane7);

            var plane8 = new PlaneObject()
            {
                PlaneType = EnumPlaneType.ThreePoint,
                P1 = new PointObject(point),
                P2 = new PointObject(point.X,           point.Y + 1, point.Z + 1),
                P3 = new PointObject(point.X + 1.1, point.Y, point.Z + 1)
            };
            result.Add(plane8);

            var plane9 = new PlaneObject()
            {
                PlaneType = EnumPlaneType.ThreePoint,
                P1 = new PointObject(point),
                P2 = new PointObject(point.X,           point.Y + 0.5, point.Z + 1),
                P3 = new PointObject(point.X + 1.1, point.Y + 0.5, point.Z + 1)
            };
            result.Add(plane9);

            var plane10 = new PlaneObject()
            {
                PlaneType = EnumPlaneType.ThreePoint,
                P1 = new PointObject(point),
                P2 = new PointObject(point.X,           point.Y - 0.5, point.Z + 1),
                P3 = new PointObject(point.X + 0.9, point.Y - 0.5, point.Z + 1)
            };
            result.Add(plane10);

            return result;
        }

       
       
        /// <summary>
        /// Uses whole-surface flatness instead of a boundary loop. It keeps each axis plane whose
        /// axis the surface is not almost flat on. A single tilted plane is added only when all
        /// three axis planes were rejected, so at least one plane always comes back. This tilted
        /// plane uses point + (1,0,1) as P3, unlike the first tilted plane of the other overload.
        /// </summary>
        private List<PlaneObject> GetPlanesForCurveThroughPoint(Point3D point)
        {
            List<PlaneObject> result = new List<PlaneObject>();

            if (!IsAlmostFlatOnX())
            {
                result.Add(new PlaneObject(EnumIntersectPlane.X, point.X));
            }

            if (!IsAlmostFlatOnY())
            {
                result.Add(new PlaneObject(EnumIntersectPlane.Y, point.Y));
            }

            if (!IsAlmostFlatOnZ())
            {
                result.Add(new PlaneObject(EnumIntersectPlane.Z, point.Z));
            }

            if (result.Count == 0)
            {
                var plane3 = new PlaneObject()
                {
                    PlaneType = EnumPlaneType.ThreePoint,
                    P1 = new PointObject(point),
                    P2 = new PointObject(point.X + 1, point.Y + 1, point.Z + 1),
                    P3 = new PointObject(point.X + 1, point.Y, point.Z + 1)
                };
                result.Add(plane3);
            }

            return result;
        }


        /// <summary>
        /// Tries each plane and looks only at open curves. It returns at once the first curve whose
        /// nearest point is within Tolerance.SnapTolerant by squared distance. Otherwise it keeps
        /// the curve with the smallest squared distance. If no open curve is found, it returns null
        /// and nearestPointOnCurve stays (0,0,0).
        /// </summary>
        private Curve GetIntersectionCurveThroughPoint(Point3D point, int numberOfPointsPerFace, out Point3D nearestPointOnCurve,bool computeSurfaceNormal = true, List<PlaneObject> feasibleIntersectionPlanes = null)
        {
            nearestPointOnCurve = new Point3D(0, 0, 0);
            Curve result = null;
            double minDist = double.MaxValue;

            // A null list and an empty list both fall back to the planes chosen from the surface's
            // own flatness.
            if (feasibleIntersectionPlanes == null || feasibleIntersectionPlanes.Count <= 0)
            {
                feasibleIntersectionPlanes = GetPlanesForCurveThroughPoint(point);
            }

            foreach (var feasibleIntersectionPlane in feasibleIntersectionPlanes)
            {
                var intersectionCurves = GetIntersectionCurvesThroughPoint(feasibleIntersectionPlane, numberOfPointsPerFace, out var hasPartiallyInPlaneEdges, computeSurfaceNormal);
                foreach (var intersectionCurve in intersectionCurves)
                {
                    if (intersectionCurve != null && !intersectionCurve.IsClosedCurve())
                    {
                        var nearestPoint = intersectionCurve.NearestPointOnCurve(point);
                        var dist = nearestPoint.DistanceToSquared(point);
                        if (dist < Tolerance.SnapTolerant)
                        {

                            nearestPointOnCurve = nearestPoint;
                            return intersectionCurve;
                        }

                        if (dist < minDist)
                        {
                            nearestPointOnCurve = nearestPoint;
                            minDist = dist;
                            result = intersectionCurve;
                        }

                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Picks the curve used to decide whether the point is inside the boundary loop. A plane
        /// counts only if all of its curves are open; they are then joined into one curve. If an
        /// X-axis cut through a point more than 0.01 outside the loop's bounding box crosses no
        /// boundary, the method reports curveOutside and leaves planeUsed null. Otherwise only
        /// curves with valid boundary crossings compete by squared distance.
        /// </summary>
        private Curve GetIntersectionCurveThroughPointForInsideCheck(Point3D point, int numberOfPointsPerFace, 
            List<PlaneObject> feasibleIntersectionPlanes,
            List<Curve> boundaryLoop,
            bool allowTolerantIntersection, 
            out PlaneObject planeUsed,
            out bool curveOutside)
        {
            planeUsed = null;
            Curve result = null;
            double minDist = double.MaxValue;
            curveOutside = false;
            foreach (var feasibleIntersectionPlane in feasibleIntersectionPlanes)
            {
                var intersectionCurves = GetIntersectionCurvesThroughPoint(feasibleIntersectionPlane, numberOfPointsPerFace, out var hasPartiallyInPlaneEdges, false);
                // A single null or closed piece rules out the whole plane, because the pieces are
                // later joined into one open curve.
                if (intersectionCurves.Any(c => c == null || c.IsClosedCurve()))
                {
                    continue;
                }

                // Merging changes the list and the curves' end-point angle codes in place.
                var intersectionCurve = GetOneCurveFromCurveList(intersectionCurves);
 
                if (intersectionCurve != null && feasibleIntersectionPlane.Axis == EnumIntersectPlane.X
                    && !boundaryLoop.GetBoundingBox().Includes(point, 0.01)
                    && IntersectionCurveHasNoBoundaryCrossings(point, intersectionCurve, boundaryLoop, allowTolerantIntersection))
                {
                    curveOutside = true;
                    return intersectionCurve; //crossing of all closed curves
                }

                if (intersectionCurve != null && IntersectionCurveHasValidBoundaryCrossings(point, intersectionCurve, boundaryLoop, allowTolerantIntersection))
                {

                    var nearestPointOnCurve = intersectionCurve.NearestPointOnCurve(point);
                    var dist = nearestPointOnCurve.DistanceToSquared(point);

                    // An early exit needs both closeness and no partially in-plane edges. A close
                    // plane that does have such edges can still win on distance below.
                    if (dist < Tolerance.SnapSquared && !hasPartiallyInPlaneEdges)
                    {
                        planeUsed = feasibleIntersectionPlane;
                        return intersectionCurve;
                    }

                    if (dist < minDist)
                    {
                        // Once a result exists, a plane with partially in-plane edges cannot
                        // replace it, even when its curve is closer. Such a plane can only fill an
                        // empty slot.
                        if (result != null && hasPartiallyInPlaneEdges)
                        {
                            continue;
                        }

                        minDist = dist;
                        planeUsed = feasibleIntersectionPlane;
                        result = intersectionCurve;
                        
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Joins a list of curves into one by repeatedly linking curves[0] to whichever other curve
        /// has the nearest end point. It returns null for a null or empty list, and the lone curve
        /// unchanged for a single-item list. The list is changed in place: each pass removes the
        /// partner and puts the merged curve at index 0, so the count drops by one until one curve
        /// is left. Every curve needs at least one point, because CurvePoints[0] and Last() are
        /// read without checks.
        /// </summary>
        private Curve GetOneCurveFromCurveList(List<Curve> curves)
        {
            if (curves == null || curves.Count <= 0)
            {
                return null;
            }
            if (curves.Count == 1)
            {
                return curves[0];
            }
            do
            {
                var curve = curves[0];
                Curve closestCurveToCurve = null;
                Curve curveTochange = null;
                Curve curveSource = null;
                Curve curveToRemove = null;
                double minDist = double.MaxValue;
                int flip = 0;
                // Four end-point pairings are checked against each other curve. Strict < keeps the
                // earlier pairing on ties. For example, with A running from (0,0,0) to (1,0,0) and
                // B from (2,0,0) to (1.01,0,0), the squared distances are 4, 1.0201, 0.0001 and 1,
                // so end-end wins.
                for (int i = 1; i < curves.Count; i++)
                {
                    var check = curves[i];
                    // Start meets start (flip 1): the other curve is reversed, then placed first,
                    // so its new end meets curveSource's start.
                    double tmp = curve.CurvePoints[0].DistanceToSquared(check.CurvePoints[0]);
                    if (tmp < minDist)
                    {
                        minDist = tmp;
                        closestCurveToCurve = check;
                        curveTochange = curve;
                        curveSource = curve;
                        flip = 1;
                        curveToRemove = check;
                    }
                    // The other curve's end meets curve's start: the other curve goes first, and
                    // no reversal is needed.
                    tmp = curve.CurvePoints[0].DistanceToSquared(check.CurvePoints.Last());
                    if (tmp < minDist)
                    {
                        minDist = tmp;
                        closestCurveToCurve = check;
                        curveTochange = curve;
                        curveSource = curve;
                        flip = 0;
                        curveToRemove = check;
                    }
                    // End meets end (flip 2): curve goes first and the other curve is reversed. In
                    // the example above, B becomes (1.01,0,0) to (2,0,0) and is added after A.
                    tmp = curve.CurvePoints.Last().DistanceToSquared(check.CurvePoints.Last());
                    if (tmp < minDist)
                    {
                        minDist = tmp;
                        closestCurveToCurve = curve;
                        curveTochange = check;
                        curveSource = check;
                        flip = 2;
                        curveToRemove = check;
                    }
                    // Curve's end meets the other curve's start: both are appended as they are,
                    // curve first.
                    tmp = curve.CurvePoints.Last().DistanceToSquared(check.CurvePoints[0]);
                    if (tmp < minDist)
                    {
                        minDist = tmp;
                        closestCurveToCurve = curve;
                        curveTochange = check;
                        curveSource = check;
                        flip = 0;
                        curveToRemove = check;
                    }
                }
                if (flip > 0)
                {
                    // Before Reverse, the end points' angle codes are set to VectorGiven.
                    // Afterwards the old codes are restored with ends and in/out swapped: the new
                    // start gets the old end's out and in codes, and the new end gets the old
                    // start's. This keeps each end's constraints attached to the same physical
                    // point after the direction changes.
                    if (flip == 1)
                    {
                        EnumAngleCode ctai = closestCurveToCurve.CurvePoints[0].AngleInCode;
                        EnumAngleCode ctao = closestCurveToCurve.CurvePoints[0].AngleOutCode;
                        EnumAngleCode ctaie = closestCurveToCurve.CurvePoints[closestCurveToCurve.CurvePoints.Count - 1].AngleInCode;
                        EnumAngleCode ctaoe = closestCurveToCurve.CurvePoints[closestCurveToCurve.CurvePoints.Count - 1].AngleOutCode;
                        closestCurveToCurve.CurvePoints[0].AngleInCode = EnumAngleCode.VectorGiven;
                        closestCurveToCurve.CurvePoints[0].AngleOutCode = EnumAngleCode.VectorGiven;
                        closestCurveToCurve.CurvePoints[closestCurveToCurve.CurvePoints.Count - 1].AngleInCode = EnumAngleCode.VectorGiven;
                        closestCurveToCurve.CurvePoints[closestCurveToCurve.CurvePoints.Count - 1].AngleOutCode = EnumAngleCode.VectorGiven;
                        closestCurveToCurve.Reverse(false);
                        closestCurveToCurve.CurvePoints[0].AngleInCode = ctaoe;
                        closestCurveToCurve.CurvePoints[0].AngleOutCode = ctaie;
                        closestCurveToCurve.CurvePoints[closestCurveToCurve.CurvePoints.Count - 1].AngleInCode = ctao;
                        closestCurveToCurve.CurvePoints[closestCurveToCurve.CurvePoints.Count - 1].AngleOutCode = ctai;
                    }
                    else
                    {
                        EnumAngleCode ctai = curveTochange.CurvePoints[0].AngleInCode;
                        EnumAngleCode ctao = curveTochange.CurvePoints[0].AngleOutCode;
                        EnumAngleCode ctaie = curveTochange.CurvePoints[curveTochange.CurvePoints.Count - 1].AngleInCode;
                        EnumAngleCode ctaoe = curveTochange.CurvePoints[curveTochange.CurvePoints.Count - 1].AngleOutCode;
                        curveTochange.CurvePoints[0].AngleInCode = EnumAngleCode.VectorGiven;
                        curveTochange.CurvePoints[0].AngleOutCode = EnumAngleCode.VectorGiven;
                        curveTochange.CurvePoints[curveTochange.CurvePoints.Count - 1].AngleInCode = EnumAngleCode.VectorGiven;
                        curveTochange.CurvePoints[curveTochange.CurvePoints.Count - 1].AngleOutCode = EnumAngleCode.VectorGiven;
                        curveTochange.Reverse(false);
                        curveTochange.CurvePoints[0].AngleInCode = ctaoe;
                        curveTochange.CurvePoints[0].AngleOutCode = ctaie;
                        curveTochange.CurvePoints[curveTochange.CurvePoints.Count - 1].AngleInCode = ctao;
                        curveTochange.CurvePoints[curveTochange.CurvePoints.Count - 1].AngleOutCode = ctai;
                    }
                }
                // The partner is always the checked curve, never curves[0]. curves[0] is
                // overwritten with the merge below, so both originals leave the list.
                curves.Remove(curveToRemove);
                // At the joint, the first curve's last point and the second curve's first point
                // get their Free and VectorGiven codes in mirror order. Only the two outer ends
                // keep their earlier codes.
                closestCurveToCurve.CurvePoints[closestCurveToCurve.CurvePoints.Count - 1].AngleOutCode = EnumAngleCode.Free;
                closestCurveToCurve.CurvePoints[closestCurveToCurve.CurvePoints.Count - 1].AngleInCode = EnumAngleCode.VectorGiven;
                curveTochange.CurvePoints[0].AngleInCode = EnumAngleCode.Free;
                curveTochange.CurvePoints[0].AngleOutCode = EnumAngleCode.VectorGiven;

                var newCurve = new Curve()
                {
                    DoSortCurvePoints = false,
                    ProjectionPlane = EnumProjection.XYZ,
                    CurvePlane = EnumProjection.XYZ,
                };
                // The first curve's points come first, so the merged curve runs from its start,
                // through the joint, to the second curve's end.
                newCurve.AddCurvePoints(closestCurveToCurve.CurvePoints);
                newCurve.AddCurvePoints(curveTochange.CurvePoints);

                curves[0] = newCurve;
            }
            while (curves.Count > 1);
            

            // Segments are built only once, on the final merged curve. The single-curve shortcut
            // above skips this call.
            curves[0].CreateCurveSegments();
            return curves[0];
        }

        /// <summary>
        /// Cuts the surface with one plane and returns one curve per intersection entry. Loose
        /// edges are not cut and fresh curves are computed instead of reused; numberOfPointsPerFace
        /// sets the internal points per face. Entries that touch a face lying in the cutting plane,
        /// or a one-sided fold on it, are left out. Each kept curve has its segments built.
        /// hasPartiallyInPlaneEdges comes straight from IntersectPlane.
        /// </summary>
        private List<Curve> GetIntersectionCurvesThroughPoint(PlaneObject intersectionPlane, int numberOfPointsPerFace, out bool hasPartiallyInPlaneEdges, bool computeSurfaceNormal = true)
        {
            var options = new GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D.SurfaceIntersectionOptions()
            {
                ComputeSurfaceNormals = computeSurfaceNormal,
                IntersectLooseEdges = false,
                ReturnExistingCurvesIfPossible = false,
                NumberOfInternalFacePoints = numberOfPointsPerFace
            };
            var resultAll = IntersectPlane("", intersectionPlane, options, out hasPartiallyInPlaneEdges);
            List<Curve> result = new List<Curve>();
            foreach (var crossEntries in resultAll)
            {
                if (crossEntries.Any(entry => EntryHasEdgeOnIntersectionConnectedToAFaceInTheIntersectionPlane(entry, intersectionPlane)))
                {
                    continue;
                }

                crossEntries.Curve.CreateCurveSegments();
                result.Add(crossEntries.Curve);
            }

            return result;
        }

        /// <summary>
        /// Returns true when an entry's intersection edges belong to a planar face lying in the
        /// cutting plane. For axis planes, it also returns true when those edges are a fold with
        /// the surface on only one side. Any other plane type only gets the first test.
        /// </summary>
        private static bool EntryHasEdgeOnIntersectionConnectedToAFaceInTheIntersectionPlane(FaceIntersectEntry entry, PlaneObject intersectionPlane)
        {
            if (entry.EdgesOnIntersection?.Any(edge => edge.Faces.Any(face => face.IsPlane && (face.CreatePlane()?.IsSamePlaneAs(intersectionPlane) ?? false))) ?? false)
            {
                return true;
            }
            //check if on sybmetric edge of XZ plane - not all edges on XZ plane are included in EntryEdgesOnIntersection - this can cause false detections of where symmetric edges are located (ref. SMMEP-44990)
            if (entry.EdgesOnIntersection != null && intersectionPlane.PlaneType == EnumPlaneType.IntersectAxis)
            {
                var value = intersectionPlane.Value;
                // Only edges shared by more than one face add faces. Single-face edges add none,
                // so an entry with only those ends with both counters at zero.
                List<Face> connectedFaces = entry.EdgesOnIntersection
                    .SelectMany(e => e.NumberOfFaces > 1 ? e.Faces : new List<Face>()).ToList();
                int left = 0;
                int right = 0;
                foreach (var face in connectedFaces)
                {
                    // A face whose bounding box starts at or after the plane value, within
                    // Tolerance.Snap1D, counts as left. One that ends at or before the value
                    // counts as right. A face spanning the plane counts in neither, and a face
                    // thinner than the tolerance at the plane counts in both.
                    var faceBoundingBox = face.BoundingBox;
                    switch (intersectionPlane.Axis)
                    {
                        case EnumIntersectPlane.X:
                            if (faceBoundingBox.MinPoint.X > value - Tolerance.Snap1D)
                            {
                                left++;
                            }

                            if (faceBoundingBox.MaxPoint.X < value + Tolerance.Snap1D)
                            {
                                right++;
                            }

                            break;
                        case EnumIntersectPlane.Y:
                            if (faceBoundingBox.MinPoint.Y > value - Tolerance.Snap1D)
                            {
                                left++;
                            }

                            if (faceBoundingBox.MaxPoint.Y < value + Tolerance.Snap1D)
                            {
                                right++;
                            }

                            break;
                        case EnumIntersectPlane.Z:
                            if (faceBoundingBox.MinPoint.Z > value - Tolerance.Snap1D)
                            {
                                left++;
                            }

                            if (faceBoundingBox.MaxPoint.Z < value + Tolerance.Snap1D)
                            {
                                right++;
                            }

                            break;
                        default:
                            return false;

                    }
                }

                // All counted faces lie on one side: for plane X = 5, faces spanning X 5..8 and
                // 5..9 give left 2, right 0, so true. Faces spanning 3..5 and 5..8 give 1 and 1,
                // so false.
                if (left > 0 && right == 0)
                {
                    return true;
                }

                if (right > 0 && left == 0)
                {
                    return true;
                }
            }
            

            return false;
        }

        /// <summary>
        /// After storing the new global vector, it recomputes every face's local vector so they
        /// follow it.
        /// </summary>
        public void SetOutside(Vector3D newOutside)
        {
            Outside = newOutside;
            SetLocalOutsideVectors();
        }


        /// <summary>
        /// Sets Outside only when it is still zero-length, judged as LengthSquared &lt;=
        /// Tolerance.Snap. An empty surface gets DefaultHullOutside. Otherwise it gets the unit
        /// normal of the first almost-flat axis, tested in the order Y, Z, X, or DefaultHullOutside
        /// if none is flat. When IsAtStarBoardSide(false) is true, the Y component is negated: a
        /// surface flat on Y becomes (0,-1,0). Because of the early return, a vector that is
        /// already set is never mirrored.
        /// </summary>
        public virtual void SetOutsideAutomatically()
        {
            if (Outside.LengthSquared > Tolerance.Snap)
            {
                return; //nothing to do
            }
            if (CurveReferences.Count <= 0 && Edges.Count <= 0 && Faces.Count <= 0)
            {
                Outside = DefaultHullOutside;
            }
            else if (IsAlmostFlatOnY())
            {
                Outside = new Vector3D(0, 1, 0);
            }
            else if (IsAlmostFlatOnZ())
            {
                Outside = new Vector3D(0, 0, 1);
            }
            else if (IsAlmostFlatOnX())
            {
                Outside = new Vector3D(1, 0, 0);
            }
            else
            {
                Outside = DefaultHullOutside;
            }
            
            if (IsAtStarBoardSide(false))
            {
                Outside = new Vector3D(Outside.X, -Outside.Y, Outside.Z);
            }
        }

        /// <summary>
        /// Same early return and mirroring as SetOutsideAutomatically, but the vector comes from
        /// OutsideVectorFromFunctionType_January2018Version. DefaultHullOutside is used when that
        /// vector is close to zero-length.
        /// </summary>
        public void SetOutsideAutomatically_January2018Version()
        {
            if (Outside.LengthSquared > Tolerance.Snap)
            {
                return; //nothing to do
            }
            Outside = OutsideVectorFromFunctionType_January2018Version();
            if (Outside.LengthSquared < Tolerance.SnapSquared)
            {
                Outside = DefaultHullOutside;
            }
            
            if (IsAtStarBoardSide(false))
            {
                Outside = new Vector3D(Outside.X, -Outside.Y, Outside.Z);
            }
        }


        /// <summary>
        /// With no faces, nothing changes. Surfaces whose vertices share one plane get a single
        /// shared vector; all others get a vector per face from walking the edges.
        /// </summary>
        public void SetLocalOutsideVectors()
        {
            if (Faces.Count <= 0)
            {
                return;
            }
            if (AreVerticesInPlane(out PlaneObject _))
            {
                SetLocalOutsideVectors_Plane();
            }
            else
            {
                SetLocalOutsideVectors_NonPlanar();
            }
        }

        /// <summary>
        /// Every face gets the global Outside, after it has been filled if unset and flipped if the
        /// 2D test asks for it. The 2D test reads one face's current Outside, so it sees the values
        /// faces had before this method overwrote them.
        /// </summary>
        private void SetLocalOutsideVectors_Plane()
        {
            SetOutsideAutomatically();
            if (TryShouldFlipLocalOutside2D(out var shouldFlip) && shouldFlip)
            {
                Outside *= -1.0;
            }

            foreach (var face in Faces)
            {
                face.Outside = Outside;
            }

        }

        /// <summary>
        /// Builds the user-facing text. Outer shell and side surfaces get an extra paragraph about
        /// effects on later calculations and how to correct the model.
        /// </summary>
        private string GetOutsideErrorMessage()
        {
            var errorString = "Not able to define the outside of the surface. This may be caused by gaps, overlaps or intersections internally on the surface. ";
            if (FunctionType == EnumSurfaceFunctionType.OUTERSHELL ||
                FunctionType == EnumSurfaceFunctionType.SIDE)
            {
                errorString += "The error may result in incorrect parameters used in bow impact calculations and other calculations using the hull form as the geometry provider.\r\nPlease inspect the model in the original software and correct/simplify the model. You may also try to delete suspicious surface patches in NH after choosing \"Surface patch selection mode\"";
            }

            return errorString;
        }

        /// <summary>
        /// Gives faces consistent outside vectors by spreading out from a start face. Each face
        /// walked records edges shared with unvisited neighbours in borderEdges, the frontier. The
        /// next face is taken across the first frontier edge. Faces not reached, for example in a
        /// separate part of the surface, stay in unprocessedFaces and are reported. The global
        /// Outside is then filled if unset, and all faces are flipped together if they disagree
        /// with it.
        /// </summary>
        private void SetLocalOutsideVectors_NonPlanar()
        {
            HashSet<Face> unprocessedFaces = new HashSet<Face>(Faces);
            if (Faces.Count <= 0)
            {
                return;
            }
            var name = string.IsNullOrWhiteSpace(DisplayName) ? Name : DisplayName;
            var borderEdges = new Dictionary<Edge, bool>();
            // The start face is whichever one the HashSet gives first; its enumeration order is
            // not defined.
            var topFace = unprocessedFaces.First();
            unprocessedFaces.Remove(topFace);
            bool isForward = true;
            var edge = topFace.Edges.FirstOrDefault();
            // A start face with no edges cannot be walked. The error goes on both the face and the
            // surface, and the method returns before Outside is set or compared.
            if (edge == null)
            {
                var message = "Error in " + MethodBase.GetCurrentMethod() + ": Face with no edges detected - not able to set consistent outside vectors.";
                LogService.Error(message);
                
                var error = new ErrorInfo(name, "Face with no edges detected on surface")
                {
                    ErrorType = ErrorInfoType.EdgeLoop
                };
                if (topFace.ErrorInfoList == null) topFace.ErrorInfoList = new List<ErrorInfo>();
                topFace.ErrorInfoList.Add(error);
                // The name prefix and ": " are added only when the name is not blank; otherwise
                // the message stands alone.
                LogService.Warning(Constants.LogServiceModellingCategory,
                    name + (string.IsNullOrWhiteSpace(name) ? string.Empty : ": ") + GetOutsideErrorMessage());

                if (ErrorInfoList == null) ErrorInfoList = new List<ErrorInfo>();
                ErrorInfoList.Add(new ErrorInfo(name, "Unable to set outside vector because of face with no edges")
                {
                    ErrorType = ErrorInfoType.SurfaceNormal
                });

                return;
            }
            do
            {
                SetLocalOutside(topFace, edge, isForward, borderEdges, unprocessedFaces);
                if (borderEdges.Count > 0)
                {
                    var kvp = borderEdges.First();
                    edge = kvp.Key;
                    // Two faces with matching orientation run along their shared edge in opposite
                    // directions. So the neighbour walks the edge against the direction stored
                    // when it was added.
                    isForward = !kvp.Value;
                    // The frontier edge stays in the dictionary here. SetLocalOutside reaches it
                    // again at the end of its walk, and UpdateBorderEdges then removes it.
                    topFace = kvp.Key.Faces.FirstOrDefault(f => unprocessedFaces.Contains(f)); //Find new top face on outside

                    if (topFace != null)
                    {
                        unprocessedFaces.Remove(topFace);
                    }
                }
            } while (borderEdges.Count > 0 && topFace != null);

            // Frontier edges left over mean the loop stopped because no unvisited face was found
            // across the first one. They are attached to the error as related objects.
            if (borderEdges.Count > 0)
            {
                var message = "Error in " + MethodBase.GetCurrentMethod() + ": BorderEdges.Count > 0 at the end of while loop";
                LogService.Error(message);
                
                var error = new ErrorInfo(name, "Stop-edges after processing faces for surface normal")
                {
                    ErrorType = ErrorInfoType.SurfaceNormalWithDetails
                };
                if (ErrorInfoList == null) ErrorInfoList = new List<ErrorInfo>();
                ErrorInfoList.Add(error);
                foreach (var edgeBoolKvp in borderEdges)
                {
                    if (error.RelatedObjects == null) error.RelatedObjects = new List<object>();
                    error.RelatedObjects.Add(edgeBoolKvp.Key);
                }
            }

            if (unprocessedFaces.Count > 0)
            {
                var message = "Error in " + MethodBase.GetCurrentMethod() + ": Faces.Count > 0 at the end of while loop.";
                LogService.Error(message);
            }
            // The user warning and SurfaceNormal error can be switched off through PrepareOptions,
            // but the LogService.Error entries above are still written.
            if (!PrepareOptions.supressOutsideNormalWarning)
            {
                if (borderEdges.Count > 0 || unprocessedFaces.Count > 0)
                {
                    
                    LogService.Warning(Constants.LogServiceModellingCategory,
                        name + (string.IsNullOrWhiteSpace(name) ? string.Empty : ": ") + GetOutsideErrorMessage());

                    if (ErrorInfoList == null) ErrorInfoList = new List<ErrorInfo>();
                    ErrorInfoList.Add(new ErrorInfo(name, "Unable to set outside vector on surface")
                    {
                        ErrorType = ErrorInfoType.SurfaceNormal
                    });

                }
            }
            // Fills the global Outside only if it is still unset, then flips every face if the 2D
            // or 3D test disagrees with it.
            SetOutsideAutomatically();
            AdjustLocalOutside();
        }

        /// <summary>
        /// Walks around one face, starting from startEdge in the given direction. At each corner it
        /// adds the cross product of the incoming and outgoing edge directions, and the normalized
        /// sum becomes the face's outside. Each step also updates the frontier of edges shared with
        /// unvisited faces. After Edges.Count steps on a closed loop, the walk is back on
        /// startEdge. Faces with one edge or none are left unchanged.
        /// </summary>
        private static void SetLocalOutside(Face face, Edge startEdge, bool isForward, Dictionary<Edge, bool> borderEdges,
            HashSet<Face> unprocessedFaces)
        {
            if (face.Edges.Count <= 1)
            {
                return;
            }
            Vector3DS outside = new Vector3D();
            // Walking forward means leaving startEdge at its End; otherwise at its Start.
            var prevVertex = startEdge.Start;
            if (isForward)
            {
                prevVertex = startEdge.End;
            }
            var currEdge = startEdge;
            var nextEdge = GetNextEdgeOnFace(currEdge, prevVertex, face);
            for (int i = 0; i < face.Edges.Count; i++)
            {
                if (nextEdge == null)
                {
                    break;
                }
                var edgeDirectionIntoPrevVertex = currEdge.GetEdgeDirectionIntoVertex(prevVertex, false);
                var edgeDirectionFromPrevVertex = nextEdge.GetEdgeDirectionFromVertex(prevVertex, false);
                Vector3DS ot = (Vector3DS)Vector3D.CrossProduct(edgeDirectionIntoPrevVertex, edgeDirectionFromPrevVertex);
                // Collinear edge pairs give a zero product and are not added.
                if (ot != new Vector3DS())
                {
                    outside += ot;
                }

                // Which end of nextEdge matches the current vertex sets the direction the walk
                // runs along it. That direction is what the frontier records.
                if (ReferenceEquals(prevVertex, nextEdge.Start))
                {
                    prevVertex = nextEdge.End;
                    isForward = true;
                }
                else
                {
                    prevVertex = nextEdge.Start;
                    isForward = false;
                }

                UpdateBorderEdges(nextEdge, face, isForward, borderEdges, unprocessedFaces);
                currEdge = nextEdge;
                nextEdge = GetNextEdgeOnFace(currEdge, prevVertex, face);
            }

            outside.Normalize();
            face.Outside = outside;
        }

        /// <summary>
        /// Returns the first edge at the vertex, other than the one just walked, that belongs to
        /// the face. Which edge comes first depends on the vertex's edge order. Null ends the walk
        /// early, as happens on an open chain.
        /// </summary>
        private static Edge GetNextEdgeOnFace(Edge prevEdge, Vertex prevV, Face face)
        {
            foreach (var edgeNew in prevV.Edges)
            {
                if (!ReferenceEquals(prevEdge, edgeNew) && edgeNew.Faces.Contains(face))
                {
                    return edgeNew;
                }
            }

            return null;
        }

        /// <summary>
        /// An edge already on the frontier is removed: both its faces have now been walked.
        /// Otherwise an edge with exactly two faces, whose other face is unvisited, is added with
        /// the current direction. Boundary edges and edges with more than two faces never join the
        /// frontier.
        /// </summary>
        private static void UpdateBorderEdges(Edge edge, Face face, bool isForward, Dictionary<Edge, bool> borderEdges,
            HashSet<Face> unprocessedFaces)
        {
            if (borderEdges.ContainsKey(edge))
            {
                borderEdges.Remove(edge);
                return;
            }

            if (edge.NumberOfFaces == 2)
            {
                foreach (var fac in edge.Faces)
                {
                    if (!ReferenceEquals(fac, face))
                    {
                        if (unprocessedFaces.Contains(fac))
                        {
                            borderEdges.Add(edge, isForward);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All faces are flipped together, so the consistency gained from the walk is kept.
        /// Parallel.ForEach returns only after every face is done.
        /// </summary>
        private void AdjustLocalOutside()
        {
            if (ShouldFlipLocalOutside())
            {
                var tasks = Parallel.ForEach(Faces, face =>
                {
                    face.FlipLocalOutside();
                });
            }
        }

        /// <summary>
        /// Takes the face whose outside is most parallel or anti-parallel to the global Outside, by
        /// the absolute dot product. It says to flip when that face points against Outside. Faces
        /// with an absolute dot of 0.01 or less are ignored; if all are like that, no flip. For
        /// dots 0.3 and -0.9, -0.9 wins, so the answer is true.
        /// </summary>
        public bool ShouldFlipLocalOutside3D()
        {
            Face maxCos = null;
            double maxRes = 0.01;
            foreach (var face in Faces)
            {
                var cos = Math.Abs(Vector3D.DotProduct(Outside, face.Outside));
                if (cos > maxRes)
                {
                    maxRes = cos;
                    maxCos = face;
                }
            }
            return maxCos != null && Vector3D.DotProduct(Outside, maxCos.Outside) < 0;
        }

        /// <summary>
        /// The 2D test takes precedence; the 3D test is used only when the 2D test cannot decide.
        /// </summary>
        public bool ShouldFlipLocalOutside()
        {
            if (TryShouldFlipLocalOutside2D(out var shouldFlip))
            {
                return shouldFlip;
            }

            return ShouldFlipLocalOutside3D();
        }

        /// <summary>
        /// Returns false when it cannot decide: no faces, undefined Outside2D, or no usable edge.
        /// It looks for a curve reference whose bounding box's largest X equals the surface's
        /// smallest X, within Tolerance.Snap1D. It takes that curve's first single-face edge and
        /// the face on it.
        /// </summary>
        private bool TryShouldFlipLocalOutside2D(out bool shouldFlip)
        {
            shouldFlip = false;
            if (!Faces.Any() || Outside2D == OutsideDirections2D.Undefined)
            {
                return false;
            }
            
            var xMin = BoundingBox.MinPoint.X;
            var curveRef = CurveReferences.FirstOrDefault(c => Math.Abs(c.Curve.BoundingBox.MaxPoint.X - xMin) < Tolerance.Snap1D);
            var edgeX = curveRef?.Edges.FirstOrDefault(e => e.NumberOfFaces == 1);
            var faceX = edgeX?.Faces.FirstOrDefault();
            if (faceX == null)
            {
                return false;
            }

            var edgeDirXMax = edgeX.GetEndPoint().Point3D - edgeX.GetStartPoint().Point3D;
            var outsideX = faceX.Outside;
            // The sign of the cross product's X decides the side. For an edge direction of (0,0,1)
            // and a face outside of (0,1,0), the cross product is (-1,0,0). So leftOut2D is false,
            // and with Outside2D Right no flip is needed.
            Vector3D diff = Vector3D.CrossProduct(edgeDirXMax, outsideX);
            var leftOut2D = diff.X > 0;
            // Any defined value other than Right is handled as the opposite case: flip when the
            // outside is not on the left.
            if (Outside2D == OutsideDirections2D.Right)
            {
                shouldFlip = leftOut2D;
            }
            else
            {
                shouldFlip = !leftOut2D;
            }

            return true;
        }

        
    }
}
