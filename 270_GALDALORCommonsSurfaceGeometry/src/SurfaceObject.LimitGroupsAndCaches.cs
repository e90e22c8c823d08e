/*
 * Keeps bookkeeping for the limit curves of a SurfaceObject. LimitOwnerGroup records, for each
 * limit whose surface is a SurfaceObject, that surface's curve limits together with copies of
 * their intersection-curve lists. RemovedOverlappingLimitCurvesCache maps each kept curve to the
 * old curves it replaced through overlap, each with the overlap interval measured on the kept
 * curve. When a kept curve is itself replaced, its entries are carried over to the new curve.
 * OriginalLimitCurveCache stores copies of curves taken before they change, indexed both by the
 * curve and by its limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class SurfaceObject : Surface
    {
        private partial class LimitOwnerGroup
        {
            internal void AddCurveLimitLimits(SurfaceLimit limit)
            {
                // Limits whose surface is not a SurfaceObject are skipped and record nothing.
                if (limit.Surface is SurfaceObject surf)
                {
                    var limitLimits = surf.LimitSurfaces.Where(l => l.IsCurveLimit()).ToList();
                    var limitItem = Limits.FirstOrDefault(l => l.Limit == limit);
                    if (limitItem == null)
                    {
                        // Each intersection-curve list is copied into a new List, so later changes
                        // to the limit's own list do not alter this snapshot.
                        Limits.Add(new LimitWithLimits { Limit = limit, LimitLimits = limitLimits.Select(a => new LimitOfALimitSurface { Limit = a, IntersectionCurves = new List<Curve>(a.IntersectionCurves) }).ToList() });
                    }
                    else
                    {
                        // Calling again for a limit already present replaces its snapshot rather
                        // than appending to it.
                        limitItem.LimitLimits = limitLimits.Select(a => new LimitOfALimitSurface { Limit = a, IntersectionCurves = new List<Curve>(a.IntersectionCurves) }).ToList();
                    }
                }
            }

            internal IEnumerable<LimitOfALimitSurface> GetLimitLimits()
            {
                // Flattens the curve limits of all recorded limits into one materialized list.
                return Limits.SelectMany(l => l.LimitLimits).ToList();
            }
        }

        private class LimitWithLimits
        {
            internal SurfaceLimit Limit { get; set; }
            /// <summary>
            /// Null when Limit is null or its surface is not a SurfaceObject.
            /// </summary>
            internal SurfaceObject SurfaceObject => Limit?.Surface as SurfaceObject;
            internal List<LimitOfALimitSurface> LimitLimits { get; set; }
        }

        private class LimitOfALimitSurface
        {
            internal SurfaceLimit Limit { get; set; }
            internal List<Curve> IntersectionCurves { get; set; }
        }

        private class RemovedOverlappingLimitCurve
        {
            internal CurveInterval IntervalOnKeptCurve { get; }
            internal Curve RemovedCurve { get; }
            internal RemovedOverlappingLimitCurve(int iSeg1, int iSeg2, double t1, double t2, Point3D p1, Point3D p2, Curve keptCurve, Curve removedCurve)
            {
                IntervalOnKeptCurve = new CurveInterval(iSeg1, iSeg2, t1, t2, p1, p2, keptCurve);
                RemovedCurve = removedCurve;
            }
        }

        private class RemovedOverlappingLimitCurvesCache
        {
            /// <summary>
            /// Keyed by the curve that was kept; each value lists the curves that curve replaced.
            /// </summary>
            [NonSerialized] private readonly Dictionary<Curve, List<RemovedOverlappingLimitCurve>> _cache = new Dictionary<Curve, List<RemovedOverlappingLimitCurve>>();

            internal void AddOverlap(Curve newCurve, Curve oldCurve, Point3D overlapStart, Point3D overlapEnd, double tolerance)
            {
                // If either overlap endpoint does not lie on newCurve within tolerance, nothing is
                // recorded and the entries for oldCurve are left untouched.
                if (!AddToCache(newCurve, oldCurve, overlapStart, overlapEnd, tolerance))
                    return;

                // Carries history forward. If A had replaced B, then when C replaces A, the entry
                // for A is removed and B is re-added under C using B's stored interval endpoints.
                // That re-add happens only if those endpoints lie on C; otherwise B's record is
                // dropped.
                if (_cache.TryGetValue(oldCurve, out List<RemovedOverlappingLimitCurve> overlaps))
                {
                    _cache.Remove(oldCurve);
                    // Track also for overlaps that removed previously overlaps
                    foreach (RemovedOverlappingLimitCurve overlappingLimitCurve in overlaps)
                    {
                        AddToCache(newCurve, overlappingLimitCurve.RemovedCurve, overlappingLimitCurve.IntervalOnKeptCurve.Start.CurvePoint.Point3D, overlappingLimitCurve.IntervalOnKeptCurve.End.CurvePoint.Point3D, tolerance);
                    }
                }
            }

            internal bool TryGetValue(Curve curve, out List<RemovedOverlappingLimitCurve> removedCurves)
            {
                return _cache.TryGetValue(curve, out removedCurves);
            }

            internal void RemoveOverlapIntervalsForCurve(Curve curve)
            {
                // Drops the curve as a key first, then as a removed curve under every other key.
                if (_cache.ContainsKey(curve))
                    _cache.Remove(curve);

                // Remove curve from existing entries
                foreach (var entryKeyVal in _cache.ToList())
                {
                    // Walks backwards so that RemoveAt does not shift the elements still to be
                    // visited.
                    for (int index = entryKeyVal.Value.Count - 1; index >= 0; index--)
                    {
                        if (entryKeyVal.Value[index].RemovedCurve == curve)
                        {
                            entryKeyVal.Value.RemoveAt(index);
                        }
                    }
                    // Keys whose list has become empty are removed, so TryGetValue finds only
                    // curves that still have overlaps.
                    if (entryKeyVal.Value.Count <= 0)
                    {
                        _cache.Remove(entryKeyVal.Key);
                    }

                }
            }

            private bool AddToCache(Curve newCurve, Curve oldCurve, Point3D overlapStart, Point3D overlapEnd, double tolerance)
            {
                // Finds the parameter and segment index on newCurve for both overlap endpoints;
                // these define the interval stored on the kept curve.
                if (!newCurve.ICurvePointOnCurve(new CurvePoint(overlapStart), out double t1, out _, out int iSeg1, tolerance)
                    || !newCurve.ICurvePointOnCurve(new CurvePoint(overlapEnd), out double t2, out _, out int iSeg2, tolerance))
                {
                    return false;
                }

                if (_cache.TryGetValue(newCurve, out List<RemovedOverlappingLimitCurve> overlaps))
                {
                    // Duplicate overlaps are not checked; each call appends a new entry.
                    overlaps.Add(new RemovedOverlappingLimitCurve(iSeg1, iSeg2, t1, t2, overlapStart, overlapEnd, newCurve, oldCurve));
                }
                else
                {
                    overlaps = new List<RemovedOverlappingLimitCurve>
                    {
                        new RemovedOverlappingLimitCurve(iSeg1, iSeg2, t1, t2, overlapStart, overlapEnd, newCurve, oldCurve)
                    };
                    _cache.Add(newCurve, overlaps);
                }

                return true;
            }

            internal void Clear()
            {
                _cache.Clear();
            }

            internal int RemovedCurvesCount()
            {
                // Counts distinct removed curves across all keys; for example, B listed under both
                // A and C counts once.
                return _cache.Values.SelectMany(v => v).Select(a => a.RemovedCurve).Distinct().Count();
            }
        }

        // owner - old curve - copy of old curve mapping.
        private class OriginalLimitCurveCache
        {
            /// <summary>
            /// Maps each original curve to the first copy made of it.
            /// </summary>
            private readonly Dictionary<Curve, Curve> _originalCurveToCopyMap = new Dictionary<Curve, Curve>();
            /// <summary>
            /// Collects, for each limit, every copy added for it, including repeated copies of the
            /// same curve.
            /// </summary>
            private readonly Dictionary<SurfaceLimit, List<Curve>> _originalLimitToCopyMap = new Dictionary<SurfaceLimit, List<Curve>>();

            /// <summary>
            /// Counts original curves only, not the per-limit copies.
            /// </summary>
            internal int Count => _originalCurveToCopyMap.Count;

            internal void Add(SurfaceLimit limit, Curve curve)
            {
                // A copy is made on every call. The by-curve map keeps only the first copy, but
                // the limit's list gains the new copy each time.
                var curveToBeAddedAsOriginal = curve.CreateCopy();
                if (!_originalCurveToCopyMap.ContainsKey(curve))
                    _originalCurveToCopyMap.Add(curve, curveToBeAddedAsOriginal);

                if (_originalLimitToCopyMap.TryGetValue(limit, out List<Curve> curves))
                {
                    curves.Add(curveToBeAddedAsOriginal);
                }
                else
                {
                    _originalLimitToCopyMap.Add(limit, new List<Curve> { curveToBeAddedAsOriginal });
                }
            }

            internal void Remove(Curve curve)
            {
                // Removes the curve only from the by-curve map; its copy stays in the limit's list
                // and is still returned by GetCurves.
                if (_originalCurveToCopyMap.ContainsKey(curve))
                    _originalCurveToCopyMap.Remove(curve);
            }

            internal void Clear()
            {
                _originalCurveToCopyMap.Clear();
                _originalLimitToCopyMap.Clear();
            }

            internal bool Contains(Curve curve)
            {
                return _originalCurveToCopyMap.ContainsKey(curve);
            }

            internal IEnumerable<Curve> GetCurves(SurfaceLimit limit)
            {
                if (_originalLimitToCopyMap.TryGetValue(limit, out List<Curve> curves))
                    return curves;
                // An unknown limit yields an empty sequence rather than null.
                return Array.Empty<Curve>();
            }
        }
    }
}
