/*
 * Computes plane-surface intersections and solves the equations behind them. The plane-surface
 * routines collect face-intersection entries from the accepted surfaces and group them. They then
 * build curves from the groups, and the single-curve overloads pick one curve and copy it into the
 * caller's Curve. The two-plane helpers cut surfaces with a first plane and then intersect each
 * resulting group with a second plane to get points. The numeric part finds 1D roots with
 * bracketing solvers and solves 2D systems by clamped Newton iteration or Newton-guided bisection;
 * the Jacobian is passed in, estimated by finite differences, or built from segment tangents, and
 * the segment solvers seed their runs from a grid that divides each range in sevenths. The
 * remaining helpers test collinearity, solve quadratics stably, find arc centres and intersect
 * three planes.
 */
using Weldetec.Mathlib;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using Point2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D;
using Vector2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// All members are static, and the only shared state is the two fields below, so the methods
    /// can be called in any order. The plane-surface overloads differ mainly in what they return
    /// (faces, curves or entry groups) and in which surfaces they accept.
    /// </summary>
    public static class IntersectHelper
    {
        /// <summary>
        /// Square root of Double.MaxValue, about 1.34e154. FindRealQuadraticRootsCore uses it as
        /// the limit above which b * b would overflow to infinity, so the discriminant is not
        /// computed for such b.
        /// </summary>
        private static readonly double _squareRootOfDoubleMax = System.Math.Sqrt(Double.MaxValue);
        /// <summary>
        /// Public and settable, starting at 16. The optional nInternalPoints parameter below
        /// carries its own literal default of 16, so changing this field does not change that
        /// default.
        /// </summary>
        public static int DefaultNumberOfInternalIntersectionPoints = 16;

        /// <summary>
        /// Intersects the plane with the surfaces through the out-entry overload and returns the
        /// face of each entry in entry order. A face appears more than once when several entries
        /// come from it. The caller's curve is passed to the entry list that the overload fills,
        /// and nInternalPoints becomes NumberOfInternalFacePoints of the intersection options.
        /// </summary>
        public static System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face> IntersectPlaneSurfaces(GALDALOR.Commons.SurfaceGeometry.Curve curve, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy = GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.Undefined, GALDALOR.Commons.SurfaceGeometry.PlaneObject startPlane = null, GALDALOR.Commons.SurfaceGeometry.PlaneObject endPlane = null, bool computeSurfaceNormals = false, int nInternalPoints = 16)
        {
            GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry entries;
            GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectPlaneSurfaces(curve, plane, surfaceList, sortBy, startPlane, endPlane, computeSurfaceNormals, nInternalPoints, out entries);

            var firstInstances = new System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face>();
            foreach (var face in entries.Select(e => e.Face))
            {
                if (!firstInstances.Contains(face))
                {
                    firstInstances.Add(face);
                }
            }
            return entries.Select(entry => entry.Face).ToList();
        }

        /// <summary>
        /// Runs the grouped intersection, returns the face list of one chosen group and copies that
        /// group's curve into curve. Null comes back when there are no curves or when the curve and
        /// face lists differ in length. Without an axis or a value, the first curve with more than
        /// one point is chosen. Otherwise the curve with the smallest average distance from
        /// nearestAxis at nearestValue wins, with the distance from the second axis added when one
        /// is given.
        /// </summary>
        public static System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face> IntersectPlaneSurfaces(GALDALOR.Commons.SurfaceGeometry.Curve curve, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane nearestAxis, double? nearestValue, GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane nearestAxis2, double? nearestValue2, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, GALDALOR.Commons.SurfaceGeometry.PlaneObject startPlane, GALDALOR.Commons.SurfaceGeometry.PlaneObject endPlane, int nInternalPoints)
        {
            System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face> retval = null;
            var listCurve = new System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Curve>();
            // listCurve starts empty and the callee fills it in step with facelist, so index i of
            // both lists describes the same intersection group. The empty name base is handed on
            // to the group container.
            var facelist = GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectPlaneSurfaces(listCurve, "", plane, surfaceList, sortBy, startPlane, endPlane, nInternalPoints);
            if (listCurve.Count <= 0)
            {
                return null;
            }
            if (listCurve.Count != facelist.Count)
            {
                return null;
            }

            if (nearestAxis == GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.Undefined ||
                nearestValue == null ||
                (listCurve.Count != facelist.Count))
            {
                // Single-point curves are skipped. If every curve has at most one point, curve is
                // left unchanged and null is returned.
                for (int i = 0; i < listCurve.Count; i++)
                {
                    if (listCurve[i].CurvePoints.Count > 1)
                    {
                        // CopyFrom with a fresh TransformationInfo overwrites the caller's curve
                        // object, which is how the chosen geometry reaches the caller alongside
                        // the returned faces.
                        curve.CopyFrom(listCurve[i], new GALDALOR.Commons.SurfaceGeometry.TransformationInfo());
                        return facelist[i];
                    }
                }
                return null;
            }
            //Take curve closest to the nearest-point(s)
            System.Double distance = System.Double.MaxValue;
            // Each candidate gets a score, and with a second axis the two averages are added: a
            // curve at average distance 2 from X=5 and 3 from Z=0 scores 5. The strict comparison
            // keeps the earlier curve on a tie. curve is overwritten whenever a better candidate
            // appears, so it ends up holding the winner.
            for (int i = 0; i < facelist.Count; i++)
            {
                System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face> facelist2i = facelist[i];
                GALDALOR.Commons.SurfaceGeometry.Curve curvei = listCurve[i];
                System.Double dist2i = curvei.AverageDistanceFromAxis(nearestAxis, nearestValue.Value);
                if (nearestAxis2 != GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.Undefined &&
                    nearestValue2 != null)
                {
                    dist2i += curvei.AverageDistanceFromAxis(nearestAxis2, nearestValue2.Value);
                }
                if (dist2i < distance)
                {
                    retval = facelist2i;
                    distance = dist2i;
                    curve.CopyFrom(curvei, new GALDALOR.Commons.SurfaceGeometry.TransformationInfo());
                }
            }
            return retval;
        }

        /// <summary>
        /// Nearest-points variant that reports only through curve. An empty result or mismatched
        /// list lengths leave curve untouched. A null or empty point set copies the first curve
        /// with more than one point, or the first curve when all have one point. Otherwise every
        /// candidate is segmented and the curve with the least average distance from the points is
        /// copied.
        /// </summary>
        public static void IntersectPlaneSurfaces(GALDALOR.Commons.SurfaceGeometry.Curve curve, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.IEnumerable<OBBEBEX.One.Geometry.Point3D>? nearestPoints, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, GALDALOR.Commons.SurfaceGeometry.PlaneObject startPlane, GALDALOR.Commons.SurfaceGeometry.PlaneObject endPlane, int nInternalPoints)
        {
            var listCurve = new System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Curve>();
            var facelist = GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectPlaneSurfaces(listCurve, "", plane, surfaceList, sortBy, startPlane, endPlane, nInternalPoints);
            if (listCurve.Count <= 0)
            {
                return;
            }
            if (listCurve.Count != facelist.Count)
            {
                return;
            }

            // The enumerable is turned into a list once, so the count check and every distance
            // call work on the same points even if the source is evaluated lazily.
            System.Collections.Generic.List<OBBEBEX.One.Geometry.Point3D> nearestPointsList = nearestPoints != null ? nearestPoints.ToList<OBBEBEX.One.Geometry.Point3D>() : null;

            if (nearestPointsList == null ||
                nearestPointsList.Count <= 0 ||
                (listCurve.Count != facelist.Count))
            {

                //take first that have more than one point
                GALDALOR.Commons.SurfaceGeometry.Curve fistNonDegenerateCurve = listCurve.FirstOrDefault(ic => ic.CurvePoints.Count > 1) ?? listCurve[0];
                curve.CopyFrom(fistNonDegenerateCurve, new GALDALOR.Commons.SurfaceGeometry.TransformationInfo());
                return;
            }

            //Take curve closest to the nearest-point(s)
            listCurve.ForEach(c => c.CreateCurveSegments());
            // The candidates have just been segmented. GetObjectWithMinValue then picks the curve
            // with the smallest AverageDistanceFromPoints over the list, and that curve is copied
            // into the caller's curve.
            GALDALOR.Commons.SurfaceGeometry.Curve leastDistanceCurve = listCurve.GetObjectWithMinValue(c => c.AverageDistanceFromPoints(nearestPointsList));
            curve.CopyFrom(leastDistanceCurve, new GALDALOR.Commons.SurfaceGeometry.TransformationInfo());
        }

        /// <summary>
        /// Overload with plain double targets. It derives the sort order from the start and end
        /// planes, delegates to the nullable-value overload and discards the returned face list.
        /// Because the values cannot be null here, the nearest-axis choice is used whenever
        /// nearestAxis is not Undefined.
        /// </summary>
        public static void IntersectPlaneSurfaces(GALDALOR.Commons.SurfaceGeometry.Curve curve, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane nearestAxis, double nearestValue, GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane nearestAxis2, double nearestValue2, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.PlaneObject startPlane, GALDALOR.Commons.SurfaceGeometry.PlaneObject endPlane, int nInternalPoints)
        {
            GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectPlaneSurfaces(curve, plane, nearestAxis, nearestValue, nearestAxis2, nearestValue2, surfaceList, GetSortCriterionFromStartAndEndPlane(startPlane, endPlane), startPlane, endPlane, nInternalPoints);
        }

        /// <summary>
        /// Turns a pair of bounding planes into a sort direction. Both planes must exist and each
        /// must be a constant-coordinate plane on the same axis, with values differing by at least
        /// Tolerance.Snap1D; otherwise the result is Undefined. Example: start X=0 and end X=10
        /// give IncreasingX, and start Y=4 and end Y=1 give DecreasingY.
        /// </summary>
        private static GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion GetSortCriterionFromStartAndEndPlane(GALDALOR.Commons.SurfaceGeometry.PlaneObject startPlane, GALDALOR.Commons.SurfaceGeometry.PlaneObject endPlane)
        {
            if ((startPlane == null) || (endPlane == null))
            {
                return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.Undefined;
            }
            if (!startPlane.HasConstantCoordinateValue(out GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane startEnum, out System.Double startValue) || 
                !endPlane.HasConstantCoordinateValue(out GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane endEnum, out System.Double endValue))
            {
                return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.Undefined;
            }
            // Equal values within the snap tolerance carry no direction, so they fall back to
            // Undefined, just like planes on different axes.
            if ((startEnum != endEnum) || (System.Math.Abs(startValue - endValue) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D)) 
            {
                return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.Undefined;
            }
            if ((endValue > startValue) && (startEnum == GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.X)) 
            {
                return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.IncreasingX;
            }
            else if ((endValue < startValue) && (startEnum == GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.X))
            {
                return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.DecreasingX;
            }
            else if ((endValue > startValue) && (startEnum == GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.Y))
            {
                return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.IncreasingY;
            }
            else if ((endValue < startValue) && (startEnum == GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.Y))
            {
                return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.DecreasingY;
            }
            else if ((endValue > startValue) && (startEnum == GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.Z))
            {
                return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.IncreasingZ;
            }
            else if ((endValue < startValue) && (startEnum == GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.Z))
            {
                return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.DecreasingZ;
            }
            // Reached when the shared axis is none of X, Y or Z.
            return GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.Undefined;
        }

        /// <summary>
        /// For each entry group, the group's curve is appended to intCurves and a list of that
        /// group's distinct faces is appended to the result. Index i of both lists belongs to the
        /// same group only if intCurves was empty on entry. When the group container is null, the
        /// result is empty and intCurves is left untouched.
        /// </summary>
        public static System.Collections.Generic.List<System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face>> IntersectPlaneSurfaces(System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Curve> intCurves, string curveNameBase, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, GALDALOR.Commons.SurfaceGeometry.PlaneObject startPlane, GALDALOR.Commons.SurfaceGeometry.PlaneObject endPlane, int nInternalPoints)
        {
            var facelist = new System.Collections.Generic.List<System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face>>();

            GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry entries;
            // The out-container overload requests surface normals and builds one curve per group
            // from plane, startPlane, endPlane and sortBy. It logs and rethrows on failure, so
            // exceptions propagate through this method.
            GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectPlaneSurfaces(curveNameBase, plane, surfaceList, sortBy, startPlane, endPlane, nInternalPoints, out entries);
            if (entries == null)
            {
                return facelist;
            }

            foreach (GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry entry in entries)
            {
                intCurves.Add(entry.Curve);
                facelist.Add(new System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face>());
                foreach (GALDALOR.Commons.SurfaceGeometry.FaceIntersectEntry fi in entry)
                {
                    // Faces are deduplicated per group with Contains, which uses the face type's
                    // equality. A face met by several entries of one group appears once in that
                    // group's list, but it can still appear in other groups' lists.
                    if (!facelist.Last<System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face>>().Contains(fi.Face))
                    {
                        facelist.Last<System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Face>>().Add(fi.Face);
                    }
                }
            }
            return facelist;
        }

        /// <summary>
        /// Convenience form with surface normals turned off.
        /// </summary>
        public static void IntersectPlaneSurfaces(GALDALOR.Commons.SurfaceGeometry.Curve curve, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, GALDALOR.Commons.SurfaceGeometry.PlaneObject startPlane, GALDALOR.Commons.SurfaceGeometry.PlaneObject endPlane, int nInternalPoints, out GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry entryList)
        {
            GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectPlaneSurfaces(curve, plane, surfaceList, sortBy, startPlane, endPlane, false, nInternalPoints, out entryList);
        }

        /// <summary>
        /// Single-curve core. Each accepted surface is intersected with the plane into a newly
        /// created intersection curve, and all face entries are merged into one list tied to the
        /// caller's curve. BuildIntersectionCurve then builds the curve from that list using sortBy
        /// and the start and end planes.
        /// </summary>
        public static void IntersectPlaneSurfaces(GALDALOR.Commons.SurfaceGeometry.Curve curve, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, GALDALOR.Commons.SurfaceGeometry.PlaneObject startPlane, GALDALOR.Commons.SurfaceGeometry.PlaneObject endPlane, bool computeSurfaceNormals, int nInternalPoints, out GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry entryList)
        {
            try
            {
                // entryList is assigned before the loop so that it is valid even when no surface
                // qualifies.
                entryList = new GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry(curve);

                var options = new SurfaceIntersectionOptions()
                {
                    ComputeSurfaceNormals = computeSurfaceNormals,
                    NumberOfInternalFacePoints = nInternalPoints
                };

                foreach (var surface in surfaceList)
                {
                    PlaneObject planeObject = surface as PlaneObject;
                    // Owner surfaces are never intersected here, and a PlaneObject surface is used
                    // only when it has a BoundaryCurve. The grouping core below applies the
                    // opposite rule to PlaneObject surfaces.
                    if (!surface.IsOwner &&
                        (planeObject == null || planeObject.BoundaryCurve != null))
                    {
                        // The radial and touching flags are discarded; only the face entries are
                        // kept.
                        var faceEntryList = surface.IntersectPlane(global::GALDALOR.Commons.SurfaceGeometry.Curve.CreateIntersectionCurve(), plane,
                                                                   options,
                                                                   out bool radial, out bool touching);
                        entryList.AddRange(faceEntryList);
                    }
                }

                // With no entries the method returns before building, so the curve keeps its
                // previous content and entryList stays empty.
                if (entryList.Count <= 0)
                {
                    return;
                }

                // ReturnExistingCurvesIfPossible keeps whatever value SurfaceIntersectionOptions
                // gives it, because the initializer above does not set it.
                entryList.BuildIntersectionCurve(sortBy, startPlane, endPlane, plane, false, false, false,
                                                 options.ReturnExistingCurvesIfPossible);
            }
            catch (System.Exception error)
            {
                // The failure is logged with the method name, entryList is replaced by an empty
                // list and the exception is rethrown. Out parameters write straight to the
                // caller's variable, so that variable holds the empty list while the exception
                // propagates.
                GALDALOR.Commons.Plugin.Service.LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), error);
                entryList = new GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry();
                throw;
            }
        }

        /// <summary>
        /// Grouping core shared by the public overloads. It accepts every non-PlaneObject surface
        /// and every PlaneObject surface without a BoundaryCurve, and owner surfaces only when
        /// allowIntersectingOwnerSurfaces is true. Each accepted surface is intersected with no
        /// starting curve, and the merged entries are split into groups by BuildEntryLists in
        /// sortBy order. It returns an empty container when nothing intersects and null on any
        /// exception, without logging.
        /// </summary>
        private static GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry IntersectPlaneSurfaces(string curveNameBase, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.IEnumerable<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, bool computeSurfaceNormalVectors, int nInternalPoints, bool allowIntersectingOwnerSurfaces = false)
        {
            try
            {
                var entryList = new GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry();
                var listIntersectionsGlobal = new GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry(null, curveNameBase);

                var options = new SurfaceIntersectionOptions()
                {
                    ComputeSurfaceNormals = computeSurfaceNormalVectors,
                    NumberOfInternalFacePoints = nInternalPoints
                };

                foreach (var surface in surfaceList)
                {
                    PlaneObject planeObject = surface as PlaneObject;
                    if((planeObject == null || planeObject.BoundaryCurve == null) &&
                        (!surface.IsOwner || allowIntersectingOwnerSurfaces))
                    {
                        var faceEntries = surface.IntersectPlane(null, plane, options,
                                                                 out bool radial, out bool touching);
                        entryList.AddRange(faceEntries);
                    }
                }

                // The empty container built before the loop, which holds a null entry list, is
                // returned here. Callers therefore see a count of 0 rather than null.
                if (!(entryList.Count > 0))
                {
                    return listIntersectionsGlobal;
                }

                // The merged entries are wrapped in a fresh container, and BuildEntryLists splits
                // them into groups. Curves are not built here; each caller builds them with its
                // own bounds.
                listIntersectionsGlobal = new GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry(
                    entryList, curveNameBase);

                listIntersectionsGlobal.BuildEntryLists(sortBy, false);

                return listIntersectionsGlobal;
            }
            catch (System.Exception)
            {
                // The exception is swallowed. Every caller of this private method in the class
                // checks for null, either explicitly or with a null-conditional count.
                return null;
            }
        }


        /// <summary>
        /// Group-returning overload bounded by planes. It requests surface normals, and when groups
        /// exist BuildIntersectionCurves builds a curve for each group from plane, startPlane,
        /// endPlane and sortBy. On failure it logs, sets the out container to an empty one and
        /// rethrows.
        /// </summary>
        public static void IntersectPlaneSurfaces(string curveNameBase, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, GALDALOR.Commons.SurfaceGeometry.PlaneObject startPlane, GALDALOR.Commons.SurfaceGeometry.PlaneObject endPlane, int nInternalPoints, out GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry listIntersectionsGlobal)
        {
            try
            {
                // If the core swallowed an exception (null) or found nothing (count 0), the method
                // returns without building curves, and the out value stays null or empty.
                listIntersectionsGlobal = IntersectPlaneSurfaces(curveNameBase, plane, surfaceList, sortBy, true, nInternalPoints);
                if ((listIntersectionsGlobal == null) || (listIntersectionsGlobal.Count == 0))
                {
                    return;
                }
                listIntersectionsGlobal.BuildIntersectionCurves(plane, startPlane, endPlane, sortBy, false, false, true);
            }
            catch (System.Exception error)
            {
                GALDALOR.Commons.Plugin.Service.LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), error);
                listIntersectionsGlobal = new GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry(new GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry(), curveNameBase);
                throw;
            }
        }

        /// <summary>
        /// Curve-bounded counterpart of the plane-bounded overload. It accepts any enumerable of
        /// surfaces and always requests surface normals.
        /// </summary>
        public static void IntersectPlaneSurfaces(string curveNameBase, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.IEnumerable<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, GALDALOR.Commons.SurfaceGeometry.Curve startCurve, GALDALOR.Commons.SurfaceGeometry.Curve endCurve, int nInternalPoints, out GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry listIntersectionsGlobal)
        {
            IntersectPlaneSurfaces(curveNameBase, plane, surfaceList, sortBy, startCurve, endCurve, nInternalPoints, true, out listIntersectionsGlobal);
        }

        /// <summary>
        /// Returns the built curves in group order, one per group, each segmented with
        /// CreateCurveSegments before it is handed back. The out container from the private
        /// overload is used only to reach those curves.
        /// </summary>
        public static System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Curve> IntersectPlaneSurfaces(string curveNameBase, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, GALDALOR.Commons.SurfaceGeometry.Curve startCurve, GALDALOR.Commons.SurfaceGeometry.Curve endCurve, int nInternalPoints, bool computeSurfaceNormalVectors)
        {
            GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectPlaneSurfaces(curveNameBase, plane, surfaceList, sortBy, startCurve, endCurve, nInternalPoints, true, out GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry listIntersectionsGlobal);
            var retVal = new System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Curve>();
            foreach (GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry entry in listIntersectionsGlobal)
            {
                entry.Curve.CreateCurveSegments();
                retVal.Add(entry.Curve);
            }
            return retVal;
        }

        /// <summary>
        /// Private worker for the curve-bounded overloads, following the same flow as the
        /// plane-bounded one: group the entries, stop on null or empty, then run
        /// BuildIntersectionCurves with startCurve and endCurve. A failure is logged, the out
        /// container is reset to an empty one and the exception is rethrown.
        /// </summary>
        private static void IntersectPlaneSurfaces(string curveNameBase, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.IEnumerable<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, GALDALOR.Commons.SurfaceGeometry.Curve startCurve, GALDALOR.Commons.SurfaceGeometry.Curve endCurve, int nInternalPoints, bool computeSurfaceNormalVectors, out GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry listIntersectionsGlobal)
        {
            try
            {
                listIntersectionsGlobal = IntersectPlaneSurfaces(curveNameBase, plane, surfaceList, sortBy,
                                                                 computeSurfaceNormalVectors, nInternalPoints);
                if ((listIntersectionsGlobal == null) || (listIntersectionsGlobal.Count == 0))
                {
                    return;
                }
                listIntersectionsGlobal.BuildIntersectionCurves(plane, startCurve, endCurve, sortBy, false, false, true);
            }
            catch (System.Exception error)
            {
                GALDALOR.Commons.Plugin.Service.LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), error);
                listIntersectionsGlobal = new GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry(new GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry(), curveNameBase);
                throw;
            }
        }

        /// <summary>
        /// Intersects without start or end bounds, segments each group's curve and records in
        /// segments the surface properties behind every segment; the curves are returned in group
        /// order. The null bounds resolve to the curve-bounded overload because surfaceList is
        /// typed as an IEnumerable, which the List-only plane-bounded overload cannot take.
        /// </summary>
        public static System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Curve> IntersectPlaneSurfacesSplitAtFunctionTypeChange(string curveNameBase, GALDALOR.Commons.SurfaceGeometry.PlaneObject plane, System.Collections.Generic.IEnumerable<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion sortBy, int numInternalPoints, out System.Collections.Generic.Dictionary<GALDALOR.Commons.SurfaceGeometry.CurveSegment, GALDALOR.Commons.SurfaceGeometry.CurveSegmentSurfaceInfo> segments, out GALDALOR.Commons.SurfaceGeometry.ListListFaceIntersectEntry listIntersectionsGlobal)
        {
            try
            {
                IntersectPlaneSurfaces(curveNameBase, plane, surfaceList, sortBy, null, null, numInternalPoints, out listIntersectionsGlobal);
                var retVal = new System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Curve>();
                segments = new System.Collections.Generic.Dictionary<CurveSegment, CurveSegmentSurfaceInfo>();
                // The out container is null when the core swallowed an exception; an empty curve
                // list and an empty dictionary are then returned.
                if (listIntersectionsGlobal != null)
                {
                    foreach (ListFaceIntersectEntry entries in listIntersectionsGlobal)
                    {
                        // Segments must exist before the split, because
                        // SplitCurveAtFunctionTypeChange walks entries.Curve.Segments.
                        entries.Curve.CreateCurveSegments();
                        SplitCurveAtFunctionTypeChange(entries, segments);
                        retVal.Add(entries.Curve);
                    }
                }
                return retVal;
            }
            catch (System.Exception error)
            {
                GALDALOR.Commons.Plugin.Service.LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), error);
                throw;
            }
        }


        /// <summary>
        /// Walks the curve's segments in order and maps each one to a CurveSegmentSurfaceInfo taken
        /// from the last entry at the segment's start point. A segment whose lookup yields no
        /// surface inherits the previous segment's info, and segments before the first match get no
        /// key. Example: if only s1 and s3 of segments s1, s2, s3 find a surface, s2 gets the same
        /// info object as s1. Dictionary.Add throws if a segment is already a key.
        /// </summary>
        private static void SplitCurveAtFunctionTypeChange(ListFaceIntersectEntry entries, System.Collections.Generic.Dictionary<GALDALOR.Commons.SurfaceGeometry.CurveSegment, GALDALOR.Commons.SurfaceGeometry.CurveSegmentSurfaceInfo> segments)
        {
            GALDALOR.Commons.SurfaceGeometry.CurveSegmentSurfaceInfo previusSurfaceInfo = null;
            foreach (var segment in entries.Curve.Segments)
            {
                GALDALOR.Commons.SurfaceGeometry.FaceIntersectEntry entry = entries.FindLastEntryAtPointInSortedEntryList(segment.StartPoint);
                // The null-conditional chain handles a missing entry, face or surface in the same
                // way.
                if (entry?.Face?.Surface != null)
                {
                    var info = new GALDALOR.Commons.SurfaceGeometry.CurveSegmentSurfaceInfo
                    {
                        FunctionType = entry.Face.Surface.FunctionType,
                        FunctionTypeLevel2 = entry.Face.Surface.FunctionTypeLevel2,
                        IsWaterTight = entry.Face.Surface.IsWaterTight
                    };
                    segments.Add(segment, info);
                    // The same instance is reused for the following segments that inherit it, so
                    // those dictionary values share one object.
                    previusSurfaceInfo = info;
                }
                else if (previusSurfaceInfo != null)
                {
                    segments.Add(segment, previusSurfaceInfo);
                }
            }
        }

        /// <summary>
        /// Returns only the points of the two-plane intersection. The result is null when the first
        /// plane misses every surface and empty when the second plane misses.
        /// </summary>
        public static System.Collections.Generic.List<CurvePoint> IntersectSurfacesWithTwoPlanes(System.Collections.Generic.IEnumerable<Surface> surfaceList, PlaneObject intersectionPlane1, PlaneObject intersectionPlane2)
        {
            var tupleList = IntersectSurfacesWithTwoPlanes_WithFaceInfo(surfaceList, intersectionPlane1, intersectionPlane2);
            return tupleList?.Select(a => a.Item1).ToList();
        }

        /// <summary>
        /// Cuts all surfaces, owner surfaces included, with the first plane, without sorting,
        /// normals or internal points. Each resulting group is then intersected with the second
        /// plane through IntersectEntriesPlane, which gives points paired with the face each came
        /// from. The pairs of all groups are concatenated in group order.
        /// </summary>
        public static System.Collections.Generic.List<System.Tuple<CurvePoint, Face>> IntersectSurfacesWithTwoPlanes_WithFaceInfo(System.Collections.Generic.IEnumerable<GALDALOR.Commons.SurfaceGeometry.Surface> surfaceList, GALDALOR.Commons.SurfaceGeometry.PlaneObject intersectionPlane1, GALDALOR.Commons.SurfaceGeometry.PlaneObject intersectionPlane2)
        {
            var listlistentry = GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectPlaneSurfaces("", intersectionPlane1, surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.Undefined,
                                                                                                   false, 0, true);
            // A null container (a swallowed exception) and an empty one both give null.
            if ((listlistentry == null) || (listlistentry.Count == 0))
            {
                return null;
            }
            var retVal = new System.Collections.Generic.List<System.Tuple<GALDALOR.Commons.SurfaceGeometry.CurvePoint, GALDALOR.Commons.SurfaceGeometry.Face>>();
            foreach (GALDALOR.Commons.SurfaceGeometry.ListFaceIntersectEntry intersectionsLocal in listlistentry)
            {
                var planePoints = intersectionsLocal.IntersectEntriesPlane(intersectionPlane2);
                if (planePoints?.Count > 0)
                {
                    retVal.AddRange(planePoints);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Wraps the single surface in a list; the result is the same as for the multi-surface
        /// form.
        /// </summary>
        public static System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.CurvePoint> IntersectSurfaceWithTwoPlanes(GALDALOR.Commons.SurfaceGeometry.Surface surface, GALDALOR.Commons.SurfaceGeometry.PlaneObject intersectionPlane1, GALDALOR.Commons.SurfaceGeometry.PlaneObject intersectionPlane2)
        {
            return GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectSurfacesWithTwoPlanes(new System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.Surface> { surface }, intersectionPlane1, intersectionPlane2);
        }

        /// <summary>
        /// Intersects the surfaces with the first plane once; owner surfaces are excluded here. For
        /// each requested value on intersectionAxis2, every group is intersected with the plane at
        /// that value and the points are stored under the value. Values that yield no points get no
        /// key, repeated values are computed once, and an empty dictionary comes back when the
        /// first plane misses. Example: values {1, 1, 2} where only 2 hits give the single key 2.
        /// </summary>
        public static System.Collections.Generic.Dictionary<System.Double, System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.CurvePoint>> GetPointsAlongSurfacePlaneIntersection(System.Collections.Generic.IEnumerable<Surface> surfaceList, PlaneObject intersectionPlane1, EnumCoordinate intersectionAxis2, System.Collections.Generic.IEnumerable<double> intersectionValues2)
        {
            var entries = GALDALOR.Commons.SurfaceGeometry.IntersectHelper.IntersectPlaneSurfaces("", intersectionPlane1, surfaceList, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.Undefined,
                                                                                               false,0);
            var retVal = new System.Collections.Generic.Dictionary<double, System.Collections.Generic.List<CurvePoint>>();
            if (entries?.Count > 0)
            {
                foreach (System.Double pos2 in intersectionValues2)
                {
                    // The first occurrence of a value fills its key; later duplicates skip the
                    // inner loop.
                    if (!retVal.ContainsKey(pos2))
                    {
                        foreach (ListFaceIntersectEntry entry in entries)
                        {
                            // A new PlaneObject is built for every pair of group and value, and
                            // only the point half of each pair is kept.
                            System.Collections.Generic.List<CurvePoint> points = entry.IntersectEntriesPlane(new GALDALOR.Commons.SurfaceGeometry.PlaneObject(intersectionAxis2, pos2)).Select(a => a.Item1).ToList();
                            // Points from later groups are appended to the list already stored for
                            // the value.
                            if ((points.Count > 0) && retVal.ContainsKey(pos2))
                            {
                                retVal[pos2].AddRange(points);
                            }
                            else if (points.Count > 0)
                            {
                                retVal.Add(pos2, points);
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Finds one root of f in [xLow, xHigh]. If the end values have the same strict sign, an
        /// end with |f| below tol is returned as the root. Otherwise the result is false, and with
        /// setRootToNearestIfNoSolution root is set to the end with the smaller |f|. Example: f(x)
        /// = x - 1 on [2, 3] gives end values 1 and 2, so there is no bracket, the result is false
        /// and root may become 2.
        /// </summary>
        public static bool FindRoot(System.Func<System.Double, System.Double> f, System.Double xLow, System.Double xHigh, System.Double tol, out System.Double root, bool forceUseFTolerance = false, bool setRootToNearestIfNoSolution = false)
        {
            root = 0;
            var minval = f.Invoke(xLow);
            var maxval = f.Invoke(xHigh);
            // The comparisons are strict, so an end value of exactly zero does not count as the
            // same sign and the solver is tried.
            if (((minval > 0) && (maxval > 0)) ||
                ((minval < 0) && (maxval < 0)))
            {
                if (System.Math.Abs(minval) < tol)
                {
                    root = xLow;
                    return true;
                }
                else if (System.Math.Abs(maxval) < tol)
                {
                    root = xHigh;
                    return true;
                }
                else if (setRootToNearestIfNoSolution)
                {
                    root = System.Math.Abs(minval) < System.Math.Abs(maxval) ? xLow : xHigh;
                }
                return false;
            }
            // Brent's method runs with tol as its tolerance. Any exception it throws is handled by
            // the catch with the same end-point checks as the no-bracket case.
            var solver = new Weldetec.Mathlib.BrentRootFindingMethod();
            try
            {
                root = solver.FindRoot(f, xLow, xHigh, tol);
                // With forceUseFTolerance the Brent root must also satisfy |f(root)| <= tol. If it
                // does not, EquationSolver retries with ToleranceF set to the original tol and an
                // x tolerance of tol squared, but at least 1e-16. ToleranceF is assigned before
                // tol is changed, so it keeps the original value: tol 1e-4 gives ToleranceF 1e-4
                // and x tolerance 1e-8. The retry's result is returned as true without another
                // check.
                if (forceUseFTolerance && System.Math.Abs(f.Invoke(root)) > tol)
                {
                    var solver2 = new GALDALOR.Commons.Mathematics.EquationSolver();
                    solver2.ToleranceF = tol;
                    tol = System.Math.Max(tol * tol, 0.00000000000000010);
                    root = solver2.FindRoot(f, xLow, xHigh, 0.05, tol);
                }
            }
            catch
            {
                if (System.Math.Abs(minval) < tol)
                {
                    root = xLow;
                    return true;
                }
                else if (System.Math.Abs(maxval) < tol)
                {
                    root = xHigh;
                    return true;
                }
                else if (setRootToNearestIfNoSolution)
                {
                    root = System.Math.Abs(minval) < System.Math.Abs(maxval) ? xLow : xHigh;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects all roots in [xLow, xHigh] with EquationSolver, using numberOfSearchIntervals
        /// bracketing steps. Results that are NaN, infinite, or have |f| of 0.01 or more are
        /// dropped; that 0.01 limit is fixed and independent of tol. Ends with |f| below tol are
        /// then offered to the list through AddIfValueNotExisting, and the method returns whether
        /// any root remains.
        /// </summary>
        public static bool FindRoots(System.Func<System.Double, System.Double> f, System.Double xLow, System.Double xHigh, System.Double tol, out System.Collections.Generic.List<System.Double> roots, int numberOfSearchIntervals = 20)
        {
            try
            {
                var solver = new GALDALOR.Commons.Mathematics.EquationSolver()
                {
                    NumberOfBracketingSteps = numberOfSearchIntervals
                };
                var retVal = solver.FindRoots(f, xLow, xHigh, 0.05, tol);
                roots = retVal.Where(r => !Double.IsNaN(r) && !Double.IsInfinity(r) && System.Math.Abs(f.Invoke(r)) < 0.01).ToList();
            }
            catch
            {
                // A solver exception leaves an empty list, but the end checks below still run, so
                // roots at xLow or xHigh can still be reported.
                roots = new List<System.Double>();
            }
            if (System.Math.Abs(f.Invoke(xLow)) < tol)
            {
                roots.AddIfValueNotExisting(xLow);
            }
            if (System.Math.Abs(f.Invoke(xHigh)) < tol)
            {
                roots.AddIfValueNotExisting(xHigh);
            }
            return roots.Count > 0;
        }

        // This struct is used by NewtonIteration2D(Func<double, double, FunctionAndDerivativeValues> F, .....
        public struct FunctionAndDerivativeValues
        {
            /// <summary>
            /// Value of the two-component function at the evaluation point.
            /// </summary>
            public Point2D F;
            /// <summary>
            /// Jacobian at the same point. The Newton solver reads _matrix[i, j] as the derivative
            /// of component i with respect to variable j.
            /// </summary>
            public MatrixSquare2D Df;
        }

        // The function 'NewtonIteration2D' is used to find roots of the two variable equation:
        // F(x,y) = [0, 0] -> [x, y], where F(x,y) = [f1(x,y), f2(x,y)]
        // It relies on a function 'F' that returns the value of F of type: 'Point2D', and a function 'J' that return the jacobian matrix of F, J(x,y)
        // The root is found by doing max 30 iterations, each solving the linear 2x2 system J * d = F and subtracting d from the current point,
        // which is kept inside [xLow, xHigh] x [yLow, yHigh].

        private static bool NewtonIteration2D(System.Func<System.Double, System.Double, Point2D> F, System.Func<System.Double, System.Double, MatrixSquare2D> J, System.Double xLow, System.Double xHigh,
                                              System.Double yLow, System.Double yHigh, System.Double xStart, System.Double yStart, double tolSquared, out System.Double rootX, out System.Double rootY, out double distanceSquaredToZero)
        {
            // The outputs start at 0 and Double.MaxValue, and the root and residual are
            // overwritten at the top of each iteration. After a failure they therefore describe
            // the last point checked before the failing step, not the final clamped point.
            rootX = 0;
            rootY = 0;
            distanceSquaredToZero = Double.MaxValue;

            System.Double u1old = xStart;
            System.Double u2old = yStart;
            var vector2D = F.Invoke(u1old, u2old);
            System.Double v1 = vector2D.X;
            System.Double v2 = vector2D.Y;

            for (int i = 0; i < 30; i++)
            {
                // The test uses the residual at the current point, before any step. tolSquared is
                // compared with the squared length of F, so a tolerance of 1e-3 means tolSquared
                // 1e-6.
                distanceSquaredToZero = v1 * v1 + v2 * v2; // A measure of how close the function value is to zero
                rootX = u1old;
                rootY = u2old;
                if (distanceSquaredToZero < tolSquared)
                {
                    rootX = u1old;
                    rootY = u2old;
                    return true;
                }
                System.Double f1u1 = v1;
                System.Double f2u2 = v2;
                System.Double xold = u2old;
                System.Double xuold = u1old;
                
                double[,] mat = J.Invoke(u1old, u2old)._matrix;

                System.Double Df11 = mat[0, 0];
                System.Double Df12 = mat[0, 1];
                System.Double Df21 = mat[1, 0];
                System.Double Df22 = mat[1, 1];

                // A near-singular Jacobian, with |det| below 1e-10, ends the search with false
                // instead of dividing by a tiny pivot.
                System.Double D = Df11 * Df22 - Df12 * Df21;
                if (System.Math.Abs(D) < 0.000000000100)
                {
                    return false;
                }
                System.Double fx2, fx1;
                // Solves J * d = F by elimination. With Df11 near zero, the first row reduces to
                // Df12 * d2 = F1; the nonzero determinant makes Df12 and Df21 nonzero there, so d2
                // and then d1 from the second row are defined. Otherwise d2 comes from the reduced
                // coefficient Df22 - Df21 * Df12 / Df11. Example: F = (x - 1, y - 2), J the
                // identity, start (0, 0): F = (-1, -2), d2 = -2, d1 = -1, and the step lands on
                // (1, 2).
                if (System.Math.Abs(Df11) < Tolerance.Default)
                {
                    fx2 = v1 / Df12;
                    fx1 = (v2 - Df22 * fx2) / Df21;
                }
                else
                {
                    fx2 = (f2u2 - Df21 * f1u1 / Df11) / (Df22 - Df21 * Df12 / Df11);
                    fx1 = (f1u1 - Df12 * fx2) / Df11;
                }
                u1old -= fx1;
                u2old -= fx2;
                // Each coordinate is clamped to its interval after the step, so every evaluation
                // after the start lies inside the box.
                if (u1old > xHigh)
                {
                    u1old = xHigh;
                }
                else if (u1old < xLow)
                {
                    u1old = xLow;
                }
                if (u2old > yHigh)
                {
                    u2old = yHigh;
                }
                else if (u2old < yLow)
                {
                    u2old = yLow;
                }
                // When clamping or a tiny step leaves both coordinates within Tolerance.Progress
                // of their old values, the iteration has stalled. It then accepts the new point if
                // the residual measured before the step is below 100 * tolSquared, which is within
                // ten times the tolerance in distance; otherwise it returns false.
                if (System.Math.Abs(u2old - xold) < Tolerance.Progress && System.Math.Abs(u1old - xuold) < Tolerance.Progress)
                {
                    if (distanceSquaredToZero < tolSquared * 100)
                    {
                        rootX = u1old;
                        rootY = u2old;
                        return true;
                    }
                    return false;
                }
                var vector2D2 = F.Invoke(u1old, u2old);
                v1 = vector2D2.X;
                v2 = vector2D2.Y;
            }
            return false;
        }

        /// <summary>
        /// Shrinks the box [xLow, xHigh] x [yLow, yHigh] towards a root for at most 30 rounds. Each
        /// round checks the min and max corners for a root, takes the centre, computes the Newton
        /// step there from J, and moves one side of each interval to the centre by the sign of that
        /// step. Example: u range [0, 1] with a negative u step at centre 0.5 becomes [0.5, 1]. A
        /// box that has collapsed below Tolerance.Progress in both directions is also accepted.
        /// </summary>
        private static bool BisectionIteration2D(System.Func<System.Double, System.Double, Point2D> F, System.Func<System.Double, System.Double, MatrixSquare2D> J, System.Double xLow,
                                                 System.Double xHigh, System.Double yLow, System.Double yHigh, double tolSquared, out System.Double rootX, out System.Double rootY)
        {
            rootX = 0;
            rootY = 0;

            System.Double u1min = xLow;
            System.Double u2min = yLow;
            System.Double u1max = xHigh;
            System.Double u2max = yHigh;
            var vectorLow = F.Invoke(u1min, u2min);
            var vectorHigh = F.Invoke(u1max, u2max);

            System.Double v11min = vectorLow.X;
            System.Double v21min = vectorLow.Y;
            System.Double v12max = vectorHigh.X;
            System.Double v22max = vectorHigh.Y;

            int index = 0;

            bool useOldValues = false;
            double um = 0;
            double vm = 0;
            do
            {
                index++;

                Point2D vm1 = null;
                {
                    if (!useOldValues)
                    {
                        double distSqr = v11min * v11min + v21min * v21min;
                        rootX = u1min;
                        rootY = u2min;
                        if (distSqr < tolSquared)
                        {
                            rootX = u1min;
                            rootY = u2min;
                            return true;
                        }
                        else if (v12max * v12max + v22max * v22max < tolSquared)
                        {
                            rootX = u1max;
                            rootY = u2max;
                            return true;
                        }
                        else if (System.Math.Abs(u1min - u1max) < Tolerance.Progress && System.Math.Abs(u2min - u2max) < Tolerance.Progress)
                        {
                            // A collapsed box is accepted without a residual test, and rootX and
                            // rootY hold the min corner set just above.
                            return true;
                        }

                        um = (u1min + u1max) / 2;
                        vm = (u2min + u2max) / 2;

                        //Enforce boundary
                        if (um > xHigh)
                        {
                            um = xHigh;
                        }
                        else if (um < xLow)
                        {
                            um = xLow;
                        }

                        //Enforce boundary
                        if (vm > yHigh)
                        {
                            vm = yHigh;
                        }
                        else if (vm < yLow)
                        {
                            vm = yLow;
                        }
                        // F at the centre feeds the Newton step below.
                        vm1 = F.Invoke(um, vm);
                    }
                    else
                    {
                        vm1 = F.Invoke(um, vm);
                        double distSqr = vm1.X * vm1.X + vm1.Y * vm1.Y;
                        rootX = um;
                        rootY = vm;
                        if (distSqr < tolSquared)
                        {
                            rootX = um;
                            rootY = vm;
                            return true;
                        }
                    }

                    double f1um = vm1.X;
                    double f2vm = vm1.Y;

                    double[,] mat = J.Invoke(um, vm)._matrix;
                    double Df11 = mat[0, 0];
                    double Df12 = mat[0, 1];
                    double Df21 = mat[1, 0];
                    double Df22 = mat[1, 1];

                    // A singular Jacobian at the centre ends the search with false.
                    double D = Df11 * Df22 - Df12 * Df21;
                    if (System.Math.Abs(D) < 0.00000000010)
                    {
                        return false;
                    }

                    double vmd, umd;
                    if (System.Math.Abs(Df11) < Tolerance.Default)
                    {
                        vmd = f1um / Df12;
                        umd = (f2vm - Df22 * vmd) / Df21;
                    }
                    else
                    {
                        vmd = (f2vm - Df21 * f1um / Df11) / (Df22 - Df21 * Df12 / Df11);
                        umd = (f1um - Df12 * vmd) / Df11;
                    }

                    // The Newton estimate is u - umd, so a negative umd points to a larger u and
                    // raises the lower bound; otherwise the upper bound drops to the centre.
                    if (umd < 0)
                    {
                        u1min = um;
                    }
                    else
                    {
                        u1max = um;
                    }

                    // The swap keeps u1min no greater than u1max; the same is done for the v
                    // interval below.
                    if (u1min > u1max)
                    {
                        double tmp = u1min;
                        u1min = u1max;
                        u1max = tmp;
                    }

                    if (vmd < 0)
                    {
                        u2min = vm;
                    }
                    else
                    {
                        u2max = vm;
                    }

                    if (u2min > u2max)
                    {
                        double tmp2 = u2min;
                        u2min = u2max;
                        u2max = tmp2;
                    }

                    // Both new corners are evaluated for the next round's corner checks. Each
                    // round costs three F calls (centre and two corners) and one Jacobian.
                    var vectorLowCalc = F.Invoke(u1min, u2min);
                    var vectorHighCalc = F.Invoke(u1max, u2max);

                    v11min = vectorLowCalc.X;
                    v21min = vectorLowCalc.Y;
                    v12max = vectorHighCalc.X;
                    v22max = vectorHighCalc.Y;
                } 
            } while (index < 30);
            return false;
        }

        /// <summary>
        /// Newton solver for functions that return value and Jacobian together, so each iteration
        /// makes one F call. It takes at most 30 steps from (xStart, yStart) and clamps each
        /// coordinate to its interval. It returns false on a near-singular Jacobian or as soon as a
        /// step moves neither coordinate by Tolerance.Progress; unlike the separate-Jacobian
        /// version, a stall is never accepted. rootX and rootY stay 0 unless a root is found.
        /// </summary>
        private static bool NewtonIteration2D(System.Func<System.Double, System.Double, IntersectHelper.FunctionAndDerivativeValues> F, System.Double xLow, System.Double xHigh, System.Double yLow, System.Double yHigh, System.Double xStart, System.Double yStart, System.Double tolSquared, out System.Double rootX, out System.Double rootY)
        {
            rootX = 0;
            rootY = 0;

            System.Double u1old = xStart;
            System.Double u2old = yStart;
            var retStruct = F.Invoke(u1old, u2old);
            System.Double v1 = retStruct.F.X;
            System.Double v2 = retStruct.F.Y;

            for (int i = 0; i < 30; i++)
            {
                if (v1 * v1 + v2 * v2 < tolSquared)
                {
                    rootX = u1old;
                    rootY = u2old;
                    return true;
                }
                System.Double f1u1 = v1;
                System.Double f2u2 = v2;
                System.Double xold = u2old;
                System.Double xuold = u1old;

                // The Jacobian comes from the same F call as the residual, so both belong to the
                // current point.
                double[,] mat = retStruct.Df._matrix;
                System.Double Df11 = mat[0, 0];
                System.Double Df12 = mat[0, 1];
                System.Double Df21 = mat[1, 0];
                System.Double Df22 = mat[1, 1];

                System.Double D = Df11 * Df22 - Df12 * Df21;
                if (System.Math.Abs(D) < 0.000000000100)
                {
                    return false;
                }
                System.Double fx2, fx1;
                if (System.Math.Abs(Df11) < Tolerance.Default)
                {
                    fx2 = v1 / Df12;
                    fx1 = (v2 - Df22 * fx2) / Df21;
                }
                else
                {
                    fx2 = (f2u2 - Df21 * f1u1 / Df11) / (Df22 - Df21 * Df12 / Df11);
                    fx1 = (f1u1 - Df12 * fx2) / Df11;
                }

                u1old -= fx1;
                u2old -= fx2;

                if (u1old > xHigh)
                {
                    u1old = xHigh;
                }
                else if (u1old < xLow)
                {
                    u1old = xLow;
                }
                if (u2old > yHigh)
                {
                    u2old = yHigh;
                }
                else if (u2old < yLow)
                {
                    u2old = yLow;
                }
                // A stalled step fails at once, even when the residual is close to tolerance.
                if (System.Math.Abs(u2old - xold) < Tolerance.Progress && System.Math.Abs(u1old - xuold) < Tolerance.Progress)
                {
                    return false;
                }
                retStruct = F.Invoke(u1old, u2old);
                v1 = retStruct.F.X;
                v2 = retStruct.F.Y;
            }
            return false;
        }

        // Estimate Jacobian matrix numerically
        // The function 'EstimatedJacobian' does a finite differences approach, 'dF/dr = (F(r+h) - F(r-h)) / ((r+h) - (r-h))', where 'r' is the current point and 'h' is a small increment.
        // The evaluation points 'r-h' and 'r+h' are kept inside [xLow, xHigh] and [yLow, yHigh].

        private static MatrixSquare2D EstimatedJacobian(Func<double, System.Double, Point2D> f, double xCurrent, double yCurrent,
            double xLow, double xHigh, double yLow, double yHigh, double h)
        {
            // The step is clipped to the box, so at an edge the difference becomes one-sided and
            // the divisor shrinks. Example: xCurrent 0 with xLow 0 and h 0.01 evaluates f at x = 0
            // and x = 0.01 and divides by 0.01 instead of 0.02.
            xLow = System.Math.Max(xLow, xCurrent - h);
            xHigh = System.Math.Min(xHigh, xCurrent + h);

            yLow = System.Math.Max(yLow, yCurrent - h);
            yHigh = System.Math.Min(yHigh, yCurrent + h);

            // v1 holds the partial derivative of F along x and v2 along y; each estimate costs
            // four calls of f.
            Vector2D v1 = (f.Invoke(xHigh, yCurrent) - f.Invoke(xLow, yCurrent)) / (xHigh - xLow);
            Vector2D v2 = (f.Invoke(xCurrent, yHigh) - f.Invoke(xCurrent, yLow)) / (yHigh - yLow);

            // The entries follow the argument order that NewtonIteration2DNew uses for its tangent
            // columns, so row 0 holds the first components of both partial derivatives and row 1
            // the second components.
            return new MatrixSquare2D(v1.X, v2.X, v1.Y, v2.Y);
        }

        /// <summary>
        /// Newton with a central-difference Jacobian of step 0.01. The lambda captures the box
        /// bounds, so every estimate stays inside them.
        /// </summary>
        private static bool NewtonIteration2D(Func<System.Double, System.Double, Point2D> F, System.Double xLow, System.Double xHigh, System.Double yLow, System.Double yHigh, System.Double xStart,
                                              System.Double yStart, System.Double tolSquared, out System.Double rootX, out System.Double rootY, out double distanceSquaredToZero)
        {
            return NewtonIteration2D(F, (x, y) => EstimatedJacobian(F, x, y, xLow, xHigh, yLow, yHigh, 0.01), xLow, xHigh, yLow, yHigh, xStart, yStart, tolSquared, out rootX, out rootY, out distanceSquaredToZero);
        }

        /// <summary>
        /// Finds a parameter u on segment1 and v on segment2 whose points coincide in the 2D plane
        /// chosen by intersectionSpace, by solving P1(u) - P2(v) = 0. The Jacobian columns are
        /// segment1's projected tangent and the negated tangent of segment2. A point within
        /// tolerance is still refined while the last step cut the squared distance by more than a
        /// factor of ten. The result is false on a singular Jacobian, on a stall without such
        /// progress, or when 30 steps end outside tolerance.
        /// </summary>
        private static bool NewtonIteration2D(GALDALOR.Commons.SurfaceGeometry.CurveSegment segment1, GALDALOR.Commons.SurfaceGeometry.CurveSegment segment2,
                                                      GALDALOR.Commons.SurfaceGeometry.EnumProjection intersectionSpace, 
                                                      System.Double xLow, System.Double xHigh,
                                                      System.Double yLow, System.Double yHigh, System.Double xStart, System.Double yStart, double tolSquared,
                                                      out System.Double rootX, out System.Double rootY)
        {
            rootX = 0;
            rootY = 0;

            System.Double u1old = xStart;
            System.Double u2old = yStart;

            Point3D v1 = segment1.GetPointProjected(u1old);
            Point3D v2 = segment2.GetPointProjected(u2old);

            System.Double v1X;
            System.Double v1Y;
            GetPoint2D(v1, intersectionSpace, out v1X, out v1Y);

            System.Double v2X;
            System.Double v2Y;
            GetPoint2D(v2, intersectionSpace, out v2X, out v2Y);
            System.Double f1u1 = v1X - v2X;
            System.Double f2u2 = v1Y - v2Y;
            // prevDistSq starts equal to the first residual, so in the first round the ratio is 1
            // and no step counts as significant.
            System.Double prevDistSq = f1u1 * f1u1 + f2u2 * f2u2;
            System.Double innerDistSq = prevDistSq;

            for (int i = 0; i < 30; i++)
            {
                innerDistSq = f1u1 * f1u1 + f2u2 * f2u2;
                // Example: a squared distance falling from 1e-6 to 5e-8 gives a ratio of 0.05, so
                // the point is improved once more even with tolSquared 1e-7. A zero residual never
                // counts as significant, so an exact hit is accepted at once.
                bool isLastStepSignificant = innerDistSq / prevDistSq < 0.1 && innerDistSq > 0;
                if (innerDistSq < tolSquared && !isLastStepSignificant)
                {
                    rootX = u1old;
                    rootY = u2old;
                    return true;
                }

                prevDistSq = innerDistSq;

                System.Double xold = u2old;
                System.Double xuold = u1old;

                var vec1 = segment1.GetDirectionVector2D(u1old, v1, intersectionSpace);
                var vec2 = segment2.GetDirectionVector2D(u2old, v2, intersectionSpace);

                // The derivative of P1(u) - P2(v) along u is segment1's tangent and along v is
                // minus segment2's tangent, each taken in 2D in the projection plane.
                System.Double Df11 = vec1.X;
                System.Double Df12 = -vec2.X;
                System.Double Df21 = vec1.Y;
                System.Double Df22 = -vec2.Y;

                System.Double D = Df11 * Df22 - Df12 * Df21;
                if (System.Math.Abs(D) < 0.000000000100)
                {
                    return false;
                }
                System.Double fx2, fx1;
                if (System.Math.Abs(Df11) < Tolerance.Default)
                {
                    fx2 = f1u1 / Df12;
                    fx1 = (f2u2 - Df22 * fx2) / Df21;
                }
                else
                {
                    fx2 = (f2u2 - Df21 * f1u1 / Df11) / (Df22 - Df21 * Df12 / Df11);
                    fx1 = (f1u1 - Df12 * fx2) / Df11;
                }
                u1old -= fx1;
                u2old -= fx2;

                if (u1old > xHigh)
                {
                    u1old = xHigh;
                }
                else if (u1old < xLow)
                {
                    u1old = xLow;
                }
                if (u2old > yHigh)
                {
                    u2old = yHigh;
                }
                else if (u2old < yLow)
                {
                    u2old = yLow;
                }
                // A stall ends with false unless the last step was significant; in that case
                // iteration continues from the barely moved point.
                if (System.Math.Abs(u2old - xold) < Tolerance.Progress && System.Math.Abs(u1old - xuold) < Tolerance.Progress)
                {
                    if(!isLastStepSignificant)
                    {
                        return false;
                    }
                }

                v1 = segment1.GetPointProjected(u1old);
                v2 = segment2.GetPointProjected(u2old);
                GetPoint2D(v1, intersectionSpace, out v1X, out v1Y);
                GetPoint2D(v2, intersectionSpace, out v2X, out v2Y);
                f1u1 = v1X - v2X;
                f2u2 = v1Y - v2Y;
            }

            // After 30 rounds, innerDistSq is the residual measured at the start of the final
            // round, before its step. The final point is returned when that residual is within
            // tolerance.
            if (innerDistSq < tolSquared)
            {
                rootX = u1old;
                rootY = u2old;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Public form of the segment intersection. One lambda builds both the residual and the
        /// tangent Jacobian, and the combined-value Newton solver runs on it, so there is no
        /// significant-step refinement and any stall fails.
        /// </summary>
        public static bool NewtonIteration2DNew(GALDALOR.Commons.SurfaceGeometry.CurveSegment segment1, GALDALOR.Commons.SurfaceGeometry.CurveSegment segment2,
                                                        GALDALOR.Commons.SurfaceGeometry.EnumProjection intersectionSpace,
                                                        double xLow, double xHigh,
                                                        double yLow, double yHigh, double xStart, double yStart, double tolSquared, out double rootX, out double rootY)
        {
            return NewtonIteration2D((u, v) =>
            {
                Point3D p1 = segment1.GetPointProjected(u);
                Point3D p2 = segment2.GetPointProjected(v);

                double p1X;
                double p1Y;
                GetPoint2D(p1, intersectionSpace, out p1X, out p1Y);

                double p2X; 
                double p2Y; 
                GetPoint2D(p2, intersectionSpace, out p2X, out p2Y);

                Point2D f = new Point2D(p1X - p2X, p1Y - p2Y);

                var vec1 = segment1.GetDirectionVector2D(u, p1, intersectionSpace);
                var vec2 = segment2.GetDirectionVector2D(v, p2, intersectionSpace);

                // Same matrix layout as the segment Newton: the first components of segment1's
                // tangent and minus segment2's tangent, then their second components.
                var df = new MatrixSquare2D(vec1.X, -vec2.X, vec1.Y, -vec2.Y);
                
                return new FunctionAndDerivativeValues { F = f, Df = df };
            }, xLow, xHigh, yLow, yHigh, xStart, yStart, tolSquared, out rootX, out rootY);
        }

        /// <summary>
        /// Picks the two coordinates of a 3D point for the given projection plane; any other
        /// projection value returns (0, 0).
        /// </summary>
        private static void GetPoint2D(Point3D p3D, EnumProjection activeSpace, out double x, out double y)
        {
            switch (activeSpace)
            {
                case EnumProjection.XY:
                    {
                        x = p3D.X;
                        y = p3D.Y;
                        break;
                    }
                case EnumProjection.YZ:
                    {
                        x = p3D.Y;
                        y = p3D.Z;
                        break;
                    }
                case EnumProjection.XZ:
                    {
                        x = p3D.X;
                        y = p3D.Z;
                        break;
                    }
                default:
                    {
                        x = 0.0;
                        y = 0.0;
                        return;
                    }
            }
        }

        /// <summary>
        /// Searches for the parameters where the vector joining segment1 at u and segment2 at v is
        /// perpendicular to both tangents. It runs Newton on f1 = t1 . (P2 - P1) and f2 = t2 . (P1
        /// - P2) with a finite-difference Jacobian. Result codes: 0 nothing found; 1 a root; 2 a
        /// root whose tangents are within 2 degrees of parallel or antiparallel; 3 a stall at a
        /// bound that is a joint with another segment of the curve.
        /// </summary>
        private static int NewtonIteration2DShortestDistIn3D(GALDALOR.Commons.SurfaceGeometry.CurveSegment segment1, GALDALOR.Commons.SurfaceGeometry.CurveSegment segment2,
                                                      System.Double xLow, System.Double xHigh, System.Double yLow, System.Double yHigh, System.Double xStart, System.Double yStart, double tolSquared, out System.Double rootX, out System.Double rootY)
        {
            rootX = 0;
            rootY = 0;

            System.Double u1old = xStart;
            System.Double u2old = yStart;
            // The difference steps start at 0.01 and can only shrink, down to the size of a
            // smaller Newton step.
            double hu = 0.01;
            double hv = 0.01;

            for (int i_newttIt = 0; i_newttIt < 30; i_newttIt++)
            {
                Point3D curve1Eval = segment1.GetPointProjected(u1old);
                Point3D curve2Eval = segment2.GetPointProjected(u2old);

                Vector3D vec1 = segment1.GetDirectionVector(u1old, curve1Eval, true);
                Vector3D vec2 = segment2.GetDirectionVector(u2old, curve2Eval, true);

                Vector3D w = curve2Eval - curve1Eval;
                Vector3D w2 = curve1Eval - curve2Eval;

                double f1u1 = Vector3D.DotProduct(vec1, w);
                double f2u2 = Vector3D.DotProduct(vec2, w2);

                double q = f1u1 * f1u1 + f2u2 * f2u2;

                // A point is accepted when the residual is below tolSquared, or when both
                // parameters sit at segment ends with the points within snap distance, which
                // covers segments that meet at their ends.
                if ((segment1.IsTAtStartOrEnd(u1old) && segment2.IsTAtStartOrEnd(u2old) &&
                     curve1Eval.DistanceToSquared(curve2Eval) < Tolerance.SnapSquared) ||
                    q < tolSquared)
                {
                    rootX = u1old;
                    rootY = u2old;

                    // Near-parallel tangents at an accepted point give code 2, which the wrappers
                    // store in rootsTan rather than roots.
                    var angle = Vector3D.AngleBetween(vec1, vec2);
                    if(angle < 2 || angle > 178)
                    {
                        return 2;
                    }
                    return 1;
                }

                double xold = u2old;
                double xuold = u1old;

                // At the upper bound the difference steps go backwards, so the shifted parameters
                // stay inside the range. Example: u at xHigh 1 with hu 0.01 is evaluated at 0.99.
                bool atXHigh = u1old >= xHigh;
                bool atYHigh = xold >= yHigh;
                double u1IncrVal, vIncrVal;
                if (!atXHigh)
                {
                    u1IncrVal = u1old + hu;
                }
                else
                {
                    u1IncrVal = u1old - hu;
                }
                if (!atYHigh)
                {
                    vIncrVal = xold + hv;
                }
                else
                {
                    vIncrVal = xold - hv;
                }

                Point3D curve1EvaluHu = segment1.GetPointProjected(u1IncrVal);
                Point3D curve2EvaluHu = segment2.GetPointProjected(vIncrVal);


                Vector3D bb1 = segment1.GetDirectionVector(u1IncrVal, curve1EvaluHu, true);
                Vector3D bb2 = segment2.GetDirectionVector(vIncrVal, curve2EvaluHu, true);

                Vector3D w3 = curve2Eval - curve1EvaluHu;
                Vector3D w3B = curve2EvaluHu - curve1Eval;

                Vector3D z = curve1EvaluHu - curve2Eval;
                Vector3D z2 = curve1Eval - curve2EvaluHu;

                // These are the four shifted residuals: f1 at (u+hu, v), f1 at (u, v+hv), f2 at
                // (u+hu, v) and f2 at (u, v+hv). Each reuses the unshifted tangent or point for
                // the variable that is not shifted.
                double f1u1New = Vector3D.DotProduct(bb1, w3);
                double f1u1B = Vector3D.DotProduct(vec1, w3B);
                double f2vNew = Vector3D.DotProduct(vec2, z);
                double f2vB = Vector3D.DotProduct(bb2, z2);

                // A forward difference is used, or a backward one at the upper bound; the swapped
                // operand order keeps both forms estimating the same derivative.
                double Df11; // = f1::dx
                if (!atXHigh)
                {
                    Df11 = (f1u1New - f1u1) / hu;
                }
                else
                {
                    Df11 = (f1u1 - f1u1New) / hu;
                }
                double Df12; // = f1::dy
                if (!atYHigh)
                {
                    Df12 = (f1u1B - f1u1) / hv;
                }
                else
                {
                    Df12 = (f1u1 - f1u1B) / hv;
                }
                double Df21;// = f2::dx
                if (!atXHigh)
                {
                    Df21 = (f2vNew - f2u2) / hu;
                }
                else
                {
                    Df21 = (f2u2 - f2vNew) / hu;
                }
                double Df22; // = f2::dy
                if (!atYHigh)
                {
                    Df22 = (f2vB - f2u2) / hv;
                }
                else
                {
                    Df22 = (f2u2 - f2vB) / hv;
                }

                double D = Df11 * Df22 - Df12 * Df21;
                if (System.Math.Abs(D) < 0.000000000100)
                {
                    return 0;
                }
                double fx2, fx1;
                if (System.Math.Abs(Df11) < Tolerance.Default)
                {
                    fx2 = f1u1 / Df12;
                    fx1 = (f2u2 - Df22 * fx2) / Df21;
                }
                else
                {
                    fx2 = (f2u2 - Df21 * f1u1 / Df11) / (Df22 - Df21 * Df12 / Df11);
                    fx1 = (f1u1 - Df12 * fx2) / Df11;
                }

                // Shrinking the difference steps to the size of the last Newton step keeps the
                // Jacobian estimate on the scale of the remaining correction. Example: hu 0.01 and
                // a step of 0.002 set hu to 0.002. Steps below Tolerance.Default leave hu
                // unchanged.
                if ((System.Math.Abs(fx1) > Tolerance.Default) && (System.Math.Abs(fx1) < hu))
                {
                    hu = System.Math.Abs(fx1);
                }
                if ((System.Math.Abs(fx2) > Tolerance.Default) && (System.Math.Abs(fx2) < hv))
                {
                    hv = System.Math.Abs(fx2);
                }

                u1old -= fx1;
                u2old -= fx2;

                // boundUHit and boundVHit record which parameter was clamped, for the stall
                // analysis below.
                bool boundUHit = false;
                if (u1old > xHigh)
                {
                    u1old = xHigh;
                    boundUHit = true;
                }
                else if (u1old < xLow)
                {
                    u1old = xLow;
                    boundUHit = true;
                }
                bool boundVHit = false;
                if (u2old > yHigh)
                {
                    u2old = yHigh;
                    boundVHit = true;
                }
                else if (u2old < yLow)
                {
                    u2old = yLow;
                    boundVHit = true;
                }

                if ((System.Math.Abs(u2old - xold) < Tolerance.Progress) && (System.Math.Abs(u1old - xuold) < Tolerance.Progress))
                {
                    // A stall against a clamped bound is examined when q is below
                    // Tolerance.Default, a test that does not use tolSquared. A parameter that was
                    // not clamped counts as settled; a clamped one counts as settled only at the
                    // first or last segment of its curve and with a step under 0.001. Both settled
                    // gives code 1, a clamp at an inner segment joint gives code 3 with the point,
                    // and anything else gives 0.
                    if (q < Tolerance.Default && (boundUHit || boundVHit))
                    {
                        bool endU = !boundUHit;
                        bool endV = !boundVHit;
                        bool inBetween = false;
                        if (boundUHit && System.Math.Abs(fx1) < 0.001)
                        {
                            if(System.Math.Abs(u1old - xHigh) < Tolerance.Default)
                            {
                                // Comparing with the curve's last segment tells whether xHigh is
                                // the true end of the curve or only a joint to the next segment.
                                if ((segment1.Curve.Segments.Last() == segment1))
                                {
                                    endU = true;
                                }
                                else
                                {
                                    inBetween = true;
                                }
                            }
                            else if(System.Math.Abs(u1old - xLow) < Tolerance.Default)
                            {
                                if ((segment1.Curve.Segments.First() == segment1))
                                {
                                    endU = true;
                                }
                                else
                                {
                                    inBetween = true;
                                }
                            }
                        }
                        if (boundVHit && System.Math.Abs(fx2) < 0.001)
                        {
                            if(System.Math.Abs(u2old - yHigh) < Tolerance.Default)
                            {
                                if ((segment2.Curve.Segments.Last() == segment2))
                                {
                                    endV = true;
                                }
                                else
                                {
                                    inBetween = true;
                                }
                            }
                            else if(System.Math.Abs(u2old - yLow) < Tolerance.Default)
                            {
                                if ((segment2.Curve.Segments.First() == segment2))
                                {
                                    endV = true;
                                }
                                else
                                {
                                    inBetween = true;
                                }
                            }
                        }
                        if(endU & endV)
                        {
                            rootX = u1old;
                            rootY = u2old;
                            return 1;
                        }
                        else if (inBetween)
                        {
                            rootX = u1old;
                            rootY = u2old;
                            return 3;
                        }
                    }
                    return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Tries Newton with the given Jacobian from five points on the box diagonal, at fractions
        /// 0, 0.25, 0.5, 0.75 and 1 of both ranges, and returns on the first success. On failure
        /// rootX and rootY hold whatever the last attempt left.
        /// </summary>
        public static bool FindRoot2D(System.Func<System.Double, System.Double, Point2D> F, 
                                      System.Func<System.Double, System.Double, MatrixSquare2D> J, System.Double xLow,
                                      System.Double xHigh, System.Double yLow, System.Double yHigh, System.Double tolerance, 
                                      out System.Double rootX, out System.Double rootY)
        {
            rootX = 0;
            rootY = 0;
            var tolSquared = tolerance * tolerance;
            for (int i = 0; i <= 4; i++)
            {
                var startX = xLow + (i * (xHigh - xLow) / 4.0);
                var startY = yLow + (i * (yHigh - yLow) / 4.0);
                double dist;
                if (NewtonIteration2D(F, J, xLow, xHigh, yLow, yHigh, startX, startY, tolSquared, out rootX, out rootY, out dist))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Single Newton run from the given start with a central-difference Jacobian of step 0.01;
        /// the residual output is discarded.
        /// </summary>
        public static bool FindRoot2DFromStart(Func<double, System.Double, Point2D> F,
                                       System.Double xLow, System.Double xHigh, System.Double yLow, System.Double yHigh, double xStart, double yStart, System.Double tolerance,
                                       out System.Double rootX, out System.Double rootY)
        {
            var tolSquared = tolerance * tolerance;
            double dist;
            return NewtonIteration2D(F, xLow, xHigh, yLow, yHigh, xStart, yStart, tolSquared, out rootX, out rootY, out dist);
        }

        /// <summary>
        /// Tries seven paired starts: the five diagonal fractions, then (0.9, 0.1) and (0.1, 0.9)
        /// near the off-diagonal corners. The first success returns true. Otherwise the result is
        /// false, with rootX and rootY set to the attempt with the smallest reported squared
        /// residual as a best guess.
        /// </summary>
        public static bool FindRoot2D(System.Func<System.Double, System.Double, Point2D> F,
                                      System.Double xLow, System.Double xHigh, System.Double yLow, System.Double yHigh, System.Double tolerance,
                                      out System.Double rootX, out System.Double rootY)
        {
            rootX = 0;
            rootY = 0;
            System.Double minDist = Double.MaxValue;
            var tolSquared = tolerance * tolerance;
            var xs = new System.Collections.Generic.List<double> { 0, 0.25, 0.5, 0.75, 1, 0.9, 0.1 };
            var ys = new System.Collections.Generic.List<double> { 0, 0.25, 0.5, 0.75, 1, 0.1, 0.9 };
            for (int i = 0; i < xs.Count; i++)
            {
                var startX = xLow + (xs[i] * (xHigh - xLow));
                var startY = yLow + (ys[i] * (yHigh - yLow));
                double x;
                double y;
                double dist;
                if (NewtonIteration2D(F, xLow, xHigh, yLow, yHigh, startX, startY, tolSquared, out x, out y, out dist))
                {
                    rootX = x;
                    rootY = y;
                    return true;
                }
                if (dist < minDist)
                {
                    minDist = dist;
                    rootX = x;
                    rootY = y;
                }
                
            }
            return false;
        }
        /// <summary>
        /// Bisection form using a central-difference Jacobian with the finer step 0.001.
        /// BisectionIteration2D's result and point are passed through unchanged, so a collapsed box
        /// counts as found.
        /// </summary>
        public static bool FindBisectionRoot2D(System.Func<System.Double, System.Double, Point2D> F,
                                      System.Double xLow, System.Double xHigh, System.Double yLow, System.Double yHigh, System.Double tolerance,
                                      out System.Double rootX, out System.Double rootY)
        {
            rootX = 0;
            rootY = 0;
            var tolSquared = tolerance * tolerance;

            System.Double u;
            System.Double v;
            var found = BisectionIteration2D(F, (x, y) => EstimatedJacobian(F, x, y, xLow, xHigh, yLow, yHigh, 0.001), xLow, xHigh, yLow, yHigh, tolSquared, out u, out v);

            rootX = u;
            rootY = v;
            if (found)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds up to solMax closest-approach parameter pairs between two segments. A pair of
        /// straight segments gets a single attempt from the low corner. Otherwise the seeds are
        /// points found by bounding-box proximity (used only when there are at most solMax of
        /// them), then the corners and the inner diagonal of a grid in sevenths. roots, rootsTan
        /// and rootsEnds receive results with codes 1, 2 and 3; only roots counts towards solMax.
        /// </summary>
        public static bool FindRoots2DShortestDistIn3D(
            GALDALOR.Commons.SurfaceGeometry.CurveSegment segment1,
                GALDALOR.Commons.SurfaceGeometry.CurveSegment segment2,
                double xLow, double xHigh,
                double yLow, double yHigh,
                double tolSquared, int solMax,
                out System.Collections.Generic.List<Tuple<double, double>> roots,
                out System.Collections.Generic.List<Tuple<double, double>> rootsTan,
                out System.Collections.Generic.List<Tuple<double, double>> rootsEnds
            )
        {
            roots = new System.Collections.Generic.List<Tuple<double, double>>();
            rootsTan = new System.Collections.Generic.List<Tuple<double, double>>();
            rootsEnds = new System.Collections.Generic.List<Tuple<double, double>>();

            bool found = false;
            // For straight segments the result of that one attempt is returned directly, without
            // trying other seeds.
            if(segment1.IsSegmentStraight() && segment2.IsSegmentStraight())
            {
                return NewtonIteration2DShortestDistIn3D(segment1, segment2,xLow, xHigh, yLow, yHigh, tolSquared, roots, rootsTan, rootsEnds, 0, 0);
            }

            // Points of segment1 near segment2 inside both bounding boxes serve as seeds, with 0.1
            // as the fixed proximity argument. Item1 holds the u values and Item2 the matching v
            // values.
            var startPoints = TryFindIterationStartPointsFromSegmentsBoundingBoxOverlap(segment1, segment2);
            if(startPoints.Item1.Count <= solMax)
            {
                for (int i = 0; i < startPoints.Item1.Count; i++)
                {
                    double startU = startPoints.Item1[i];
                    double startV = startPoints.Item2[i];
                    if (NewtonIteration2DShortestDistIn3D(segment1, segment2, xLow, xHigh, yLow, yHigh, tolSquared, startU, startV, roots, rootsTan, rootsEnds))
                    {
                        found = true;
                    }
                    if (roots.Count == solMax)
                    {
                        return true;
                    }
                }
            }

            // The grid seeds come in the order (0,0), (7,7), (7,0), (0,7), then (i,i) for i from 1
            // to 6, in sevenths of the ranges. Each seed ends the search once solMax roots exist.
            if (NewtonIteration2DShortestDistIn3D(segment1, segment2, xLow, xHigh, yLow, yHigh, tolSquared, roots, rootsTan, rootsEnds, 0, 0))
            {
                found = true;
            }
            if (roots.Count == solMax)
            {
                return true;
            }
            if (NewtonIteration2DShortestDistIn3D(segment1, segment2,xLow, xHigh, yLow, yHigh, tolSquared, roots, rootsTan, rootsEnds, 7, 7))
            {
                found = true;
            }
            if (roots.Count == solMax)
            {
                return true;
            }
            if (NewtonIteration2DShortestDistIn3D(segment1, segment2, xLow, xHigh, yLow, yHigh, tolSquared, roots, rootsTan, rootsEnds, 7, 0))
            {
                found = true;
            }
            if (roots.Count == solMax)
            {
                return true;
            }
            if (NewtonIteration2DShortestDistIn3D(segment1, segment2, xLow, xHigh, yLow, yHigh, tolSquared, roots, rootsTan, rootsEnds, 0, 7))
            {
                found = true;
            }
            if (roots.Count == solMax)
            {
                return true;
            }
            for (int i = 1; i < 7; i++)
            {
                if (NewtonIteration2DShortestDistIn3D(segment1, segment2, xLow, xHigh, yLow, yHigh, tolSquared, roots, rootsTan, rootsEnds, i, i))
                {
                    found = true;
                }
                if (roots.Count == solMax)
                {
                    return true;
                }
            }

            // If no seed produced a code 1 root, the refinement pass is skipped and false is
            // returned, even when rootsTan or rootsEnds hold values.
            if (!found)
            {
                return false;
            }

            // Refinement pass: all known roots, tangential ones included, are sorted by u, and a
            // new Newton run is seeded midway between each pair of neighbours. The low corner
            // comes before the first root and the high corner after the last. Example: u roots 0.3
            // and 0.7 in [0, 1] seed u = 0.15, 0.5 and 0.85, with v averaged the same way. Only
            // code 1 results are added here.
            var allRoots = roots.ToList();
            allRoots.AddRange(rootsTan);
            if (allRoots.Count == 0)
            {
                return true;
            }
            allRoots.Sort((r1, r2) => r1.Item1 < r2.Item1 ? -1 : 1); // Sorted by the first parameter
            double prevU = xLow;
            double prevV = yLow;
            for (int i = 0; i < allRoots.Count + 1; i++)
            {
                double nextU;
                double nextV;
                if (i != allRoots.Count)
                {
                    nextU = allRoots[i].Item1;
                    nextV = allRoots[i].Item2;
                }
                else
                {
                    nextU = xHigh;
                    nextV = yHigh;
                }
                double startU = (nextU + prevU) / 2;
                double startV = (nextV + prevV) / 2;
                NewtonIteration2DShortestDistIn3D(segment1, segment2, xLow, xHigh, yLow, yHigh, startU, startV, tolSquared, roots);
                if (roots.Count == solMax)
                {
                    return true;
                }
                prevU = nextU;
                prevV = nextV;
            }

            return true;
        }

        /// <summary>
        /// Delegates to GetCurvePointsNearOtherSegmentInsideBoundingBoxes with 0.1 as its second
        /// argument and returns its pair of parallel lists.
        /// </summary>
        private static System.Tuple<System.Collections.Generic.List<double>, System.Collections.Generic.List<double>> TryFindIterationStartPointsFromSegmentsBoundingBoxOverlap(CurveSegment segment1, CurveSegment segment2)
        {
            return segment1.GetCurvePointsNearOtherSegmentInsideBoundingBoxes(segment2, 0.100);
        }

        /// <summary>
        /// 2D counterpart of the closest-approach search: it intersects the two segments projected
        /// into intersectionSpace. It tries the same grid seeds in the same order and stops once
        /// rootsX holds solMax roots. rootsX and rootsY are parallel lists, and the result is true
        /// if any seed converged, even if it found only a duplicate.
        /// </summary>
        public static bool FindRoots2D(GALDALOR.Commons.SurfaceGeometry.CurveSegment segment1, GALDALOR.Commons.SurfaceGeometry.CurveSegment segment2,
                                              GALDALOR.Commons.SurfaceGeometry.EnumProjection intersectionSpace, 
                                              System.Double xLow, System.Double xHigh, System.Double yLow, System.Double yHigh, double tolSquared, int solMax,
                                              out System.Collections.Generic.List<System.Double> rootsX, out System.Collections.Generic.List<System.Double> rootsY)
        {
            rootsX = new System.Collections.Generic.List<System.Double>();
            rootsY = new System.Collections.Generic.List<System.Double>();
            bool found = false;
            if (NewtonIteration2D(segment1, segment2,intersectionSpace, xLow, xHigh, yLow, yHigh, tolSquared, rootsX, rootsY, 0, 0))
            {
                found = true;
            }
            if (rootsX.Count == solMax)
            {
                return true;
            }
            if (NewtonIteration2D(segment1, segment2, intersectionSpace, xLow, xHigh, yLow, yHigh, tolSquared, rootsX, rootsY, 7, 7))
            {
                found = true;
            }
            if (rootsX.Count == solMax)
            {
                return true;
            }
            if (NewtonIteration2D(segment1, segment2, intersectionSpace, xLow, xHigh, yLow, yHigh, tolSquared, rootsX, rootsY, 7, 0))
            {
                found = true;
            }
            if (rootsX.Count == solMax)
            {
                return true;
            }
            if (NewtonIteration2D(segment1, segment2, intersectionSpace, xLow, xHigh, yLow, yHigh, tolSquared, rootsX, rootsY, 0, 7))
            {
                found = true;
            }
            if (rootsX.Count == solMax)
            {
                return true;
            }
            for (int i = 1; i < 7; i++)
            {
                if (NewtonIteration2D(segment1, segment2, intersectionSpace, xLow, xHigh, yLow, yHigh, tolSquared, rootsX, rootsY, i, i))
                {
                    found = true;
                }
                if (rootsX.Count == solMax)
                {
                    return true;
                }
            }

            return found;
        }

        /// <summary>
        /// Runs the segment Newton from grid point (i, j) in sevenths of the ranges; for example
        /// xLow 0, xHigh 1 and i 7 start at u = 1. The root is appended unless a stored one lies
        /// within Tolerance.Snap in both parameters. The result is true for any convergence, new or
        /// duplicate.
        /// </summary>
        static private bool NewtonIteration2D(CurveSegment segment1, CurveSegment segment2,
                                                     EnumProjection intersectionSpace, Double xLow, Double xHigh, Double yLow, Double yHigh, Double tolSquared,
                                                     System.Collections.Generic.List<Double> rootsX, System.Collections.Generic.List<Double> rootsY, Int32 i, Int32 j)
        {
            Double rootX;
            Double rootY;
            Double startX = xLow + (i * ((xHigh - xLow) / 7.0));
            Double startY = yLow + (j * ((yHigh - yLow) / 7.0));
            if (NewtonIteration2D(segment1, segment2, intersectionSpace, xLow, xHigh, yLow,
                                  yHigh, startX, startY, tolSquared, out rootX, out rootY))
            {
                Boolean isNew = true;
                for (Int32 k = 0; k < rootsX.Count; k++)
                {
                    if ((System.Math.Abs(rootsX[k] - rootX) < Tolerance.Snap) && (System.Math.Abs(rootsY[k] - rootY) < Tolerance.Snap))
                    {
                        isNew = false;
                    }
                }
                if (isNew)
                {
                    rootsX.Add(rootX);
                    rootsY.Add(rootY);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Grid-seeded wrapper for the closest-approach Newton. It starts at (i, j) in sevenths and
        /// stores the outcome in roots, rootsTan or rootsEnds by its code. It returns the result of
        /// adding to roots for code 1 and false for every other code.
        /// </summary>
        private static bool NewtonIteration2DShortestDistIn3D(GALDALOR.Commons.SurfaceGeometry.CurveSegment segment1, GALDALOR.Commons.SurfaceGeometry.CurveSegment segment2,
                                                                double xLow, double xHigh, double yLow, double yHigh, double tolSquared,
                                                                System.Collections.Generic.List<Tuple<double, double>> roots, System.Collections.Generic.List<Tuple<double, double>> rootsTan, System.Collections.Generic.List<System.Tuple<double, double>> rootsEnds, Int32 i, Int32 j)
        {
            System.Double startX = xLow + (i * ((xHigh - xLow) / 7.0));
            System.Double startY = yLow + (j * ((yHigh - yLow) / 7.0));
            Double u;
            Double v;
            var solution = NewtonIteration2DShortestDistIn3D(segment1, segment2, xLow, xHigh, yLow,
                                                                 yHigh, startX, startY, tolSquared, out u, out v);

            bool found = false;

            if(solution == 1) // root / Sol
            {
                found = roots.AddIfValueNotExisting(new System.Tuple<double, double>(u, v), Tolerance.Snap);
            }
            else if(solution == 2) // tan
            {
                rootsTan.AddIfValueNotExisting(new System.Tuple<double, double>(u, v), Tolerance.Snap);
            }
            else if(solution == 3) // end (possible sol)
            {
                rootsEnds.AddIfValueNotExisting(new System.Tuple<double, double>(u, v), Tolerance.Snap);
            }

            return found;
        }

        /// <summary>
        /// Same as the grid wrapper, but with an explicit start point; it is used for the
        /// bounding-box seeds.
        /// </summary>
        private static bool NewtonIteration2DShortestDistIn3D(GALDALOR.Commons.SurfaceGeometry.CurveSegment segment1, GALDALOR.Commons.SurfaceGeometry.CurveSegment segment2,
                                                                double xLow, double xHigh, double yLow, double yHigh,
                                                                double tolSquared,
                                                                double xStart, double yStart,
                                                                System.Collections.Generic.List<Tuple<double, double>> roots, System.Collections.Generic.List<Tuple<double, double>> rootsTan, System.Collections.Generic.List<System.Tuple<double, double>> rootsEnds)
        {
            Double u;
            Double v;
            var solution = NewtonIteration2DShortestDistIn3D(segment1, segment2, xLow, xHigh, yLow, yHigh,
                                                                 xStart, yStart, tolSquared, out u, out v);

            bool found = false;

            if (solution == 1) // root / Sol
            {
                found = roots.AddIfValueNotExisting(new System.Tuple<double, double>(u, v), Tolerance.Snap);
            }
            else if (solution == 2) // tan
            {
                rootsTan.AddIfValueNotExisting(new System.Tuple<double, double>(u, v), Tolerance.Snap);
            }
            else if (solution == 3) // end (possible sol)
            {
                rootsEnds.AddIfValueNotExisting(new System.Tuple<double, double>(u, v), Tolerance.Snap);
            }
            return found;
        }

        /// <summary>
        /// Refinement variant that keeps only code 1 results; tangential and end results are
        /// dropped.
        /// </summary>
        private static void NewtonIteration2DShortestDistIn3D(GALDALOR.Commons.SurfaceGeometry.CurveSegment segment1, GALDALOR.Commons.SurfaceGeometry.CurveSegment segment2,
                                                              double xLow, double xHigh, double yLow, double yHigh,
                                                              double xStart, double yStart,
                                                              double tolSquared,
                                                              System.Collections.Generic.List<Tuple<double, double>> roots)
        {
            Double u;
            Double v;
            if (NewtonIteration2DShortestDistIn3D(segment1, segment2, xLow, xHigh, yLow, yHigh, xStart, yStart, tolSquared, out u, out v) == 1) // root / Sol
            {
                roots.AddIfValueNotExisting(new System.Tuple<double, double>(u, v), Tolerance.Snap);
            }
        }

        /// <summary>
        /// Collects distinct roots of F with the given Jacobian from nine diagonal seeds, each a
        /// quarter of both ranges further from xLow and yLow. Newton clamps every step into the
        /// box. A root is new unless an existing one lies within Tolerance.Intersect in both
        /// coordinates. Returns true if any seed converged.
        /// </summary>
        public static bool FindRoots2D(System.Func<System.Double, System.Double, Point2D> F, System.Func<System.Double, System.Double, MatrixSquare2D> J,
                                       System.Double xLow, System.Double xHigh, System.Double yLow, System.Double yHigh, System.Double tolerance, 
                                       out System.Collections.Generic.List<System.Double> rootsX, out System.Collections.Generic.List<System.Double> rootsY)
        {
            var tolSquared = tolerance * tolerance;
            rootsX = new System.Collections.Generic.List<System.Double>();
            rootsY = new System.Collections.Generic.List<System.Double>();
            bool found = false;
            for (int i = 0; i <= 8; i++)
            {
                var startX = xLow + (i * (xHigh - xLow) / 4.0);
                var startY = yLow + (i * (yHigh - yLow) / 4.0);
                double rootX;
                double rootY;
                double distSquared;
                if (NewtonIteration2D(F, J, xLow, xHigh, yLow, yHigh, startX, startY, tolSquared, out rootX, out rootY, out distSquared))
                {
                    found = true;

                    // Check so that root does not already exist
                    bool add = true;
                    for (int j = 0; j < rootsX.Count; j++)
                    {
                        if(System.Math.Abs(rootsX[j] - rootX) < Tolerance.Intersect &&
                            System.Math.Abs(rootsY[j] - rootY) < Tolerance.Intersect)
                        {
                            add = false;
                        }
                    }

                    if (add)
                    {
                        rootsX.Add(rootX);
                        rootsY.Add(rootY);
                    }
                }
            }
            return found;
        }


        /// <summary>
        /// The same search with a central-difference Jacobian of step 0.01.
        /// </summary>
        public static bool FindRoots2D(System.Func<System.Double, System.Double, Point2D> F,
                                       System.Double xLow, System.Double xHigh, System.Double yLow, System.Double yHigh, System.Double tolerance,
                                       out System.Collections.Generic.List<System.Double> rootsX, out System.Collections.Generic.List<System.Double> rootsY)
        {
            return FindRoots2D(F, (u, v) => EstimatedJacobian(F, u, v, xLow, xHigh, yLow, yHigh, 0.01),
                xLow, xHigh, yLow, yHigh, tolerance, out rootsX, out rootsY);
        }

        /// <summary>
        /// Intersects the straight segment p1-p2 with the curve. It builds a temporary two-point
        /// curve in XYZ, segments it and calls IntersectCurveCurve with Tolerance.Snap. A null
        /// curve gives false with an empty list.
        /// </summary>
        public static bool IntersectLineCurve(Point3D p1, Point3D p2, GALDALOR.Commons.SurfaceGeometry.Curve curve, out System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.CurvePoint> roots)
        {
            roots = new System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.CurvePoint>();
            if(curve == null)
            {
                return false;
            }

            var curveLine = new global::GALDALOR.Commons.SurfaceGeometry.Curve()
            {
                Name = "tempStraightCurve",
                CurvePlane = GALDALOR.Commons.SurfaceGeometry.EnumProjection.XYZ,
                ProjectionPlane = GALDALOR.Commons.SurfaceGeometry.EnumProjection.XYZ
            };

            curveLine.AddCurvePoint(new GALDALOR.Commons.SurfaceGeometry.CurvePoint(p1));
            curveLine.AddCurvePoint(new GALDALOR.Commons.SurfaceGeometry.CurvePoint(p2));
            curveLine.CreateCurveSegments();

            roots = curveLine.IntersectCurveCurve(curve, 20, Tolerance.Snap);

            return roots.Count > 0;
        }

        /// <summary>
        /// Builds the same temporary two-point curve and intersects it with the plane through
        /// Curve.Intersect; a null plane gives false.
        /// </summary>
        public static bool IntersectLinePlane(Point3D p1, Point3D p2, PlaneObject plane, out System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.CurvePoint> roots)
        {
            roots = new System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.CurvePoint>();
            if (plane == null)
            {
                return false;
            }

            var curveLine = new global::GALDALOR.Commons.SurfaceGeometry.Curve()
            {
                Name = "tempStraightCurve",
                CurvePlane = GALDALOR.Commons.SurfaceGeometry.EnumProjection.XYZ,
                ProjectionPlane = GALDALOR.Commons.SurfaceGeometry.EnumProjection.XYZ
            };

            curveLine.AddCurvePoint(new GALDALOR.Commons.SurfaceGeometry.CurvePoint(p1));
            curveLine.AddCurvePoint(new GALDALOR.Commons.SurfaceGeometry.CurvePoint(p2));
            curveLine.CreateCurveSegments();

            roots = curveLine.Intersect(plane);

            return roots.Count > 0;
        }

        /// <summary>
        /// Hands the same temporary curve to Edge.Intersect and wraps each returned position in a
        /// new CurvePoint.
        /// </summary>
        public static bool IntersectLineEdge(Point3D p1, Point3D p2, Edge edge, out System.Collections.Generic.List<CurvePoint> roots)
        {
            roots = new System.Collections.Generic.List<CurvePoint>();
            if (edge == null)
            {
                return false;
            }

            var curveLine = new global::GALDALOR.Commons.SurfaceGeometry.Curve()
            {
                Name = "tempStraightCurve",
                CurvePlane = GALDALOR.Commons.SurfaceGeometry.EnumProjection.XYZ,
                ProjectionPlane = GALDALOR.Commons.SurfaceGeometry.EnumProjection.XYZ
            };

            curveLine.AddCurvePoint(new GALDALOR.Commons.SurfaceGeometry.CurvePoint(p1));
            curveLine.AddCurvePoint(new GALDALOR.Commons.SurfaceGeometry.CurvePoint(p2));
            curveLine.CreateCurveSegments();

            foreach (var pos in edge.Intersect(curveLine, false, 20))
            {
                roots.Add(new GALDALOR.Commons.SurfaceGeometry.CurvePoint(pos));
            }

            return roots.Count > 0;
        }

        /// <summary>
        /// Tests whether 3D points lie on one line. Each step between consecutive points must be
        /// parallel or antiparallel to the first step within Tolerance.Default, and steps shorter
        /// than the snap distance are skipped. No points give false; one or two give true. Example:
        /// (0,0,0), (1,0,0), (0,0,0) passes, because the second step points back along the line at
        /// 180 degrees.
        /// </summary>
        public static bool ArePointsOnLine(System.Collections.Generic.List<Point3D> points)
        {
            if (points.Count <= 0)
            {
                return false;
            }
            if (points.Count <= 2)
            {
                return true;
            }

            var diffVec1 = points[1] - points[0];
            for (int i = 2; i < points.Count; i++)
            {
                var diffVec2 = points[i] - points[i - 1];
                if (diffVec2.LengthSquared >= Tolerance.SnapSquared &&
                    System.Math.Abs(Vector3D.AngleBetween(diffVec2, diffVec1)) > Tolerance.Default &&
                    System.Math.Abs(Vector3D.AngleBetween(diffVec2, diffVec1) - 180.0) > Tolerance.Default)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 2D collinearity. If the first two points share X within Snap1D, every consecutive pair
        /// must share X; if they share Y, the same holds for Y. Otherwise the line y = k x + m
        /// through the first two points must pass within Snap1D of each remaining point. Example:
        /// (0,0) and (1,2) give k 2 and m 0, so (3,6) fits and (3,5) does not.
        /// </summary>
        public static bool ArePointsOnLine(IList<IPoint2D> points)
        {
            if (points.Count <= 0)
            {
                return false;
            }
            if (points.Count <= 2)
            {
                return true;
            }

            var p1 = points[0];
            var p2 = points[1];
            if (System.Math.Abs(p1.X - p2.X) < Tolerance.Snap1D)
            {
                for (int i = 2; i < points.Count; i++)
                {
                    if (System.Math.Abs(points[i].X - points[i - 1].X) > Tolerance.Snap1D)
                    {
                        return false;
                    }
                }
                return true;
            }

            if (System.Math.Abs(p1.Y - p2.Y) < Tolerance.Snap1D)
            {
                for (int i = 2; i < points.Count; i++)
                {
                    if (System.Math.Abs(points[i].Y - points[i - 1].Y) > Tolerance.Snap1D)
                    {
                        return false;
                    }
                }
                return true;
            }

            double k = (p2.Y - p1.Y) / (p2.X - p1.X);
            double m = p2.Y - k * p2.X;

            for (int i = 2; i < points.Count; i++)
            {
                if (System.Math.Abs(points[i].Y - (k * points[i].X + m)) > Tolerance.Snap1D)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps the relation enum to its display symbol; values not listed give an empty string.
        /// </summary>
        public static string EnumIntersectionAsignToString(GALDALOR.Commons.SurfaceGeometry.EnumIntersectAsign asign)
        {
            switch (asign)
            {
                case GALDALOR.Commons.SurfaceGeometry.EnumIntersectAsign.Eqal:
                    return "=";
                case GALDALOR.Commons.SurfaceGeometry.EnumIntersectAsign.Nearest:
                    return "=#";
                case GALDALOR.Commons.SurfaceGeometry.EnumIntersectAsign.LessThan:
                    return "<";
                case GALDALOR.Commons.SurfaceGeometry.EnumIntersectAsign.GreaterThan:
                    return ">";
            }
            return "";
        }

        // FindRealQuadraticRoots: Find roots of: a * t^2 + b * t + c =  0, where t is between xMin and xMax
        public static System.Boolean FindRealQuadraticRoots(System.Double a, System.Double b, System.Double c, out System.Nullable<System.Double> root1, out System.Nullable<System.Double> root2,
                                                            System.Double xMin = System.Double.MinValue, System.Double xMax = System.Double.MaxValue, double toleranceAtEndPoints = 0)
        {
            // Roots outside [xMin - toleranceAtEndPoints, xMax + toleranceAtEndPoints] are
            // dropped, and a lone surviving second root is copied into root1, so root2 keeps the
            // same value. Example: t^2 - 3t + 2 on [1.5, 3] gives core roots 1 and 2; 1 is
            // dropped, so root1 and root2 both become 2.
            root1 = null;
            root2 = null;

            if (FindRealQuadraticRootsCore(a, b, c, out root1, out root2))
            {
                if (!root1.HasValue || root1 < xMin - toleranceAtEndPoints || root1 > xMax + toleranceAtEndPoints)
                {
                    root1 = new System.Nullable<double>();
                }
                if (!root2.HasValue || root2 < xMin - toleranceAtEndPoints || root2 > xMax + toleranceAtEndPoints)
                {
                    root2 = null;
                }
                else if (!root1.HasValue)
                {
                    root1 = root2;
                }
            }
            return root1.HasValue || root2.HasValue;
        }

        // FindRealQuadraticRootsCore: Find roots of: a * t^2 + b * t + c =  0 (roots where -Infinity < Root_1 <= +Infinity, -Infinity <= Root_2 < +Infinity)
        //  Where t represents the parameter of a curve, or coordinate in a surface (where t is the parameter of a surface curve for example)
        private static System.Boolean FindRealQuadraticRootsCore(System.Double a, System.Double b, System.Double c, out System.Nullable<System.Double> root1, out System.Nullable<System.Double> root2)
        {
            // Exact zero tests on a and c pick the special cases; tiny nonzero coefficients go
            // through the general formula.
            root1 = null;
            root2 = null;
            //Check trivial cases first
            // If 'a' is 0:
            if (System.Math.Abs(a) <= 0) // Linear case, one solution
            {
                // With a of zero the equation is linear, b t + c = 0, with root -c / b. When a and
                // b are both zero the result is false, even if c is zero too.
                if (System.Math.Abs(System.Math.Abs(b)) > 0)
                {
                    root1 = -c / b;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // if 'a' is not 0:
            if (System.Math.Abs(c) <= 0)
            {
                // With c of zero the equation factors as t (a t + b), so the roots are 0 and -b /
                // a, in order. Example: a 1 and b 2 give -2 and 0.
                root1 = Math.Min(0, -b / a);
                root2 = Math.Max(0, -b / a);
                return true;
            }

            // Else if a != 0 AND c != 0;
            // In the following cases either 1 or 2 real valued solutions will be found

            if (System.Math.Abs(b) > _squareRootOfDoubleMax)
            {
                // For |b| above the square root of Double.MaxValue, b * b would overflow. The
                // larger-magnitude root is then close to -b / a, and the other follows from the
                // product of the roots, c / a.
                double x1 = -b / a;
                double x2 = c / (x1 * a);
                root1 = Math.Min(x1, x2);
                root2 = Math.Max(x1, x2);
                return true;
            }

            double diskriminant = b * b - 4 * a * c;
            if (diskriminant < 0)
            {
                // No real valued solution
                return false;
            }
            // An exactly zero discriminant gives the double root -b / (2a), in root1 only.
            if (System.Math.Abs(diskriminant) <= 0)
            {
                root1 = -b / (2 * a);
                return true;
            }

            // The square root is added with the sign of b, so the first root avoids subtracting
            // nearly equal numbers; the second root comes from x1 * x2 = c / a. A b of zero uses
            // sign +1. Example: a 1, b -3, c 2 give discriminant 1 and sign -1, so x1 = (3 + 1) /
            // 2 = 2 and x2 = 2 / 2 = 1; root1 is 1 and root2 is 2.
            System.Int32 sign = System.Math.Sign(b);
            if (sign == 0)
            {
                sign = 1;
            }
            double x1_2 = (-b - sign * System.Math.Sqrt(diskriminant)) / (2 * a);
            double x2_2 = c / (a * x1_2);
            root1 = Math.Min(x1_2, x2_2);
            root2 = Math.Max(x1_2, x2_2);
            return true;
        }

        /// <summary>
        /// Finds an arc's centre as the crossing of the two normal lines, one through each end
        /// point along that point's normal for seg. Each line is defined by the point P and by P
        /// minus the unit normal, so the normal's sign does not matter. The result is null when
        /// either point is null or not a Point2D, or when the normals are parallel within
        /// Tolerance.Default. Example: (1, 0) with normal (1, 0) and (0, 1) with normal (0, 1) give
        /// centre (0, 0).
        /// </summary>
        public static Model.Intersection2D.Point2D FindCenterInArcSegment(GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Segment2D seg,
                                                                           GALDALOR.Commons.Plugin.Interfaces.Projection2D.IPoint2D startPointWithNormal,
                                                                           GALDALOR.Commons.Plugin.Interfaces.Projection2D.IPoint2D endPointWithNormal)
        {
            GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D retval = null;
            if ((startPointWithNormal == null) || (endPointWithNormal == null))
            {
                return null;
            }
            var spt = startPointWithNormal as GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D;
            if (spt != null)
            {
                var ept = endPointWithNormal as GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D;
                if (ept != null)
                {
                    var normalS = spt.GetNormal(seg);
                    var normalE = ept.GetNormal(seg);

                    // With unit normals, D below equals the sine of the angle between them, so the
                    // Tolerance.Default test rejects nearly parallel normals whatever their
                    // original lengths.
                    normalS.Normalize();
                    normalE.Normalize();

                    double s1x = startPointWithNormal.X;
                    double s1y = startPointWithNormal.Y;
                    double s2x = startPointWithNormal.X - normalS.X;
                    double s2y = startPointWithNormal.Y - normalS.Y;
                    double e1x = endPointWithNormal.X;
                    double e1y = endPointWithNormal.Y;
                    double e2x = endPointWithNormal.X - normalE.X;
                    double e2y = endPointWithNormal.Y - normalE.Y;
                    // Two-line intersection from two points per line: D is the determinant of the
                    // line directions, and x and y follow from the cross terms s1 x s2 and e1 x
                    // e2.
                    double D = (s1x - s2x) * (e1y - e2y) - (s1y - s2y) * (e1x - e2x);
                    if (System.Math.Abs(D) > Tolerance.Default)
                    {
                        double x = ((s1x * s2y - s1y * s2x) * (e1x - e2x) - (s1x - s2x) * (e1x * e2y - e1y * e2x)) / D;
                        double y = ((s1x * s2y - s1y * s2x) * (e1y - e2y) - (s1y - s2y) * (e1x * e2y - e1y * e2x)) / D;

                        retval = new GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D(x, y);
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Solves the three plane equations n_i . X = n_i . p_i with the triple-product formula X =
        /// (d1 (n2 x n3) + d2 (n3 x n1) + d3 (n1 x n2)) / det(n1, n2, n3). Example: the planes x =
        /// 1, y = 2 and z = 3 with unit axis normals give D 1 and the point (1, 2, 3).
        /// </summary>
        public static OBBEBEX.One.Geometry.Point3D IntersectionOfThreePlanes(OBBEBEX.One.Geometry.Point3D pointplane1, OBBEBEX.One.Geometry.Vector3D normalplane1,
                                                                             OBBEBEX.One.Geometry.Point3D pointplane2, OBBEBEX.One.Geometry.Vector3D normalplane2,
                                                                             OBBEBEX.One.Geometry.Point3D pointplane3, OBBEBEX.One.Geometry.Vector3D normalplane3)
        {
            double D = OBBEBEX.One.Geometry.Matrix3D.FromVectorsAndOffset(normalplane1, normalplane2, normalplane3, new Vector3D(0, 0, 0)).Determinant;

            // Only an exactly zero determinant, such as one from two parallel normals, returns
            // Point3D.Undefined.
            if (D == 0)
            {
                return Point3D.Undefined;
            }

            // Each d is the plane's offset, the dot product of its normal with a point on the
            // plane, taken by treating the point as a position vector.
            double d1 = Vector3D.DotProduct(new Vector3D(pointplane1.X, pointplane1.Y, pointplane1.Z), normalplane1);
            double d2 = Vector3D.DotProduct(new Vector3D(pointplane2.X, pointplane2.Y, pointplane2.Z), normalplane2);
            double d3 = Vector3D.DotProduct(new Vector3D(pointplane3.X, pointplane3.Y, pointplane3.Z), normalplane3);

            Vector3D v1 = Vector3D.CrossProduct(normalplane2, normalplane3) * d1;
            Vector3D v2 = Vector3D.CrossProduct(normalplane3, normalplane1) * d2;
            Vector3D v3 = Vector3D.CrossProduct(normalplane1, normalplane2) * d3;

            return (Point3D)((v1 + v2 + v3) / D);
        }
    }
}
