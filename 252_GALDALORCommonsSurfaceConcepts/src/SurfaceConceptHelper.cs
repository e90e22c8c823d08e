/*
 * Reconciles where two curves on a surface meet, by moving or inserting curve points and recording
 * on each point which other curves pass through it. Groups surface concepts into clusters linked
 * by overlap, with an extra pass that links surfaces that only touch an overlapping group at a
 * corner. Also splits a set of surfaces into continuous groups by building a temporary combined
 * surface and reading its face topology. Mirrors surfaces or geometry parts inside one undo scope,
 * attaches import-diagnostics error entries to surfaces, faces and edges, and finds single-skin
 * girders attached to a panel. The curve methods change the curves they are given and add each
 * changed curve once to the caller's changedCurves list.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.RefGeometry;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Holds no fields; each helper works on its arguments, the static tolerances, the current
    /// plugin workspace or the service container.
    /// </summary>
    public static class SurfaceConceptHelper
    {
        /// <summary>
        /// Works in two passes: it first pulls each nearest-point pair of the two curves onto a
        /// common location, then makes sure each intersection point found on curve1 is stored on at
        /// least one of the curves and marked with the partner curve. A null for either curve
        /// returns without changes. Modified curve concepts are appended to changedCurves only when
        /// not already listed, so the list never gets the same curve twice from this method.
        /// </summary>
        public static void PostprocessImplicitCurveIntersectionsAddPoints(CurveConcept curve1, CurveConcept curve2, ReferentialList<CurveConcept> allCurvesInSurface, List<CurveConcept> changedCurves)
        {
            if (curve1 == null || curve2 == null)
            {
                return;
            }

           
            // The returned list holds intersection points on curve1, while the two out lists hold
            // nearest-point pairs matched by position: entry i of one list pairs with entry i of
            // the other. The numeric arguments are fixed search settings passed through unchanged.
            List<CurvePoint> pointsOnCurve1 = curve1.Curve.FindNearestPointsCurveCurve(curve2.Curve, 100, 4, Tolerance.Default, 0.1, Tolerance.Snap, out List<CurvePoint> pointsOnCurve1FromCurve2, out List<CurvePoint> pointsOnCurve2FromCurve1, out _ ); // 1 or more nearest points puts into a list

            // Indexes both out lists with the same counter, so it relies on the second list having
            // at least as many entries as the first.
            for (int index = 0; index < pointsOnCurve1FromCurve2.Count; index++)
            {
                var pointOnCurve1 = pointsOnCurve1FromCurve2[index];
                var pointOnCurve2 = pointsOnCurve2FromCurve1[index];

                // The pair's points may be moved in place here, so the CurvePoint objects in the
                // out lists can hold changed coordinates after this call.
                MakeTwoCurvesIntersectingByNearestPoints(curve1, curve2, pointOnCurve1, pointOnCurve2, allCurvesInSurface, changedCurves);
            }


            foreach (CurvePoint intersectPointOnCurve1 in pointsOnCurve1)
            {
                // Check both curves contain the intersection point of line 1 to achieve correct geometry representation
                var isPointInC1 = curve1.Curve.IsPointInCurvePoints(intersectPointOnCurve1.Point3D, out CurvePoint  cp1, out double _, out int _, out int  indexC1);
                var isPointInC2 = curve2.Curve.IsPointInCurvePoints(intersectPointOnCurve1.Point3D, out CurvePoint  cp2, out double _, out int _, out int  indexC2);

                // A point already marked with the partner curve needs no work, so the loop moves
                // on to the next intersection.
                if (isPointInC1 && cp1.IntersectionCurves.Contains(curve2.Curve)) {   continue;       }

                // Same test from the other side: the point is on curve2 and already marked with
                // curve1.
                if (isPointInC2 &&  cp2.IntersectionCurves.Contains(curve1.Curve)) {   continue;       }
                
                // Neither curve has a point here, so a new point is inserted into curve2 only;
                // curve1 is not given a new point in this branch.
                if (!isPointInC1 && !isPointInC2)
                {
                    // A negative return means nothing was inserted, and then neither marking nor
                    // the changedCurves update happens.
                    var insertedIndexC2 = curve2.Curve.InsertCurvePointCloseToCurve(intersectPointOnCurve1);

                    if (insertedIndexC2 >= 0)
                    {
                        // Maps the index in the geometric curve to the index of the matching
                        // curve-point concept, then creates a concept point with the
                        // intersection's coordinates at that position.
                        var indexCurveConcept = curve2.DetectIndexFromGeometryCurveIndex(insertedIndexC2, out _);
                        curve2.CreateCurvePointConcept(indexCurveConcept, intersectPointOnCurve1.X, intersectPointOnCurve1.Y, intersectPointOnCurve1.Z);
                        intersectPointOnCurve1.AddIntersectionCurve(curve1.Curve);
                        // The concept point just created is marked with curve1, so later passes
                        // treat this location as a known crossing of the two curves.
                        curve2.CurvePlanePoints[indexCurveConcept].Point.AddIntersectionCurve(curve1.Curve);

                        if (!changedCurves.Contains(curve2))
                        {
                            changedCurves.Add(curve2);
                        }
                    }
                    
                } else if (isPointInC1)
                {
                    cp1.AddIntersectionCurve(curve2.Curve);
                }
                else
                {
                    // Reached when the point exists on curve2 only; the existing point is marked
                    // with curve1 instead of a new one being inserted.
                    cp2.AddIntersectionCurve(curve1.Curve);
                }
                
                
               
            }

        }

        /// <summary>
        /// Decides which of the two curves may have a point moved so that both meet at one
        /// location, then applies the move through UpdatePointCoordinatesFromIntersectingCurve. A
        /// curve is held fixed when its point is already shared with a third curve, when its
        /// curve-point concept is not defined by coordinates, or when a projection adjustment
        /// fails. When both may move and neither has a projection, both go to the midpoint; when
        /// both may move and a projection exists, the curve that deviates less takes the other's
        /// point and the other follows. Both fixed means no change.
        /// </summary>
        private static void MakeTwoCurvesIntersectingByNearestPoints(CurveConcept curve1, CurveConcept curve2, CurvePoint pointOnCurve1, CurvePoint pointOnCurve2, ReferentialList<CurveConcept> allCurvesInSurface, List<CurveConcept> changedCurves)
        {
            // Fixed value passed as the last argument of
            // AdjustPointAlongCurveIntoOtherCurveProjection; nothing in this method derives it
            // from a curve length.
            const double onePercentOfCurveNaturalLength = 0.2;
            bool curve1ProjectionExist = false;
            bool curve2ProjectionExist = false;
            // True means the curve's point may still be moved; every check below can only clear
            // these flags and nothing sets them back to true.
            bool curve1ConstraintCurve = true;
            bool curve2ConstraintCurve = true;

            // Hold the pair points after sliding them into the partner curve's projection; they
            // stay null when the partner has no projection or the slide fails.
            Point3D? adjustedPointC1 = null;
            Point3D? adjustedPointC2 = null;
            
            // Curve1 counts as projected only when its plane is defined and it also has projection
            // points, a general location plane or an inline plane. Then curve2's point is slid
            // along curve2 into curve1's projection, and a failed slide clears curve1's freedom
            // flag.
            if (curve1.ProjectionPlane != EnumProjection.Undefined &&  (curve1.ProjectionPlanePoints.Any() || curve1.GeneralLocationPlane.HasValue || curve1.GeneralLocationPlaneInline != null))
            {
                curve1ProjectionExist = true;
                adjustedPointC2 = curve2.Curve.AdjustPointAlongCurveIntoOtherCurveProjection(pointOnCurve2.Point3D, curve1.Curve, onePercentOfCurveNaturalLength);
                
                if (adjustedPointC2 == null)
                {
                    curve1ConstraintCurve = false;
                }
            }
            
            
            // Mirror of the projection check above with the roles swapped: curve1's point is slid
            // into curve2's projection, and a failure clears curve2's flag.
            if (curve2.ProjectionPlane != EnumProjection.Undefined && (curve2.ProjectionPlanePoints.Any() || curve2.GeneralLocationPlane.HasValue || curve2.GeneralLocationPlaneInline != null))
            {
                curve2ProjectionExist = true;
                adjustedPointC1 = curve1.Curve.AdjustPointAlongCurveIntoOtherCurveProjection(pointOnCurve1.Point3D, curve2.Curve, onePercentOfCurveNaturalLength);
                
                if (adjustedPointC1 == null)
                {
                    curve2ConstraintCurve = false;
                }
            }
                
            // Both indexes are assigned in either branch below, which lets later code use them
            // without initialisation.
            int curve1PointsIndex;
            int curve2PointsIndex;
            CurvePoint closestCurvePointC1 = null;
            CurvePoint closestCurvePointC2 = null;

            // With an adjusted point, the existing curve point is searched between the original
            // and adjusted positions, and then pointOnCurve1 itself is moved to the adjusted
            // position; without one, the search is for an exact match at the original position.
            if (adjustedPointC1.HasValue)
            {
                curve1.Curve.IsPointRangeInCurvePoints(pointOnCurve1.Point3D, adjustedPointC1.Value, out  closestCurvePointC1, out curve1PointsIndex);
                
                // Changes the caller's CurvePoint object, so the averaging and deviation steps
                // below work from the adjusted coordinates.
                pointOnCurve1.Point3D = adjustedPointC1.Value;
            }
            else
            {
                curve1.Curve.IsPointInCurvePoints(pointOnCurve1.Point3D, out closestCurvePointC1, out _, out _, out curve1PointsIndex);
            }
            
            // Same lookup and in-place move for the point on curve2.
            if (adjustedPointC2.HasValue)
            {
                curve2.Curve.IsPointRangeInCurvePoints(pointOnCurve2.Point3D, adjustedPointC2.Value, out closestCurvePointC2, out curve2PointsIndex);
                
                pointOnCurve2.Point3D = adjustedPointC2.Value;
            }
            else
            {
                curve2.Curve.IsPointInCurvePoints(pointOnCurve2.Point3D, out  closestCurvePointC2, out _, out _, out curve2PointsIndex);
            }
            
            // Curve1 becomes fixed if any third curve in the surface has a point marked with
            // curve1 within snap distance of curve1's matched point, so a point already shared
            // with another curve stays put.
            if (curve1ConstraintCurve && closestCurvePointC1 != null)
            {
                foreach (var curveConcept in allCurvesInSurface)
                {
                    // The two curves being joined are skipped, so only third curves can fix
                    // curve1.
                    if (curveConcept.Value == curve1 || curveConcept.Value == curve2)
                    {
                        continue;
                    }

                    foreach (CurvePoint curvePoint in curveConcept.Value.Curve.CurvePoints)
                    {
                        // Squared distance against the squared snap tolerance gives the same
                        // result as comparing plain distances without a square root.
                        if (curvePoint.IntersectionCurves.Contains(curve1.Curve) && curvePoint.DistanceToSquared(closestCurvePointC1) < Tolerance.SnapSquared)
                        {
                            curve1ConstraintCurve = false;
                            break;
                        }
                    }
                    
                    // Stops scanning remaining curves once curve1 is fixed; the inner break only
                    // leaves the point loop.
                    if (!curve1ConstraintCurve)
                    {
                        break;
                    }
                }

                // A curve-point concept defined by anything other than plain coordinates also
                // fixes curve1; a missing concept at that index leaves the flag as it is.
                if (curve1ConstraintCurve && closestCurvePointC1 != null)
                {
                    CurvePointConcept curvePointConcept = curve1.GetCurvePointConcept(curve1PointsIndex);

                    if (curvePointConcept != null)
                    {
                        if (!(curvePointConcept.Definition is CoordinatePointDefinition))
                        {
                            curve1ConstraintCurve = false;
                        }
                    }
                }
            }

            // Same two checks for curve2, looking for third-curve points marked with curve2 near
            // curve2's matched point and for a non-coordinate point definition.
            if (curve2ConstraintCurve && closestCurvePointC2 != null)
            {
                foreach (var curveConcept in allCurvesInSurface)
                {
                    if (curveConcept.Value == curve1 || curveConcept.Value == curve2)
                    {
                        continue;
                    }

                    foreach (CurvePoint curvePoint in curveConcept.Value.Curve.CurvePoints)
                    {
                        if (curvePoint.IntersectionCurves.Contains(curve2.Curve) && curvePoint.DistanceToSquared(closestCurvePointC2) < Tolerance.SnapSquared)
                        {
                            curve2ConstraintCurve = false;
                            break;
                        }
                    }
                    
                    if (!curve2ConstraintCurve)
                    {
                        break;
                    }
                }

                if (curve2ConstraintCurve && closestCurvePointC2 != null)
                {
                    CurvePointConcept curvePointConcept = curve2.GetCurvePointConcept(curve2PointsIndex);

                    if (curvePointConcept != null)
                    {
                        if (!(curvePointConcept.Definition is CoordinatePointDefinition))
                        {
                            curve2ConstraintCurve = false;
                        }
                    }

                }
            }
                    
            // Collects the curves other than the partner that already pass through each matched
            // point; both lists start empty so the counts below are zero when no point was
            // matched.
            List<Curve> curvesThroughClosestCurvePointC2 = new List<Curve>();
            List<Curve> curvesThroughClosestCurvePointC1 = new List<Curve>();
            if (closestCurvePointC1 != null)
            {
                curvesThroughClosestCurvePointC1 = closestCurvePointC1.IntersectionCurves.FindAll(p => p != curve2.Curve);

                // Any third curve through curve1's matched point fixes curve1.
                if (curvesThroughClosestCurvePointC1.Count > 0)
                {
                    curve1ConstraintCurve = false;
                }
            }

            if (closestCurvePointC2 != null)
            {
                curvesThroughClosestCurvePointC2 = closestCurvePointC2.IntersectionCurves.FindAll(p => p != curve1.Curve);
            }
            

            // Curve2 is fixed only when exactly one third curve passes through its matched point
            // and fewer than two pass through curve1's. Example: counts 0 and 1 fix curve2, while
            // counts 0 and 2 leave its flag as set earlier.
            if (curvesThroughClosestCurvePointC1.Count < 2 && curvesThroughClosestCurvePointC2.Count < 2 && curvesThroughClosestCurvePointC2.Count > 0)
            {
                curve2ConstraintCurve = false;
            }
                    
                    
            // With both curves fixed no point is moved and nothing is added to changedCurves.
            if (!(curve1ConstraintCurve || curve2ConstraintCurve))
            {
                return;
            }
            
            // Average
            if (!curve1ProjectionExist && !curve2ProjectionExist && curve1ConstraintCurve && curve2ConstraintCurve)
            {
                // Both curves free and neither projected: each point goes to the midpoint.
                // Example: (0,0,0) and (2,4,0) both become (1,2,0), after which curve1's point
                // copies the new curve2 coordinates.
                pointOnCurve2.Point3D = new Point3D((pointOnCurve2.X + pointOnCurve1.X) / 2, (pointOnCurve2.Y + pointOnCurve1.Y) / 2, (pointOnCurve2.Z + pointOnCurve1.Z) / 2);
                pointOnCurve1.Point3D = new Point3D(pointOnCurve2.X, pointOnCurve2.Y, pointOnCurve2.Z);
                
                // Adjustment was done, updating point, even though only other curve exist.
                curve1.UpdatePointCoordinatesFromIntersectingCurve(curve2, pointOnCurve1, closestCurvePointC1, curve1PointsIndex );


                // Each curve is updated and listed as changed, because both points have moved to
                // the average.
                if (!changedCurves.Contains(curve1))
                {
                    changedCurves.Add(curve1);
                }
                
                curve2.UpdatePointCoordinatesFromIntersectingCurve(curve1, pointOnCurve2, closestCurvePointC2, curve2PointsIndex );
                

                if (!changedCurves.Contains(curve2))
                {
                    changedCurves.Add(curve2);
                }
                
                return;
            }

            // Curve1 is fixed, so curve2's matched point takes pointOnCurve1's coordinates, which
            // may already be slid into curve2's projection.
            if (!curve1ConstraintCurve)
            {
                // Pick the point from other curve point
                curve2.UpdatePointCoordinatesFromIntersectingCurve(curve1, pointOnCurve1, closestCurvePointC2, curve2PointsIndex );

                if (!changedCurves.Contains(curve2))
                {
                    changedCurves.Add(curve2);
                }
                
                return;
            }

            // Curve2 is fixed, so curve1's matched point takes pointOnCurve2's coordinates
            // instead.
            if (!curve2ConstraintCurve)
            {
                curve1.UpdatePointCoordinatesFromIntersectingCurve(curve2, pointOnCurve2, closestCurvePointC1, curve1PointsIndex);

                if (!changedCurves.Contains(curve1))
                {
                    changedCurves.Add(curve1);
                }
                return;
            }
            
            // Both curves may move and at least one has a projection; each curve reports how far
            // it would deviate if given the other curve's point, and those two values choose which
            // curve gives way.
            var deviationRateC1 = curve1.Curve.DeviationToNewPoint(pointOnCurve2);
            var deviationRateC2 = curve2.Curve.DeviationToNewPoint(pointOnCurve1);
            
            // Intersection at curve 1
            if (deviationRateC1 < deviationRateC2 && (closestCurvePointC2 != null || closestCurvePointC1 == null) || closestCurvePointC1 == null && closestCurvePointC2 != null)
            {
                // Curve1 takes curve2's point when it deviates less and curve2 has a matched point
                // or curve1 has none, or whenever only curve2 has a matched point. Curve2 is then
                // updated with the same coordinates so both end at one location.
                curve1.UpdatePointCoordinatesFromIntersectingCurve(curve2, pointOnCurve2, closestCurvePointC1, curve1PointsIndex);
                
                if (!changedCurves.Contains(curve1))
                {
                    changedCurves.Add(curve1);
                }

                // Update the non-updated point/curve
                pointOnCurve1.Point3D = new Point3D(pointOnCurve2.X, pointOnCurve2.Y, pointOnCurve2.Z);
                // Curve2 is updated after pointOnCurve1 was overwritten with curve2's coordinates,
                // so both curves now share one position.
                curve2.UpdatePointCoordinatesFromIntersectingCurve(curve1, pointOnCurve1, closestCurvePointC2, curve2PointsIndex);

                if (!changedCurves.Contains(curve2))
                {
                    changedCurves.Add(curve2);
                }
                
            }
            else
            {
                // Otherwise curve2 takes curve1's point first, and curve1 is then updated with the
                // same coordinates copied into pointOnCurve2.
                curve2.UpdatePointCoordinatesFromIntersectingCurve(curve1, pointOnCurve1, closestCurvePointC2, curve2PointsIndex);

                if (!changedCurves.Contains(curve2))
                {
                    changedCurves.Add(curve2);
                }

                // Update the non-updated point/curve
                pointOnCurve2.Point3D = new Point3D(pointOnCurve1.X, pointOnCurve1.Y,pointOnCurve1.Z);
                curve1.UpdatePointCoordinatesFromIntersectingCurve(curve2, pointOnCurve2, closestCurvePointC1, curve1PointsIndex);

                if (!changedCurves.Contains(curve1))
                {
                    changedCurves.Add(curve1);
                }
            }

        }

        /// <summary>
        /// Returns the surfaces grouped into clusters where every member is linked to the others
        /// through chains of overlap; a surface that overlaps nothing forms a cluster of its own,
        /// and each distinct input surface appears in exactly one cluster. Null or empty input
        /// gives an empty list. Works in three stages: pairwise testing into symmetric maps,
        /// building clusters of surfaces that only touch others, and a final connected-component
        /// walk over the overlap map.
        /// </summary>
        public static List<HashSet<SurfaceConceptBase>> FindOverlappingSurfaces(List<SurfaceConceptBase> surfaces)
        {
            if (surfaces == null || surfaces.Count <= 0)
            {
                return new List<HashSet<SurfaceConceptBase>>();
            }

            // Surfaces not yet placed in a final cluster; the set also drops repeated entries from
            // the input.
            HashSet<SurfaceConceptBase> surfacesRemaining = new HashSet<SurfaceConceptBase>(surfaces);
            // Every surface that took part in at least one touching-but-not-overlapping pair,
            // consumed by the contact clustering below.
            HashSet<SurfaceConceptBase> surfacesInClustersWithOverlap = new HashSet<SurfaceConceptBase>();

            // Both maps are symmetric adjacency lists: if A lists B then B lists A. A surface has
            // no key in a map when it has no pair of that kind.
            Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>> overlapMap = new Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>>();
            Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>> nonOverlapContactMap = new Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>>();
            List<HashSet<SurfaceConceptBase>> clusters;

            // Each unordered pair is tested once; for example four surfaces lead to six
            // IsOverlapping calls.
            for (int j = 0; j < surfaces.Count; j++)
            {
                for (int i = j + 1; i < surfaces.Count; i++)
                {

                    bool isBoundingNotOverlap;
                    // A pair that does not overlap is still recorded as a contact when the out
                    // flag is set; otherwise the pair is not stored at all.
                    if (surfaces[j].Surface.IsOverlapping(surfaces[i].Surface, out isBoundingNotOverlap))
                    {
                        // Add to overlapMap, seems doubling the list for every hit, but helps to collect all overlaps
                        if (overlapMap.ContainsKey(surfaces[j]))
                        {
                            // Adding both directions keeps the map symmetric, which the
                            // breadth-first walks below depend on.
                            overlapMap[surfaces[j]].Add(surfaces[i]);
                        } 
                        else 
                        {
                            overlapMap.Add(surfaces[j], new List<SurfaceConceptBase>{surfaces[i]} );
                        }
                        if (overlapMap.ContainsKey(surfaces[i]))
                        {
                            overlapMap[surfaces[i]].Add(surfaces[j]);
                        } 
                        else 
                        {
                            overlapMap.Add(surfaces[i], new List<SurfaceConceptBase>{surfaces[j]});
                        }
                    } 
                    else if (isBoundingNotOverlap)
                    {
                        // Contact pairs are stored the same way, symmetric and keyed by both
                        // surfaces.
                        if (nonOverlapContactMap.ContainsKey(surfaces[j]))
                        {
                            nonOverlapContactMap[surfaces[j]].Add(surfaces[i]);
                        }
                        else
                        {
                            nonOverlapContactMap.Add(surfaces[j], new List<SurfaceConceptBase> { surfaces[i] });
                        }
                        if (nonOverlapContactMap.ContainsKey(surfaces[i]))
                        {
                            nonOverlapContactMap[surfaces[i]].Add(surfaces[j]);
                        }
                        else
                        {
                            nonOverlapContactMap.Add(surfaces[i], new List<SurfaceConceptBase> { surfaces[j] });
                        }
                        surfacesInClustersWithOverlap.Add(surfaces[j]);
                        surfacesInClustersWithOverlap.Add(surfaces[i]);
                    }
                }
            }

            
            // First clustering: groups surfaces linked only through contacts and having no overlap
            // of their own. Overlapping surfaces are never seeds and never members, but are
            // removed from the pending set when reached.
            clusters = new List<HashSet<SurfaceConceptBase>>();
            while (surfacesInClustersWithOverlap.Count > 0)
            {
                SurfaceConceptBase startSurface = surfacesInClustersWithOverlap.First();
                surfacesInClustersWithOverlap.Remove(startSurface);

                if (overlapMap.ContainsKey(startSurface))
                {
                    // A surface that overlaps something is dropped here; it will be placed by the
                    // final overlap walk.
                    continue;
                }

                HashSet<SurfaceConceptBase> nextCluster = new HashSet<SurfaceConceptBase>{startSurface};
                clusters.Add(nextCluster);

                // Breadth-first growth: each round adds the contacts of the previous round's
                // surfaces, and the loop stops when a round finds nothing new.
                while (nextCluster.Count > 0) 
                {
                    var currentCluster = new HashSet<SurfaceConceptBase>();
                    foreach (SurfaceConceptBase surfaceForContact in nextCluster)
                    {
                        if (nonOverlapContactMap.TryGetValue(surfaceForContact, out var contactsForCurrent))
                        {
                            foreach (SurfaceConceptBase contact in contactsForCurrent)
                            {
                                // Removing each surface from the pending set when first reached
                                // means it is visited once, so the walk always ends.
                                if (surfacesInClustersWithOverlap.Contains(contact))
                                {
                                    surfacesInClustersWithOverlap.Remove(contact);
                                    if (!overlapMap.ContainsKey(contact))
                                    {
                                        currentCluster.Add(contact);
                                    }
                                }
                            }
                        }
                    }
                    // The last cluster in the list is the one created for the current seed, so new
                    // members join it.
                    clusters.Last().UnionWith(currentCluster);
                    nextCluster = currentCluster;
                }
            }

            // Find surfaces at corner of surfaces
            foreach (HashSet<SurfaceConceptBase> cluster in clusters)
            {
                // For each contact cluster, looks for a member that touches an overlapping
                // surface; only the first such overlapping contact is used.
                SurfaceConceptBase adjacent = null;
                foreach (SurfaceConceptBase s in cluster)
                {
                    if (nonOverlapContactMap.TryGetValue(s, out var contacts))
                    {
                        adjacent = contacts.FirstOrDefault(t => overlapMap.ContainsKey(t));
                        if (adjacent != null)
                        {
                            break;
                        }
                    }
                }

                if (adjacent != null)
                {
                    // A member without an overlap entry stands for the cluster in the containment
                    // test below.
                    var solo = cluster.FirstOrDefault(t => !overlapMap.ContainsKey(t));
                    if (solo != null && overlapMap.TryGetValue(adjacent, out var adjacentOverlaps))
                    {
                        foreach (SurfaceConceptBase adjSurface in adjacentOverlaps)
                        {
                            // When that member lies on one of the surfaces overlapping the
                            // adjacent one, every cluster member gets a two-way overlap link with
                            // that surface, with Contains checks preventing repeated entries. Only
                            // the first matching surface is linked, because of the break.
                            if (SamePlaneAndNotIntersectingSurfaces_IsSurfaceInsideOtherSurface(solo, adjSurface))
                            {
                                foreach (SurfaceConceptBase surfaceInCluster in cluster)
                                {
                                    if (overlapMap.ContainsKey(adjSurface))
                                    {
                                        if (!overlapMap[adjSurface].Contains(surfaceInCluster))
                                        {
                                            overlapMap[adjSurface].Add(surfaceInCluster);
                                        }    
                                    } 
                                    else
                                    {
                                        overlapMap.Add(adjSurface, new List<SurfaceConceptBase>{surfaceInCluster});
                                    }

                                    if (overlapMap.ContainsKey(surfaceInCluster))
                                    {
                                        if (!overlapMap[surfaceInCluster].Contains(adjSurface))
                                        {
                                            overlapMap[surfaceInCluster].Add(adjSurface);
                                        }
                                    } 
                                    else 
                                    {
                                        overlapMap.Add(surfaceInCluster, new List<SurfaceConceptBase>{adjSurface});
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }

            

            // Final clustering: connected components of the overlap map, including the links added
            // above, over every input surface.
            clusters = new List<HashSet<SurfaceConceptBase>>();

            while (surfacesRemaining.Count > 0)
            {
                var nextCluster = new HashSet<SurfaceConceptBase>{surfacesRemaining.First()};
                clusters.Add(nextCluster);
                // Removes the seed so it cannot be found again as its own neighbour.
                foreach (SurfaceConceptBase s in nextCluster)
                {
                    surfacesRemaining.Remove(s);
                }
                while (nextCluster.Count > 0) 
                {
                    var neighbours = new HashSet<SurfaceConceptBase>();
                    foreach (SurfaceConceptBase s in nextCluster)
                    {
                        if (overlapMap.TryGetValue(s, out var overlaps))
                        {
                            foreach (SurfaceConceptBase sn in overlaps)
                            {
                                // Only surfaces still pending become neighbours, and they are
                                // removed right after, so each surface joins exactly one cluster.
                                if (surfacesRemaining.Contains(sn))
                                {
                                    neighbours.Add(sn);
                                }
                            }
                        }
                    }
                    clusters.Last().UnionWith(neighbours);
                   
                    foreach (SurfaceConceptBase s in neighbours)
                    {
                        surfacesRemaining.Remove(s);
                    }
                    nextCluster = neighbours;
                }
            }

            return clusters;
        }


        /// <summary>
        /// Same three-stage clustering as FindOverlappingSurfaces, except that only pairs
        /// containing newSurface are tested, so existing surfaces are linked to each other only
        /// through newSurface or through the corner pass. An empty or null existingSurfaces gives
        /// an empty list, without a cluster for newSurface.
        /// </summary>
        public static List<HashSet<SurfaceConceptBase>> FindSurfaceOverlappingNewSurface(SurfaceConceptBase newSurface, List<SurfaceConceptBase> existingSurfaces)
        {
            if (existingSurfaces == null || existingSurfaces.Count <= 0)
            {
                return new List<HashSet<SurfaceConceptBase>>();
            }

            // The set of surfaces to place in final clusters includes newSurface, so it always
            // ends up in some cluster.
            var surfaces = new HashSet<SurfaceConceptBase>(existingSurfaces);
            surfaces.Add(newSurface);

            HashSet<SurfaceConceptBase> surfacesInClustersWithOverlap = new HashSet<SurfaceConceptBase>();

            Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>> overlapMap = new Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>>();
            Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>> nonOverlapContactMap = new Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>>();
            List<HashSet<SurfaceConceptBase>> clusters;

            // One test per existing surface rather than one per pair, for example five tests for
            // five existing surfaces.
            foreach (SurfaceConceptBase existingSurface in existingSurfaces)
            {
                    bool isBoundingNotOverlap;
                    // Overlap pairs are recorded in both directions so the final walk can reach
                    // existing surfaces from newSurface and back.
                    if (newSurface.Surface.IsOverlapping(existingSurface.Surface, out isBoundingNotOverlap))
                    {
                        // Add to overlapMap, seems doubling the list for every hit, but helps to collect all overlaps
                        if (overlapMap.ContainsKey(newSurface))
                        {
                            overlapMap[newSurface].Add(existingSurface);
                        } 
                        else 
                        {
                            overlapMap.Add(newSurface, new List<SurfaceConceptBase>{existingSurface} );
                        }
                        if (overlapMap.ContainsKey(existingSurface))
                        {
                            overlapMap[existingSurface].Add(newSurface);
                        } 
                        else 
                        {
                            overlapMap.Add(existingSurface, new List<SurfaceConceptBase>{newSurface});
                        }
                    } 
                    else if (isBoundingNotOverlap)
                    {
                        if (nonOverlapContactMap.ContainsKey(newSurface))
                        {
                            nonOverlapContactMap[newSurface].Add(existingSurface);
                        }
                        else
                        {
                            nonOverlapContactMap.Add(newSurface, new List<SurfaceConceptBase> { existingSurface });
                        }
                        if (nonOverlapContactMap.ContainsKey(existingSurface))
                        {
                            nonOverlapContactMap[existingSurface].Add(newSurface);
                        }
                        else
                        {
                            nonOverlapContactMap.Add(existingSurface, new List<SurfaceConceptBase> { newSurface });
                        }
                        // Both surfaces of a contact-only pair are queued for the contact
                        // clustering below.
                        surfacesInClustersWithOverlap.Add(newSurface);
                        surfacesInClustersWithOverlap.Add(existingSurface);                        
                    }
            }

            
            clusters = new List<HashSet<SurfaceConceptBase>>();
            // Builds clusters of contact-only surfaces exactly as in FindOverlappingSurfaces,
            // skipping surfaces that have any overlap entry.
            while (surfacesInClustersWithOverlap.Count > 0)
            {
                SurfaceConceptBase startSurface = surfacesInClustersWithOverlap.First();
                surfacesInClustersWithOverlap.Remove(startSurface);

                if (overlapMap.ContainsKey(startSurface))
                {
                    continue;
                }

                HashSet<SurfaceConceptBase> nextCluster = new HashSet<SurfaceConceptBase>{startSurface};
                clusters.Add(nextCluster);

                while (nextCluster.Count > 0) 
                {
                    var currentCluster = new HashSet<SurfaceConceptBase>();
                    foreach (SurfaceConceptBase surfaceForContact in nextCluster)
                    {
                        if (nonOverlapContactMap.TryGetValue(surfaceForContact, out var contactsForCurrent))
                        {
                            foreach (SurfaceConceptBase contact in contactsForCurrent)
                            {
                                if (surfacesInClustersWithOverlap.Contains(contact))
                                {
                                    surfacesInClustersWithOverlap.Remove(contact);
                                    if (!overlapMap.ContainsKey(contact))
                                    {
                                        currentCluster.Add(contact);
                                    }
                                }
                            }
                        }
                    }
                    clusters.Last().UnionWith(currentCluster);
                    nextCluster = currentCluster;
                }
            }

            // Find surfaces at corner of surfaces
            foreach (HashSet<SurfaceConceptBase> cluster in clusters)
            {
                // Corner pass: a contact cluster next to an overlapping surface is linked into the
                // overlap map when one of its members lies on a surface overlapping that
                // neighbour.
                SurfaceConceptBase adjacent = null;
                foreach (SurfaceConceptBase s in cluster)
                {
                    if (nonOverlapContactMap.TryGetValue(s, out var contacts))
                    {
                        adjacent = contacts.FirstOrDefault(t => overlapMap.ContainsKey(t));
                        if (adjacent != null)
                        {
                            break;
                        }
                    }
                }

                if (adjacent != null)
                {
                    var solo = cluster.FirstOrDefault(t => !overlapMap.ContainsKey(t));
                    if (solo != null && overlapMap.TryGetValue(adjacent, out var adjacentOverlaps))
                    {
                        foreach (SurfaceConceptBase adjSurface in adjacentOverlaps)
                        {
                            if (SamePlaneAndNotIntersectingSurfaces_IsSurfaceInsideOtherSurface(solo, adjSurface))
                            {
                                foreach (SurfaceConceptBase surfaceInCluster in cluster)
                                {
                                    if (overlapMap.ContainsKey(adjSurface))
                                    {
                                        if (!overlapMap[adjSurface].Contains(surfaceInCluster))
                                        {
                                            overlapMap[adjSurface].Add(surfaceInCluster);
                                        }    
                                    } 
                                    else
                                    {
                                        overlapMap.Add(adjSurface, new List<SurfaceConceptBase>{surfaceInCluster});
                                    }

                                    if (overlapMap.ContainsKey(surfaceInCluster))
                                    {
                                        if (!overlapMap[surfaceInCluster].Contains(adjSurface))
                                        {
                                            overlapMap[surfaceInCluster].Add(adjSurface);
                                        }
                                    } 
                                    else 
                                    {
                                        overlapMap.Add(surfaceInCluster, new List<SurfaceConceptBase>{adjSurface});
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }

            // Connected components of the overlap map over all surfaces plus newSurface; surfaces
            // with no link form single-surface clusters.
            clusters = new List<HashSet<SurfaceConceptBase>>();

            while (surfaces.Count > 0)
            {
                var nextCluster = new HashSet<SurfaceConceptBase>{surfaces.First()};
                clusters.Add(nextCluster);
                foreach (SurfaceConceptBase s in nextCluster)
                {
                    surfaces.Remove(s);
                }
                while (nextCluster.Count > 0) 
                {
                    var neighbours = new HashSet<SurfaceConceptBase>();
                    foreach (SurfaceConceptBase s in nextCluster)
                    {
                        if (overlapMap.TryGetValue(s, out var overlaps))
                        {
                            foreach (SurfaceConceptBase sn in overlaps)
                            {
                                if (surfaces.Contains(sn))
                                {
                                    neighbours.Add(sn);
                                }
                            }
                        }
                    }
                    clusters.Last().UnionWith(neighbours);
                   
                    foreach (SurfaceConceptBase s in neighbours)
                    {
                        surfaces.Remove(s);
                    }
                    nextCluster = neighbours;
                }
            }

            return clusters;
        }
        
        /// <summary>
        /// Returns true when the bounding boxes overlap within snap tolerance and the midpoint of
        /// the first edge of surface1's boundary wire lies on surface2. Only that first edge is
        /// checked, because the loop returns on its first pass; a boundary wire with no edges gives
        /// false.
        /// </summary>
        private static bool SamePlaneAndNotIntersectingSurfaces_IsSurfaceInsideOtherSurface(SurfaceConceptBase surface1,
            SurfaceConceptBase surface2)
        {
            // Quick check for bounding boxes first
            if (!surface1.BoundingBox.IsOverlapping(surface2.BoundingBox, Tolerance.Snap))
            {
                return false;
            }

            foreach (Edge edge in surface1.Surface.GetBoundaryWire())
            {
                Point3D mid = edge.GetMidPoint();

                return surface2.Surface.IsPointOnSurface(mid, false);
            }

            return false;
        }

        /// <summary>
        /// Get groups of continuous surfaces
        ///
        /// </summary>
        /// <param name="surfaces">List of input surfaces</param>
        /// <returns>List continuous face groups</returns>
        public static List<List<SurfaceConceptBase>> GetContinuousClusters(this ICollection<SurfaceConceptBase> surfaces)
        {
            // Null or empty input returns an empty list; when no discontinuity is found every
            // surface goes into one group, copied into a new list.
            if (surfaces == null || surfaces.Count <= 0)
            {
                return new List<List<SurfaceConceptBase>>();
            }

            if (HasDiscontinuity(surfaces, out var clusters))
            {
                return clusters;
            }

            return new List<List<SurfaceConceptBase>> {surfaces.ToList() };
        }

        /// <summary>
        /// Returns true if given surfaces can not be represented as a single surface.
        /// Gaps between surfaces or surfaces not overlapping are considered discontinuos
        /// </summary>
        /// <param name="surfaces">List of surfaces</param>
        /// <param name="continuousClusters">Reference return parameter: Each group of surfaces contain contineous surfaces</param>
        /// <returns>True if discontinuities are found and continuousClusters param filled</returns>
        private static bool HasDiscontinuity(ICollection<SurfaceConceptBase> surfaces, out List<List<SurfaceConceptBase>> continuousClusters)
        {
            // Stays null whenever the method returns false, so callers must read it only after a
            // true result.
            continuousClusters = null;

            // Zero or one surface cannot be discontinuous.
            if (surfaces == null || surfaces.Count < 2)
            {
                return false;
            }

            // Wraps each concept's surface in a TransformedSurface and adds it to a temporary
            // combined surface; Prepare is called before the topology is built from it. The name
            // is only a label built from the first surface's name.
            var combinedSurface = new Surface { Name = "Combined " + surfaces.First().Name + " ..." };

            foreach (SurfaceConceptBase sConc in surfaces)
            {
                combinedSurface.AddSurfaceToCombine(new TransformedSurface(sConc.Surface));
            }

            combinedSurface.Prepare();

            // The reference topology of the combined surface is split into groups of connected
            // faces; exactly one group means the surfaces form one continuous piece.
            var rt = new RefTopology();
            rt.Add(combinedSurface, (TransformationInfo)null);
            var faceList = new HashSet<RefFace>(rt.Faces);
            var faceGroups = GetFaceGroupsHelper.GetFaceGroups(rt.Faces, faceList);
            if (faceGroups.Count == 1) // Only one continuous group
            {
                return false;
            }

            continuousClusters = new List<List<SurfaceConceptBase>>();
            foreach (var faceGroup in faceGroups) 
            {
                var resultSet = new HashSet<SurfaceConceptBase>();  
                foreach (var refFace in faceGroup)
                {
                    // Each face is mapped back to its source concept; faces that cannot be mapped
                    // are skipped, and the set keeps one entry per concept even when several faces
                    // of a group come from it.
                    var surface = GetSubSurfaceConceptFromRefFace(refFace, combinedSurface, surfaces);
                    if (surface != null)
                    {
                        resultSet.Add(surface);
                    }
                }
                // A group whose faces all failed to map back produces an empty cluster.
                continuousClusters.Add(resultSet.ToList());
            }
               
            return true;
        }


        /// <summary>
        /// RefFace from combined surface does not allow recovering subsurface so here is the logic
        /// to find it
        /// </summary>
        /// <param name="face"></param>
        /// <param name="combinedSurface"></param>
        /// <param name="surfacesOnCombinedSurface"></param>
        /// <returns></returns>
        private static SurfaceConceptBase GetSubSurfaceConceptFromRefFace(RefFace face, Surface combinedSurface, IEnumerable<SurfaceConceptBase> surfacesOnCombinedSurface )
        {
            // Only the first sub-face of the reference face is used: its sub-surface is matched to
            // the ProducedSurface of an entry in SurfacesToCombine to get the original Surface,
            // and that Surface is then matched with == against the concepts. Null comes back when
            // either lookup finds nothing.
            Surface realSurface = combinedSurface.SurfacesToCombine.FirstOrDefault(sc => sc.ProducedSurface == face.Faces[0].SubSurface)?.Surface;
            return  surfacesOnCombinedSurface.FirstOrDefault(s => s.Surface == realSurface);
        }

        /// <summary>
        /// Mirrors each surface inside one undo scope and publishes a ModelTransformed workspace
        /// change only when at least one Mirror call returned non-null. Returns early for an empty
        /// list or when there is no current PluginWorkspace; the list itself must not be null.
        /// </summary>
        public static void Mirror(List<SurfaceConceptBase> surfs)
        {
            if (!surfs.Any())
            {
                return;
            }

            var workspace = PluginWorkspace.CurrentInstance() as PluginWorkspace;
            if (workspace == null)
            {
                return;
            }

            var mirrorSuccess = false;

            // Complete is called only after every surface was handled; the scope is disposed by
            // the using block in all cases.
            using (var undoscope = workspace.BeginUndoScope())
            {
                foreach (var s in surfs)
                {
                    if (s.Mirror() != null)
                    {
                        mirrorSuccess = true;
                    }
                }
                undoscope.Complete();
            }

            if (mirrorSuccess)
            {
                ServiceContainer.Current.Resolve<IEventAggregator>()
                    .Publish<WorkspaceChanged>(new WorkspaceChanged(Plugin.Messages.WorkspaceChangeAction.ModelTransformed, workspace, EnumWorkspaceChangedItem.AllGeometry));
            }
        }

        /// <summary>
        /// Same flow for geometry parts, except that the workspace change is always published after
        /// the undo scope, since the Mirror result is not checked here.
        /// </summary>
        public static void Mirror(List<IGeometryPart> parts)
        {
            if (!parts.Any())
            {
                return;
            }

            var workspace = PluginWorkspace.CurrentInstance() as PluginWorkspace;
            if (workspace == null)
            {
                return;
            }

            using (var undoscope = workspace.BeginUndoScope())
            {
                foreach (var s in parts)
                {
                    s.Mirror();
                }
                undoscope.Complete();
            }

            ServiceContainer.Current.Resolve<IEventAggregator>()
                .Publish<WorkspaceChanged>(new WorkspaceChanged(Plugin.Messages.WorkspaceChangeAction.ModelTransformed, workspace, EnumWorkspaceChangedItem.AllGeometry));
        }

        /// <summary>
        /// Copies lp into a new parameter through the mapping, then replaces the copied Expression
        /// with the one transformed for the given axis. CopyFrom must run first, otherwise it would
        /// overwrite the transformed expression.
        /// </summary>
        internal static LengthParameter CreateLengthParameterCopy(this LengthParameter lp, TransformationInfo transInfo, EnumCoordinate coordinateAxis, ICopyMappings mapping)
        {
            var rst = new LengthParameter();
            rst.CopyFrom(lp, mapping);
            rst.Expression = transInfo.TransformLengthParameterExpression(lp, coordinateAxis);
            return rst;
        }
  
        #region REGION_ERROR_HANDLING

        /// <summary>
        /// Adds one new ImportDiagnostics error entry to the surface, listing the referenced object
        /// of each child as related objects. Does nothing when the children list is null or empty
        /// or the concept or its surface is null; there is no check for an earlier entry, so
        /// repeated calls add more entries.
        /// </summary>
        public static void AddErrorInfoRefChildrenForSurface(List<ReferencableDiagnosisObject> Children, ISurfaceConcept surfaceConcept)
        {
            if (Children != null && Children.Count > 0 && surfaceConcept != null && surfaceConcept.Surface != null)
            {
                var s = surfaceConcept.Surface;

                // The surface's error list is created on first use so the new entry can be added.
                if (s.ErrorInfoList == null)
                {
                    s.ErrorInfoList = new List<ErrorInfo>();
                }

                var eInfoSurf = new ErrorInfo("Error surface", "", surfaceConcept.Id)
                {
                    ParentSurfaceConcept = surfaceConcept,
                    ErrorType = ErrorInfoType.ImportDiagnostics,
                };
                s.ErrorInfoList.Add(eInfoSurf);

                // RelatedObjects is created only when the new entry does not already have one.
                if (eInfoSurf.RelatedObjects == null)
                {
                    eInfoSurf.RelatedObjects = new List<object>();
                }

                foreach (var child in Children)
                {
                    eInfoSurf.RelatedObjects.Add(child.ReferencedObject);
                }
            }
        }

        /// <summary>
        /// Handles a diagnosis object whose referenced object is a Face; any other object is
        /// ignored. A face that already has an ImportDiagnostics entry reuses it: the diagnosis
        /// object's reference is set to that entry's Guid and edges not yet listed are added.
        /// Otherwise a new entry is created with the diagnosis object as graphic parent.
        /// </summary>
        public static void AddErrorInfoForGraphicsForFace(ReferencableDiagnosisObject referencableDiagnosisObject,
            List<ReferencableDiagnosisObject> Edges,
            ISurfaceConcept surfaceConcept)
        {
            if (referencableDiagnosisObject.ReferencedObject is Face face )
            {
                if (face.ErrorInfoList == null)
                {
                    face.ErrorInfoList = new List<ErrorInfo>();
                }
                else if (face.ErrorInfoList.Any(e => e.ErrorType == ErrorInfoType.ImportDiagnostics))
                {
                    // The first ImportDiagnostics entry is the one reused, so later entries of
                    // that type on the same face are never updated here.
                    var fErrorInfoList = face.ErrorInfoList.First(e => e.ErrorType == ErrorInfoType.ImportDiagnostics);
                    referencableDiagnosisObject.SetReference(fErrorInfoList.Guid());

                    if (Edges != null)
                    {
                        // The related-object list is created only when there are edges to add;
                        // with an empty edge list the loop below does not run.
                        if (Edges.Count > 0 && fErrorInfoList.RelatedObjects == null)
                        {
                            fErrorInfoList.RelatedObjects = new List<object>();
                        }

                        foreach (var edge in Edges)
                        {
                            // Skips edges already listed, so repeated calls do not grow the list
                            // with the same edge.
                            if (!fErrorInfoList.RelatedObjects.Contains(edge.ReferencedObject))
                            {
                                fErrorInfoList.RelatedObjects.Add(edge.ReferencedObject);
                            }
                        }
                    }

                    return;
                }

                // The new entry takes the diagnosis object's current reference as its identifier.
                var eInfoFace = new ErrorInfo("Error face", "", referencableDiagnosisObject.GetReference())
                {
                    ParentSurfaceConcept = surfaceConcept,
                    ErrorType = ErrorInfoType.ImportDiagnostics,
                    GraphicParent = referencableDiagnosisObject
                };

                face.ErrorInfoList.Add(eInfoFace);

                if (Edges != null)
                {
                    if (Edges.Count > 0 && eInfoFace.RelatedObjects == null)
                    {
                        eInfoFace.RelatedObjects = new List<object>();
                    }

                    // Edges are added as given, including any repeats in the list.
                    foreach (var edge in Edges)
                    {
                        eInfoFace.RelatedObjects.Add(edge.ReferencedObject);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a diagnosis object whose referenced object is an Edge. An edge that already has
        /// an ImportDiagnostics entry only gets the diagnosis object pointed at that entry's Guid;
        /// otherwise a new entry is built and, when the edge has curve segments, given a
        /// straight-segment curve for display.
        /// </summary>
        public static void AddErrorInfoForGraphicsForEdge(
            ReferencableDiagnosisObject referencableDiagnosisObject, ISurfaceConcept surfaceConcept)
        {
            if (referencableDiagnosisObject.ReferencedObject is Edge e)
            {
                if (e.ErrorInfoList == null)
                {
                    e.ErrorInfoList = new List<ErrorInfo>();                    
                } else if (e.ErrorInfoList.Any(el => el.ErrorType == ErrorInfoType.ImportDiagnostics))
                {
                    var e_errorlist = e.ErrorInfoList.First(el => el.ErrorType == ErrorInfoType.ImportDiagnostics);
                    referencableDiagnosisObject.SetReference(e_errorlist.Guid());
                    return;
                }

                var eError = new ErrorInfo("Error edge", "", referencableDiagnosisObject.GetReference())
                {
                    ParentSurfaceConcept = surfaceConcept,
                    ErrorType = ErrorInfoType.ImportDiagnostics,
                    GraphicParent = referencableDiagnosisObject
                };

                // The parameter range outputs are not used; the returned list only decides whether
                // a display curve is built.
                var curveList = e.GetCurveSegmentsOnEdge(out double minT, out double maxT);
                if ( curveList != null)
                {
                    // Ignore curve properties and generate the curve based on points
                    List<CurvePoint> pointList = new List<CurvePoint>();

                    // A straight edge is sampled with 2 points, giving one segment; any other edge
                    // is sampled with 50 points, giving 49 straight segments.
                    int curvePointCount = e.IsEdgeStraight() ? 2 : 50;
                    e.GetGeometry(pointList, curvePointCount, false);

                    // Generate the curve.
                    Curve crvErr = Curve.CreateCurveStraightSegments(pointList);

                    if (eError.ErrorCurvesForGraphics == null)
                    {
                        eError.ErrorCurvesForGraphics = new List<ICurve>();
                    }

                    eError.ErrorCurvesForGraphics.Add(crvErr);
                }

                // The entry is added to the edge even when no display curve could be built.
                e.ErrorInfoList.Add(eError);
            }
        }
        #endregion

        /// <summary>
        /// This method checks if a surface concept is a single-skin girder that is connected to the outer shell.
        /// </summary>
        /// <param name="surface">The surface concept to be checked.</param>
        /// <returns>True, if the surface concept is a single skin girder connected to the outershell, false otherwise.</returns>
        public static bool IsSingleSkinGirderOnOuterShell(SurfaceConceptBase surface)
        {
            // True only when the surface carries single-skin girder wizard properties, the girder
            // has a panel, and at least one surface concept on that panel is outer shell; a girder
            // without a panel gives false.
            if (IsSingleSkinGirder(surface, out var girder))
            {
                var panel = girder.GetPanel();
                if (panel is null)
                {
                    return false;
                }

                return panel.GetSurfaceConceptsOnPanel().Any(s => s.IsOuterShell());
            }

            return false;
        }

        public static bool IsSingleSkinGirder(SurfaceConceptBase surface)
        {
            return IsSingleSkinGirder(surface, out _);
        }

        /// <summary>
        /// The wizard value is cast with as, so a null value or a value of another type gives false
        /// and a null girder.
        /// </summary>
        private static bool IsSingleSkinGirder(SurfaceConceptBase surface, out ISingleSkinGirderWizardProperties girder)
        {
            girder = surface.WizardProperties.Value as ISingleSkinGirderWizardProperties;
            return (girder as ISingleSkinGirderWizardProperties) != null;
        }

        /// <summary>
        /// Returns the surfaces of girders attached to the concept's panel or target panel; an
        /// empty list comes back when no panel is found. A concept with its own scantlings panel
        /// gets every girder referring to that panel, while one that reaches a panel only through
        /// its target gets just the girders that lie on this sub-surface.
        /// </summary>
        internal static IEnumerable<SurfaceConceptBase> GetConnectedGirders(SurfaceConceptBase surfaceConcept)
        {
            List<SurfaceConceptBase> ret = new List<SurfaceConceptBase>();
            var panel = surfaceConcept.GetScantlingsPanelThisOrTarget();
            if (panel == null)
            {
                return new List<SurfaceConceptBase>();
            }

            var girdersConnectedToPanel = surfaceConcept.ScantlingsPanel == null ?
                GetGirdersConnectedToPanel(panel, surfaceConcept) :
                GetGirdersConnectedToPanel(panel);
            
            foreach (var girder in girdersConnectedToPanel)
            {
                // The surfaces of every matched girder are appended in turn, without removing
                // repeats.
                ret.AddRange(girder.GetSurfaces());
            }

            return ret;
        }

        private static IEnumerable<ISingleSkinGirderWizardProperties> GetGirdersConnectedToPanel(IPanel panel)
        {
            // Girders are found among the panel's referrers by type, and the result is built into
            // a list right away.
            return panel.GetReferrers().OfType<ISingleSkinGirderWizardProperties>().ToList();
        }

        /// <summary>
        /// Keeps a girder when any of its surface objects has a bounding box overlapping or
        /// touching the sub-surface box within a tolerance of 1, and its trace line either crosses
        /// the sub-surface boundary away from the line's ends or has its midpoint on the
        /// sub-surface. Girders without a trace line are dropped.
        /// </summary>
        private static IEnumerable<ISingleSkinGirderWizardProperties> GetGirdersConnectedToPanel(IPanel panel, SurfaceConceptBase subSurface)
        {
            var girders = GetGirdersConnectedToPanel(panel);
            List<ISingleSkinGirderWizardProperties> girdersOnSub = new List<ISingleSkinGirderWizardProperties>();
            var bbSub = subSurface.BoundingBox;
            foreach (ISingleSkinGirderWizardProperties girder in girders)
            {
                // Not all boxes missing the sub-surface is the same as at least one box touching
                // it; for example one touching box out of three lets the girder through.
                if (!girder.GetSurfaces().OfType<SurfaceObjectConcept>().All(s => !s.BoundingBox.IsOverlappingOrTouching(bbSub, 1)))
                {
                    var traceLine = GetTraceLine(girder);

                    if (traceLine != null)
                    {
                        if (IsIntersectingBoundaryAtInteriorCurvePoint(traceLine, subSurface))
                        {
                            girdersOnSub.Add(girder);
                        }
                        else if (subSurface.Surface.IsPointOnSurface(traceLine.GetPointAtT(.5), true))
                        {
                            girdersOnSub.Add(girder);
                        }
                    }
                }
            }

            return girdersOnSub;
        }

        /// <summary>
        /// Checks the boundary curves first, then the boundary edges. An intersection within snap
        /// distance of either end of the trace line does not count, so a trace line that only ends
        /// on the boundary gives false.
        /// </summary>
        private static bool IsIntersectingBoundaryAtInteriorCurvePoint(Curve traceLine, SurfaceConceptBase subSurface)
        {
            subSurface.Surface.GetBoundary(out var bndCurves, out var bndEdges);

            foreach (Curve bndCurve in bndCurves)
            {
                var ip = bndCurve.IntersectCurveCurve(traceLine);
                if(ip != null && !traceLine.IsPointOnCurveStartOrEnd(ip, Tolerance.Snap))
                {
                    return true;
                }
            }

            foreach (Edge edge in bndEdges)
            {
                var intersectionPoints = edge.Intersect(traceLine, false);
                if (intersectionPoints?.Count > 0)
                {
                    if (intersectionPoints.Any(ip => !traceLine.IsPointOnCurveStartOrEnd(ip, Tolerance.Snap)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the girder's trace line from its intersection with the surface of the first
        /// concept on its panel. The first girder surface with any intersection decides the result:
        /// several curves are joined into one, a single curve is returned as is, and no
        /// intersection on any surface gives null.
        /// </summary>
        private static Curve GetTraceLine(ISingleSkinGirderWizardProperties girder)
        {
            var surfaceConcept = girder.GetPanel().GetSurfaceConceptsOnPanel().FirstOrDefault();
            var panelSurface = surfaceConcept?.Surface;

            foreach (SurfaceObjectConcept girderSurf in girder.GetSurfaces().OfType<SurfaceObjectConcept>())
            {
                var curves = girderSurf.Surface.GetIntersectionCurves(panelSurface);
                if (curves.Count > 1)
                {
                    return curves.Join();
                }

                if (curves.Count == 1)
                {
                    return curves[0];
                }
            }

            return null;
        }
    }
}
