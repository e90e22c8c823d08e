/*
 * Intersects a face's UV parameter domain with a plane by solving, on constant-parameter grid
 * lines, for where the surface meets the plane, then stitching the roots into ordered UV
 * intersection ranges. The current entry point resets the shared range list and hands off to
 * IntersectUvMeshFromEntriesList. That method solves a major and, when needed, a minor grid
 * direction, builds ranges per direction with GetUvRangesFromFoundEntries and merges them into
 * _listOfUvIntersectionRanges through AddAndMergeFoundUvRanges. The older variant instead fills
 * the shared found list directly from two parallel passes. The methods share state through fields:
 * _intersectPlane, _intersectDirection (which decides how GetUvRangesFromFoundEntries sorts and
 * groups) and found, whose points are excluded from new ranges, so these must be set before the
 * range builders run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class FaceIntersectHelper
    {
        #region - Private Methods -
        
        /// <summary>
        /// Runs the entry-list intersection with rangesAreMerged false and Tolerance.Snap as both
        /// the 3D and the UV tolerance; the bool that call returns is discarded, so callers read
        /// the outcome from _listOfUvIntersectionRanges.
        /// </summary>
        private void IntersectUVMeshWithPlane(PlaneObject planeObj, int countIntersectPoints, bool skipEdges, bool skipAlongEdges, bool findMultipleRootsPerGridLine = false)
        {
            // Returning here, before either field is written, leaves the previous plane and ranges
            // untouched.
            if (Face.Geometry == null) return;
            _intersectPlane = planeObj.GetPlane();
            // InitializeUvEntriesLists, distinct from InitializeUVEntriesLists below, produces the
            // per-direction grid-line lists and the iFirst..iLast index window from skipEdges and
            // countIntersectPoints.
            InitializeUvEntriesLists(skipEdges, countIntersectPoints, out var uEntries, out var vEntries, out var iFirst, out var iLast);
            // A fresh list on each call, so ranges from an earlier plane are never merged with
            // this one's; AddAndMergeFoundUvRanges seeds it while it is empty.
            _listOfUvIntersectionRanges = new List<UVIntersectionRange>();
            IntersectUvMeshFromEntriesList(false, planeObj, skipEdges, skipAlongEdges, uEntries, vEntries, iFirst, iLast,
                Tolerance.Snap, Tolerance.Snap, findMultipleRootsPerGridLine);
        }

        /// <summary>
        /// Intersect UV grid mesh with a plane. Using nearly horizontal/vertical gridline test.
        /// </summary>
        private void IntersectUVMeshWithPlaneOld(PlaneObject planeObj, int countIntersectPoints, bool skipEdges, bool skipAlongEdges, bool findMultipleRootsPerGridLine = false)
        {
            if (Face.Geometry == null) return;
            _intersectPlane = planeObj.GetPlane();
            // Number of grid lines per direction; the step splits the span into count - 1 equal
            // gaps so lines land on both domain ends. Example: count 5 on U 0..1 gives step 0.25
            // and lines at 0, 0.25, 0.5, 0.75 and 1.
            var count = countIntersectPoints;

            var stepU = (UMax - UMin) / (count - 1);
            var stepV = (VMax - VMin) / (count - 1);
            var first = 0;
            var last = countIntersectPoints - 1;
            // With skipEdges two lines are added and the outermost ones skipped, so the requested
            // number of lines lies strictly inside the domain. Example: 5 requested on 0..1
            // becomes 7 lines with step 1/6, and only i = 1..5 (1/6 to 5/6) are solved.
            if (skipEdges)
            {
                count += 2;
                stepU = (UMax - UMin) / (count - 1);
                stepV = (VMax - VMin) / (count - 1);
                first = 1;
                last = count - 2;
            }
            // Lists are preallocated for every index, including skipped edge lines, so parallel
            // iterations can index them directly and each iteration writes only to its own inner
            // list.
            InitializeUVEntriesLists(count, out var uEntries, out var vEntries);

            // First pass: V is fixed on each grid line and the root is searched along U.
            _intersectDirection = EnumIntersectDirection.UDir;
            // With skipAlongEdges the search window shrinks by Tolerance.Snap at each end so roots
            // lying on the boundary are not picked up; the degenerate-edge checks use this gap
            // plus Tolerance.Default.
            var gapFromEdge = skipAlongEdges ? Tolerance.Snap : 0;
            var edgeToleranceSquared = gapFromEdge + Tolerance.Default;

            Parallel.For(first, last + 1, new SurfaceGeometryParallelOptions(),
                (i) =>
                {
                    var v = VMin + i * stepV;
                    // Helper bound to this line's fixed v; its DiffSurfPlane is the function whose
                    // zeros along the line are sought.
                    var fih = new FaceIntersectHelper(this, v);

                    var bmin = UVMin + gapFromEdge;
                    var bmax = UVMax - gapFromEdge;
                    // When multiple roots are requested and FindRoots succeeds, every root passing
                    // the residual check is kept; if FindRoots fails, the else branch falls back
                    // to a single FindRoot. A successful FindRoots whose roots all fail the check
                    // adds nothing and does not fall back.
                    if (findMultipleRootsPerGridLine && FindRoots(fih.DiffSurfPlane, bmin, bmax, Tolerance.SnapSquared, out var roots))
                    {
                        foreach (var u in roots)
                        {
                            // A root is accepted only if the surface-to-plane difference there is
                            // below Tolerance.SnapSquared, rejecting solver results that did not
                            // land on the plane.
                            if (Math.Abs(fih.DiffSurfPlane(u, v, _intersectPlane)) < Tolerance.SnapSquared)
                            {
                                uEntries[i].Add(new UVEntry(u, v) { IsValid = true });
                            }
                        }
                    }
                    else if(FindRoot(fih.DiffSurfPlane, bmin, bmax, Tolerance.SnapSquared, out var u) && Math.Abs(fih.DiffSurfPlane(u, v, _intersectPlane)) < Tolerance.SnapSquared)
                    {
                        uEntries[i].Add(new UVEntry(u, v) { IsValid = true });
                    }
                });

            // Checked before the second pass, so this flag covers only the U-direction roots.
            var isOnDegenEdge = AreUVEntriesOnDegeneratedEdge(uEntries, edgeToleranceSquared);

            // Flattened in grid-line index order, so foundu is ordered by the lines' V values; the
            // merge below relies on that order.
            var foundu = uEntries.SelectMany(entries => entries).Where(entry => entry.IsValid).ToList();

            // The V-direction pass runs only if the U pass found fewer points than requested, for
            // instance when the intersection runs nearly along the U lines.
            if (foundu.Count < countIntersectPoints)
            {
                _intersectDirection = EnumIntersectDirection.VDir;

                // Mirror of the first pass: U is fixed per line and the root is searched along V
                // between VMin and VMax.
                Parallel.For(first, last + 1, new SurfaceGeometryParallelOptions(), i =>
                {
                    var u = UMin + i * stepU;
                    var fih = new FaceIntersectHelper(this, u);

                    var bmin = VMin + gapFromEdge;
                    var bmax = VMax - gapFromEdge;
                    if (findMultipleRootsPerGridLine && FindRoots(fih.DiffSurfPlane, bmin, bmax, Tolerance.SnapSquared, out var roots))
                    {                        
                        foreach (var v in roots)
                        {
                            if (Math.Abs(fih.DiffSurfPlane(u, v, _intersectPlane)) < Tolerance.SnapSquared)
                            {
                                vEntries[i].Add(new UVEntry(u, v) { IsValid = true });
                            }
                        }
                    }
                    else if (FindRoot(fih.DiffSurfPlane, bmin, bmax, Tolerance.SnapSquared, out var v) && Math.Abs(fih.DiffSurfPlane(u, v, _intersectPlane)) < Tolerance.SnapSquared)
                    {
                       vEntries[i].Add(new UVEntry(u, v) { IsValid = true });
                    }
                });
            }

            // If the second pass was skipped, vEntries holds only empty lists and this check sees
            // no entries.
            var isOnDegenEdge2 = AreUVEntriesOnDegeneratedEdge(vEntries, edgeToleranceSquared);

            // Roots on a degenerated edge abandon the result before found is assigned, so found
            // keeps its earlier contents.
            if (isOnDegenEdge || isOnDegenEdge2) return;

            var foundv = vEntries.SelectMany(entries => entries).Where(entry => entry.IsValid).ToList();

            // The pass with more points becomes the base list and fixes _intersectDirection; ties
            // go to U. Because the base holds at least as many entries as the list being merged
            // in, found[0] is only read when found is non-empty.
            if (foundu.Count >= foundv.Count)
            {
                found = foundu;

                _intersectDirection = EnumIntersectDirection.UDir;
                // Each point of the other pass is placed into the V-ordered base: before the
                // first, after the last, or into the first gap where it lies more than
                // Tolerance.Snap from both neighbours. A point within Tolerance.Snap of an
                // existing V is not inserted. Example: with base V values 0.2 and 0.4, an entry at
                // 0.3 goes in at index 1, while one at 0.4 + Snap/2 is dropped.
                foreach (var entry in foundv)
                {
                    if (entry.V < found[0].V - Tolerance.Snap)
                    {
                        found.Insert(0, entry);
                    }
                    else if (entry.V > found[found.Count - 1].V + Tolerance.Snap)
                    {
                        found.Add(entry);
                    }
                    else
                    {
                        for (var i = 0; i < found.Count - 1; i++)
                        {
                            if (found[i].V + Tolerance.Snap < entry.V && entry.V < found[i + 1].V - Tolerance.Snap)
                            {
                                found.Insert(i + 1, entry);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                found = foundv;

                _intersectDirection = EnumIntersectDirection.VDir;
                // Same merge with the roles swapped, keeping the base ordered by U.
                foreach (var entry in foundu)
                {
                    if (entry.U < found[0].U - Tolerance.Snap)
                    {
                        found.Insert(0, entry);
                    }
                    else if (entry.U > found[found.Count - 1].U + Tolerance.Snap)
                    {
                        found.Add(entry);
                    }
                    else
                    {
                        for (var i = 0; i < found.Count - 1; i++)
                        {
                            if (found[i].U + Tolerance.Snap < entry.U && entry.U < found[i + 1].U - Tolerance.Snap)
                            {
                                found.Insert(i + 1, entry);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills both outer lists with nCount empty inner lists, so every grid-line index is valid
        /// before the parallel passes write to it.
        /// </summary>
        private static void InitializeUVEntriesLists(int nCount, out List<List<UVEntry>> uEntries, out List<List<UVEntry>> vEntries)
        {
            uEntries = new List<List<UVEntry>>(nCount);
            vEntries = new List<List<UVEntry>>(nCount);
            for (var i = 0; i < nCount; i++)
            {
                uEntries.Add(new List<UVEntry>());
                vEntries.Add(new List<UVEntry>());
            }
        }

        /// <summary>
        /// For each paired direction set, solves the major grid direction, then the minor one when
        /// needed, builds ranges from both and projects accepted points onto the plane; all new
        /// ranges are merged at the end. Returns false on missing or invalid geometry, mismatched
        /// list counts, no new ranges, or when the merge reports nothing added.
        /// </summary>
        private bool IntersectUvMeshFromEntriesList(bool rangesAreMerged, PlaneObject planeObj, bool skipEdges, bool skipAlongEdges,
            List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>> uEntries, List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>> vEntries,
            int iFirst, int iLast, double tolerance, double uvTolerance, bool findMultipleRootsPerGridLine = false, bool isFirstIteration = false)
        {
            if (Face.Geometry == null || !Face.Geometry.IsValid()) return false;
            // uEntries and vEntries are paired by index, so lists of different length cannot be
            // matched.
            if (uEntries.Count != vEntries.Count) return false;

            _intersectPlane = planeObj.GetPlane();

            var listOfNewUVRanges = new List<UVIntersectionRange>();

            for (var iDirection = 0; iDirection < uEntries.Count; iDirection++)
            {
                var uEntry = uEntries[iDirection];
                var vEntry = vEntries[iDirection];

                // Chooses from the two entry sets which direction is solved first; rangesAreMerged
                // is forwarded to that choice.
                SetDominantDirectionsFromEntries(rangesAreMerged, out var iDirMajor, out var iDirMinor, uEntry, vEntry);

                // Must be set before building ranges, because GetUvRangesFromFoundEntries sorts
                // and groups by _intersectDirection.
                _intersectDirection = iDirMajor;
                var verticalEntries = iDirMajor == EnumIntersectDirection.UDir ? vEntry.Item2 : uEntry.Item2;
                var horizontalEntries = iDirMajor == EnumIntersectDirection.UDir ? uEntry.Item2 : vEntry.Item2;

                var listOfBoundaries = new List<double>();
                // Boundaries met along the major lines are collected in listOfBoundaries and
                // handed to AddFoundDiscontinuities at the end of this iteration.
                IntersectUVMeshFromEntryList(skipAlongEdges, verticalEntries, horizontalEntries, iFirst, iLast, listOfBoundaries, tolerance * tolerance, uvTolerance, findMultipleRootsPerGridLine);

                // On the first iteration, entries of the first and last grid lines are flagged as
                // lying on the start and end boundary.
                if (isFirstIteration)
                {
                    foreach (var uvEntry in horizontalEntries[0].Item2)
                        uvEntry.IsOnBoundaryStart = true;
                    foreach (var uvEntry in horizontalEntries[horizontalEntries.Count - 1].Item2)
                        uvEntry.IsOnBoundaryEnd = true;
                }

                // GetUvRangesFromFoundEntries also strips invalid entries from these lists in
                // place.
                listOfNewUVRanges.AddRange(GetUvRangesFromFoundEntries(horizontalEntries, uvTolerance));

                // Its count also decides below whether the minor direction must be solved.
                var foundALimit = horizontalEntries.SelectMany(entries => entries.Item2).Where(entry => entry.IsValid).ToList();
                foreach (var uvEntry in foundALimit)
                {
                    // Each accepted UV point is evaluated on the surface and projected onto the
                    // plane, so Point3D lies in the plane even when the root was only within
                    // tolerance.
                    uvEntry.Point3D = planeObj.ProjectPoint(Face.Geometry.GetPoint3D(uvEntry.U, uvEntry.V));
                }

                verticalEntries = iDirMinor == EnumIntersectDirection.UDir ? vEntry.Item2 : uEntry.Item2;
                horizontalEntries = iDirMinor == EnumIntersectDirection.UDir ? uEntry.Item2 : vEntry.Item2;
                var listOfBoundaries2 = new List<double>();
                // A NaN grid-line parameter clears skipEdges, which forces the minor pass.
                if (horizontalEntries.Any(e => double.IsNaN(e.Item1)))
                {
                    skipEdges = false;
                }

                // The minor pass runs when the major pass found fewer valid points than the minor
                // direction has grid lines, or when edges are not skipped. Example: 5 hits against
                // 7 minor lines runs it; 7 hits with skipEdges still true skips it.
                if (foundALimit.Count < horizontalEntries.Count || skipEdges == false)
                {
                    _intersectDirection = iDirMinor;
                    IntersectUVMeshFromEntryList(skipAlongEdges, verticalEntries, horizontalEntries, iFirst, iLast, listOfBoundaries2, tolerance * tolerance, uvTolerance, findMultipleRootsPerGridLine);

                    if (isFirstIteration)
                    {
                        foreach (var uvEntry in horizontalEntries[0].Item2)
                            uvEntry.IsOnBoundaryStart = true;
                        foreach (var uvEntry in horizontalEntries[horizontalEntries.Count - 1].Item2)
                            uvEntry.IsOnBoundaryEnd = true;
                    }
                }

                // Ranges from the minor lists are added even when the minor pass was skipped,
                // using whatever entries those lists already hold.
                listOfNewUVRanges.AddRange(GetUvRangesFromFoundEntries(horizontalEntries, uvTolerance));

                foreach (var uvEntry in horizontalEntries.SelectMany(entries => entries.Item2).Where(entry => entry.IsValid).ToList())
                {
                    uvEntry.Point3D = planeObj.ProjectPoint(Face.Geometry.GetPoint3D(uvEntry.U, uvEntry.V));
                }

                // Restored so the field reflects the major direction after each iteration.
                _intersectDirection = iDirMajor;
                AddFoundDiscontinuities(listOfBoundaries, listOfBoundaries2);

            }

            // Short-circuits: with no new ranges the merge is not attempted.
            return listOfNewUVRanges.Count != 0 && AddAndMergeFoundUvRanges(listOfNewUVRanges, tolerance * tolerance, uvTolerance);
        }


        /// <summary>
        /// Build UVIntersectionRange from intersect entries
        /// </summary>
        /// <param name="uvEntries">Found UV values, ordered by U or by V</param>
        private List<UVIntersectionRange> GetUvRangesFromFoundEntries(List<Tuple<double, List<UVEntry>>> uvEntries, double uvTolerance)
        {
            var newRanges = new List<UVIntersectionRange>();
            // In the U direction each grid line holds its own U roots; the k-th root of every line
            // forms the k-th range, which is then ordered by V across the lines.
            if (_intersectDirection == EnumIntersectDirection.UDir)
            {
                var iEntryPerGrid = 0;
                bool anyentry;
                foreach (var vEntries in uvEntries)
                {
                    // Walks backwards so RemoveAt does not shift entries not yet visited; this
                    // edits the caller's lists.
                    for (var i = vEntries.Item2.Count - 1; i >= 0; i--)
                    {
                        if(!vEntries.Item2[i].IsValid)
                            vEntries.Item2.RemoveAt(i);
                    }

                    if (vEntries.Item2.Count > 1)
                    {
                        vEntries.Item2.Sort((e1, e2) => e1.U < e2.U ? -1 : 1);
                        var lastEntry = vEntries.Item2[vEntries.Item2.Count - 1];
                        // Compares each entry with its right neighbour and drops the right one
                        // when their U differ by less than ten times uvTolerance, keeping the
                        // lower. Example with uvTolerance 1e-6: U values 0.1, 0.1000001 and 0.5
                        // leave 0.1 and 0.5.
                        for (var i = vEntries.Item2.Count - 2; i >= 0;i--)
                        {
                            var v = vEntries.Item2[i];
                            if (Math.Abs(lastEntry.U - v.U) < uvTolerance * 10.0)
                            {
                                vEntries.Item2.RemoveAt(i+1);
                            }

                            lastEntry = v;
                        }
                    }
                }

                // Each round gathers the iEntryPerGrid-th entry of every line and stops at the
                // first round where no line has that many. Example: lines with 2, 1 and 2 points
                // yield a range of 3 points, then one of 2, then the loop ends.
                do
                {
                    anyentry = false;
                    var newRange = new UVIntersectionRange { Direction = _intersectDirection };
                    foreach (var vEntries in uvEntries)
                    {
                        if (vEntries.Item2.Count > iEntryPerGrid && vEntries.Item2[iEntryPerGrid].IsValid)
                        {
                            anyentry = true;
                            newRange.Entries.Add(vEntries.Item2[iEntryPerGrid]);
                        }
                    }
                    if (anyentry)
                    {
                        newRange.Entries.Sort((e1, e2) => e1.V < e2.V?-1: 1);
                        if (newRange.Entries.Count > 1)
                        {
                            // Neighbours within uvTolerance in both U and V collapse to one point,
                            // keeping the lower-V one.
                            var lastEntry = newRange.Entries[newRange.Entries.Count - 1];
                            for (var i = newRange.Entries.Count - 2; i >= 0; i--)
                            {
                                var v = newRange.Entries[i];
                                if (Math.Abs(lastEntry.U - v.U) < uvTolerance && Math.Abs(lastEntry.V - v.V) < uvTolerance)
                                {
                                    newRange.Entries.RemoveAt(i+1);
                                }

                                lastEntry = v;
                            }
                        }

                        // Points already in found, within uvTolerance in U and V, are removed, so
                        // a range can end up empty; it is still returned and left for
                        // AddAndMergeFoundUvRanges to handle.
                        if (found.Count > 0)
                        {
                            for (var i = newRange.Entries.Count - 1; i >= 0; i--)
                            {
                                var entry = newRange.Entries[i];
                                foreach (var entry2 in found)
                                {
                                    if (Math.Abs(entry2.U - entry.U) < uvTolerance && Math.Abs(entry2.V - entry.V) < uvTolerance)
                                    {
                                        newRange.Entries.RemoveAt(i);
                                        break;
                                    }
                                }
                            }
                        }
                        
                        newRanges.Add(newRange);
                        newRange.Update();
                    }

                    iEntryPerGrid++;
                }
                while (anyentry);
            }
            else
            {
                // Mirror of the U branch: lines are sorted and deduplicated along V, and each
                // gathered range is ordered by U.
                var iEntryPerGrid = 0;
                bool anyentry;
                foreach (var uEntries in uvEntries)
                {
                    for (var i = uEntries.Item2.Count - 1; i >= 0; i--)
                    {
                        if(!uEntries.Item2[i].IsValid)
                            uEntries.Item2.RemoveAt(i);
                    }

                    if (uEntries.Item2.Count > 1)
                    {
                        uEntries.Item2.Sort((e1, e2) => e1.V < e2.V ? -1 : 1);
                        var lastEntry = uEntries.Item2[uEntries.Item2.Count - 1];
                        for (var i = uEntries.Item2.Count - 2; i >= 0; i--)
                        {
                            var v = uEntries.Item2[i];
                            if (Math.Abs(lastEntry.V - v.V) < uvTolerance * 10.0)
                            {
                                uEntries.Item2.RemoveAt(i+1);
                            }

                            lastEntry = v;
                        }
                    }
                }

                do
                {
                    anyentry = false;
                    var newRange = new UVIntersectionRange { Direction = _intersectDirection };
                    foreach (var uEntries in uvEntries)
                    {
                        if (uEntries.Item2.Count > iEntryPerGrid && uEntries.Item2[iEntryPerGrid].IsValid)
                        {
                            anyentry = true;
                            newRange.Entries.Add(uEntries.Item2[iEntryPerGrid]);
                        }
                    }
                    if (anyentry)
                    {
                        newRange.Entries.Sort((e1, e2) => e1.U < e2.U ? -1 : 1);
                        if (newRange.Entries.Count > 1)
                        {
                            var lastEntry = newRange.Entries[newRange.Entries.Count - 1];
                            for (var i = newRange.Entries.Count - 2; i >= 0; i--)
                            {
                                var v = newRange.Entries[i];
                                if (Math.Abs(lastEntry.U - v.U) < uvTolerance && Math.Abs(lastEntry.V - v.V) < uvTolerance)
                                {
                                    newRange.Entries.RemoveAt(i+1);
                                }

                                lastEntry = v;
                            }
                        }

                        if (found.Count > 0)
                        {
                            for (var i = newRange.Entries.Count - 1; i >= 0; i--)
                            {
                                var entry = newRange.Entries[i];
                                foreach (var entry2 in found)
                                {
                                    if (Math.Abs(entry2.U - entry.U) < uvTolerance && Math.Abs(entry2.V - entry.V) < uvTolerance)
                                    {
                                        newRange.Entries.RemoveAt(i);
                                        break;
                                    }
                                }
                            }
                        }

                        newRanges.Add(newRange);
                        newRange.Update();
                    }

                    iEntryPerGrid++;
                }
                while (anyentry);
            }

            return newRanges;
        }


        /// <summary>
        /// Merge range to the list of UV ranges
        /// </summary>
        private bool AddAndMergeFoundUvRanges(List<UVIntersectionRange> newRanges, double toleranceSquared, double uvTolerance)
        {            
            // Nothing to merge when there are no ranges or all are empty.
            if (newRanges.Count == 0 || newRanges.All(r => r.Entries.Count == 0)) return false;
            // After a reset the list is seeded, preferring a range with more than one point, and
            // the method returns true at once if that was the only range.
            if (_listOfUvIntersectionRanges.Count == 0)
            {
                var range = newRanges.Find(r => r.Entries.Count > 1) ?? newRanges[0];
                AddUvRangeToFoundListUpdateIndexes(null, range);
                newRanges.Remove(range);
                if(newRanges.Count==0)return true;
            }

            // Repeats until a sweep neither overlapped anything nor force-attached a range.
            bool moreRanges;
            do
            {
                moreRanges = false;
                // Iterates over a copy because newRanges is edited inside the loop.
                foreach (var newRange in newRanges.ToList())
                {
                    // Reset for every new range, so after the sweep moreRanges reflects only the
                    // last range processed.
                    moreRanges = false;

                    // Pieces still to place: starts as the whole new range and is replaced by what
                    // OverlapAndAddUvIntersectionRanges leaves in RangesListTemp after each
                    // overlapping existing range.
                    var RangesListToInsert = new List<UVIntersectionRange> { newRange };
                    var RangesListToInsertInLoop = new List<UVIntersectionRange>();
                    foreach (var oldRange in _listOfUvIntersectionRanges)
                    {
                        var RangesListTemp = new List<UVIntersectionRange>();
                        bool insertLater = false;
                        foreach (var range in RangesListToInsert)
                        {
                            if (OverlapAndAddUvIntersectionRanges(oldRange, range, RangesListTemp, toleranceSquared, uvTolerance))
                                insertLater = true;
                        }

                        if (insertLater)
                        {
                            moreRanges = true;
                            RangesListToInsert.Clear();
                            RangesListToInsert.AddRange(RangesListTemp);

                            // The new range, if it still holds points, joins the leftovers; only
                            // non-empty pieces are kept, and when none remain the scan over
                            // existing ranges stops early.
                            if (newRange.Entries.Count > 0 && !RangesListToInsertInLoop.Contains(newRange))
                                RangesListToInsertInLoop.Add(newRange);

                            foreach (var r in RangesListToInsertInLoop)
                            {
                                if (r.Entries.Count > 0)
                                {
                                    RangesListToInsert.Add(r);
                                }
                            }
                            RangesListToInsertInLoop.Clear();

                            if (RangesListToInsert.Count == 0) break;
                            // Stays empty when no existing range overlapped, so such a range is
                            // not attached here and is left to the fallback below.
                            RangesListToInsertInLoop.AddRange(RangesListToInsert);
                        }
                    }

                    // A range used up entirely by overlaps leaves the pending list.
                    if (newRange.Entries.Count == 0)
                    {
                        newRanges.Remove(newRange);
                    }

                    foreach (var range in RangesListToInsertInLoop)
                    {
                        if (range.Entries.Count > 0)
                        {
                            // find neighbour ranges to be merged
                            var nearestRange = FindExistingNearestNotOverlappingUvRange(range, uvTolerance, out var startU,out var startV, out _);
                            // The two flags reported by the search are passed on when attaching;
                            // if no neighbour exists the piece is not added.
                            if (nearestRange != null)
                            {
                                AddUvRangeToFoundListUpdateIndexes(nearestRange, range, startU, startV);
                            }

                            // The new range leaves the pending list once a non-empty piece of it
                            // was handled, whether or not a neighbour was found.
                            if (newRanges.Contains(newRange))
                            {
                                newRanges.Remove(newRange);
                            }
                        }
                    }
                }

                // The pending range with the smallest approach to any existing range is attached
                // and the sweep repeats; if no pending range has a neighbour, nearestMatch stays
                // null and the loop ends.
                if (!moreRanges)
                {
                    //still more ranges, but cannot be a next to each other due to geometry like circles, so force next never overlapping range
                    var minAproach = double.MaxValue;
                    Tuple<UVIntersectionRange, UVIntersectionRange, bool, bool> nearestMatch = null;

                    foreach (var uvRange in newRanges)
                    {
                        var nearestRange = FindExistingNearestNotOverlappingUvRange(uvRange, uvTolerance, out var attachToValidU, out var attachToValidV, out var approach);
                        if (nearestRange != null && approach < minAproach)
                        {
                            minAproach = approach;
                            nearestMatch = new Tuple<UVIntersectionRange, UVIntersectionRange, bool, bool>(nearestRange, uvRange, attachToValidU, attachToValidV);
                        }
                    }

                    if (nearestMatch != null)
                    {
                        AddUvRangeToFoundListUpdateIndexes(nearestMatch.Item1, nearestMatch.Item2, nearestMatch.Item3, nearestMatch.Item4);
                        moreRanges = true;
                        newRanges.Remove(nearestMatch.Item2);
                    }
                }

            }
            while (moreRanges);

            // Reached after a seed or merge sweep; true even if some ranges could not be attached.
            return true;
        }
        #endregion

    }
}
