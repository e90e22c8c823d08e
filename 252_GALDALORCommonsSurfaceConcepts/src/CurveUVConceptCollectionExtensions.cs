/*
 * Groups trim curves into closed loops by chaining them end to end. TryFindConnectedLoop walks
 * from the first curve, each time taking an unused curve with an end near the current end and
 * moving on to that curve's other end, so curves can be run in either direction.
 * TryFindConnectedLoops repeats this on the curves left over after each loop is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public static class CurveUVConceptCollectionExtensions
    {
        /// <summary>
        /// Returns the chain once its far end comes back to the first curve's start. Otherwise it
        /// falls back to the first curve that is closed on its own, or to an empty list. Example: A
        /// (0,0)-(1,0), B (1,1)-(1,0), C (1,1)-(0,0) gives A, B, C. A single curve is returned only
        /// when it is closed.
        /// </summary>
        public static List<CurveUVConcept> TryFindConnectedLoop(this IList<CurveUVConcept> curves)
        {
            var retList = new List<CurveUVConcept>();
            if (curves == null || curves.Count <= 0)
            {
                return retList;
            }
            
            if (curves.Count == 1 && curves[0].IsClosed())
            {
                retList.Add(curves[0]);
                return retList;
            }

            if (curves.Count == 1)
            {
                return retList;
            }

            var curvesUsed = new HashSet<CurveUVConcept>();
            var curCurve = curves[0];
            var startPoint = curCurve.GetStartPoint();
            retList.Add(curCurve);
            var curEndPoint = curCurve.GetEndPoint();
            int tries = 0;
            // At most Count + 1 passes; each pass adds at most one curve, and a null end point
            // stops the walk.
            while (tries <= curves.Count && curEndPoint != null)
            {
                tries++;
                // curves[0] is not put in curvesUsed and is skipped only while it is the current
                // curve.
                foreach (var curve in curves)
                {
                    if (curve != curCurve && !curvesUsed.Contains(curve))
                    {
                        var otherPoint = curve.GetOtherPoint(curEndPoint.Value);
                        if (otherPoint != null)
                        {
                            curCurve = curve;
                            retList.Add(curCurve);
                            curvesUsed.Add(curve);
                            curEndPoint = otherPoint;
                            // The loop ends when the far end meets the start point of the first
                            // curve within the curves' tolerance.
                            if ((curEndPoint == startPoint || curves[0].GetOtherPoint(curEndPoint.Value) == curves[0].GetEndPoint()) && retList.Count > 0)
                            {
                                return retList;
                            }
                            // Only the first match per pass is taken; the next pass scans from the
                            // start of the list again.
                            break;
                        }
                    }
                }
            }
            // Reached when no chain closed within the pass limit.
            var closedCurve = curves.FirstOrDefault(c => c.IsClosed());
            if (closedCurve != null)
            {
                return new List<CurveUVConcept>() { closedCurve };
            }
            return new List<CurveUVConcept>();
        }

        public static List<List<CurveUVConcept>> TryFindConnectedLoops(this IList<CurveUVConcept> curves)
        {
            if (curves == null || curves.Count <= 0)
            {
                return new List<List<CurveUVConcept>>();
            }

            // Works on a copy, so the caller's list is not modified.
            var leftOverCurves = curves.ToList();
            var retList = new List<List<CurveUVConcept>>();
            if (curves.Count <= 0)
            {
                return retList;
            }
            
            int tries = 0;
            // Passes are capped at the number of curves plus one; a pass that finds no loop drops
            // the first leftover curve, which cannot start a loop.
            while (tries <= curves.Count && leftOverCurves.Count > 0)
            {
                tries++;
                var curves2 = TryFindConnectedLoop(leftOverCurves);
                if (curves2 != null && curves2.Count > 0)
                {
                    foreach (var curve in curves2)
                    {
                        // Removal is by reference, which also handles a fallback loop made of one
                        // closed curve from anywhere in the list.
                        leftOverCurves.Remove(curve);
                    }
                    retList.Add(curves2);
                }
                else
                {
                    leftOverCurves.RemoveAt(0);
                }
            }
            return retList;
        }
    }
}
