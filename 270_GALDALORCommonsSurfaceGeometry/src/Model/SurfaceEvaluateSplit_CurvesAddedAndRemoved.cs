/*
 * Records the curves produced by a split along a manipulated curve, as pairs split on the new
 * curve and pairs split on the removed curve. The queries walk SplitCurvesOnNewCurve in groups.
 * Each group starts where the previous one ended and runs up to and including the next marker
 * pair, which is a pair whose second curve is null or equal to its first. Within each group,
 * whether the manipulated curve appears decides which curves count as removed and which split
 * pieces belong to a removed curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Model
{
    public class SurfaceEvaluateSplit_CurvesAddedAndRemoved
    {
        public CurveReference ManipulatedCurve { get; set; }

        public SurfaceEvaluateSplit_CurvesAddedAndRemoved(CurveReference manipulatedCurve,
            IEnumerable<Tuple<Curve, Curve>> curvesOnNewCurve, IEnumerable<Tuple<Curve, Curve>> curvesOnRemovedCurve)
        {
            ManipulatedCurve = manipulatedCurve;

            // A null sequence leaves the matching list empty.
            if (curvesOnNewCurve != null)
            {
                SplitCurvesOnNewCurve.AddRange(curvesOnNewCurve);
            }

            if (curvesOnRemovedCurve != null)
            {
                SplitCurvesOnRemovedCurve.AddRange(curvesOnRemovedCurve);
            }
        }

        public List<Tuple<Curve, Curve>> SplitCurvesOnNewCurve { get; } = new List<Tuple<Curve, Curve>>();

        public List<Tuple<Curve, Curve>> SplitCurvesOnRemovedCurve { get; } = new List<Tuple<Curve, Curve>>();

        public List<Tuple<Curve, Curve>> GetAllNewSplitCurves()
        {
            // New-curve pairs come first and removed-curve pairs follow, in a fresh list.
            return SplitCurvesOnNewCurve.Concat(SplitCurvesOnRemovedCurve).ToList();
        }

        public HashSet<Curve> GetNewSplitCurvesFromRemovedCurve(Curve removedCurve)
        {
            // Marker pairs close each group; for example, [A,B], [C,null], [D,E], [F,F] form the
            // groups at indices 0 to 1 and 2 to 3.
            var curvesSplitFromRemovedCurve = SplitCurvesOnNewCurve.FindAll(c =>
                c.Item2 == null || c.Item1 == c.Item2);

            var prevIntersectionCurveIndex = 0;
            foreach (var intersectionCurve in curvesSplitFromRemovedCurve)
            {
                var thrShorterUserCurve = false;
                var leftSplitCurves = new HashSet<Curve>();
                Curve rightSplitCurves = null;
                int i;
                for (i = prevIntersectionCurveIndex;
                     i <= SplitCurvesOnNewCurve.IndexOf(intersectionCurve);
                     i++)
                {
                    var splitCurve = SplitCurvesOnNewCurve[i];
                    if (splitCurve.Item2 != null && splitCurve.Item1 == ManipulatedCurve.Curve)
                    {
                        thrShorterUserCurve = true;
                    }

                    // Every pair with a second curve adds its first curve to the left set,
                    // including markers such as [F,F], and the last such second curve becomes the
                    // right curve.
                    if (splitCurve.Item2 != null)
                    {
                        leftSplitCurves.Add(splitCurve.Item1);
                        rightSplitCurves = splitCurve.Item2;
                    }
                }

                // When the removed curve is the manipulated one and no group pair paired it, a
                // piece split from the removed curve is kept if its midpoint lies on the removed
                // curve within snap tolerance. When a right curve exists, that midpoint must also
                // lie off it.
                if (ManipulatedCurve.Curve == removedCurve && !thrShorterUserCurve)
                {
                    foreach (var splitCurveFromRemovedCurve in SplitCurvesOnRemovedCurve)
                    {
                        var mid = splitCurveFromRemovedCurve.Item1.GetPointAtT(.5);
                        if (!removedCurve.ICurvePointOnCurve(new CurvePoint(mid), out _, out _, out _, Tolerance.Snap))
                        {
                            continue;
                        }

                        if (rightSplitCurves != null)
                        {
                            if (!rightSplitCurves.ICurvePointOnCurve(new CurvePoint(mid), out _, out _, out _,
                                Tolerance.Snap))
                            {
                                leftSplitCurves.Add(splitCurveFromRemovedCurve.Item1);
                            }
                        }
                        else
                        {
                            leftSplitCurves.Add(splitCurveFromRemovedCurve.Item1);
                        }
                    }

                    return leftSplitCurves;
                }

                // For any other removed curve, the first group where the manipulated curve appears
                // as a paired first curve decides the result.
                if (ManipulatedCurve.Curve != removedCurve && thrShorterUserCurve)
                {
                    return leftSplitCurves;
                }

                // i now sits just past the marker, where the next group starts.
                prevIntersectionCurveIndex = i;
            }

            return new HashSet<Curve>();
        }

        public HashSet<Curve> GetAllRemovedCurves()
        {
            var removedCurves = new HashSet<Curve>();
            // Nothing is removed when there is no manipulated curve or both lists are empty.
            if (AddedAndRemovedCurveHasNoChange())
            {
                return removedCurves;
            }

            var curvesSplitFromRemovedCurve = SplitCurvesOnNewCurve.FindAll(c =>
                c.Item2 == null || c.Item1 == c.Item2);

            var prevIntersectionCurveIndex = 0;
            foreach (var intersectionCurve in curvesSplitFromRemovedCurve)
            {
                var thrManipulatedCurve = false;
                var thrShorterUserCurve = false;
                int i;
                for (i = prevIntersectionCurveIndex;
                     i <= SplitCurvesOnNewCurve.IndexOf(intersectionCurve);
                     i++)
                {
                    var splitCurve = SplitCurvesOnNewCurve[i];
                    if (splitCurve.Item1 == ManipulatedCurve.Curve)
                    {
                        thrManipulatedCurve = true;
                        if (splitCurve.Item1 == splitCurve.Item2)
                        {
                            thrShorterUserCurve = true;
                        }
                    }
                }

                // A marker without a second curve marks its first curve as removed, unless the
                // group paired the manipulated curve with itself.
                if (!thrShorterUserCurve && intersectionCurve.Item2 == null)
                {
                    removedCurves.Add(intersectionCurve.Item1);
                }

                // A group lacking the manipulated curve as a first curve marks the manipulated
                // curve removed; the set holds it once however many groups do so.
                if (!thrManipulatedCurve)
                {
                    removedCurves.Add(ManipulatedCurve.Curve);
                }

                prevIntersectionCurveIndex = i;
            }

            return removedCurves;
        }

        private bool AddedAndRemovedCurveHasNoChange()
        {
            if (ManipulatedCurve == null)
            {
                return true;
            }

            if (SplitCurvesOnNewCurve.Count == 0 && SplitCurvesOnRemovedCurve.Count == 0)
            {
                return true;
            }

            return false;
        }
    }
}
