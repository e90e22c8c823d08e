/*
 * Keeps a run of UV entries along a face intersection and derives its parameter bounds from them.
 * Update recomputes the bounds along the current Direction and across it. Split, TryMerge and
 * TryAlignDirection change the entries or the Direction and then call Update, so the bounds
 * follow. TryMerge joins a following range only when TryAlignDirection finds a monotonic U or V
 * ordering that both ranges share and that also holds across the gap between them. That alignment
 * writes Direction on both ranges before the bounds are recomputed, and GetUvRangeSortData
 * supplies the candidate orderings, narrowest span first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Intersect helper
    /// </summary>
    public partial class FaceIntersectHelper
    {
        /// <summary>
        /// UVIntersectionRange class
        /// </summary>
        partial class UVIntersectionRange
        {
            /// <summary>
            /// UVEntry list
            /// </summary>
            internal List<UVEntry> Entries { get; } = new List<UVEntry>();

            /// <summary>
            /// Update
            /// </summary>
            internal void Update()
            {
                // With no entries the bounds keep their previous values, so a range left empty by
                // Split (when the split entry is the first one) gets no bounds set here.
                if (Entries.Count == 0) return;

                // For UDir, MaxVal and MinVal span U and the lock values span V; any other
                // Direction takes the V branch below with the roles swapped. Example: entries
                // (U,V) (0.1,0.5) and (0.4,0.6) in UDir give MinVal 0.1, MaxVal 0.4, MinLockVal
                // 0.5, MaxLockVal 0.6.
                if (Direction == EnumIntersectDirection.UDir)
                {
                    MaxVal = Entries.Max(e => e.U);
                    MinVal = Entries.Min(e => e.U);
                    MaxLockVal = Entries.Max(e => e.V);
                    MinLockVal = Entries.Min(e => e.V);

                    return;
                }

                MaxVal = Entries.Max(e => e.V);
                MinVal = Entries.Min(e => e.V);
                MaxLockVal = Entries.Max(e => e.U);
                MinLockVal = Entries.Min(e => e.U);
            }

            /// <summary>
            /// Split
            /// </summary>
            /// <param name="uvEntry"></param>
            /// <returns></returns>
            internal UVIntersectionRange Split(UVEntry uvEntry)
            {
                // The new range takes the entries before uvEntry, and this range keeps uvEntry and
                // everything after it; both then get fresh bounds. Example: entries [a,b,c,d]
                // split at c leave [a,b] in the result and [c,d] here.
                UVIntersectionRange result = new UVIntersectionRange
                {
                    Direction = Direction
                };

                // uvEntry must be in Entries, because IndexOf returns -1 otherwise and RemoveRange
                // then throws ArgumentOutOfRangeException; the first match is used.
                int splitIndex = Entries.IndexOf(uvEntry);

                for (int i = 0; i < splitIndex; i++)
                {
                    result.Entries.Add(Entries[i]);
                }

                // Removing only after the copy keeps indices 0 to splitIndex-1 valid while the
                // loop reads them.
                Entries.RemoveRange(0, splitIndex);

                result.Update();

                Update();

                return result;
            }

            /// <summary>
            /// TryMerge
            /// </summary>
            /// <param name="uvRange"></param>
            /// <returns></returns>
            internal bool TryMerge(UVIntersectionRange uvRange)
            {
                // Alignment must come first because it rewrites Direction on both ranges, and the
                // Update below depends on that. uvRange is taken to follow this range: its entries
                // are appended after this range's own, and uvRange itself is left as it was.
                if (!TryAlignDirection(uvRange)) return false;

                Entries.AddRange(uvRange.Entries);
                GlobalEndIndex = uvRange.GlobalEndIndex;

                Update();

                return true;
            }

            /// <summary>
            /// TryAlignDirection
            /// </summary>
            /// <param name="uvRange"></param>
            /// <returns></returns>
            private bool TryAlignDirection(UVIntersectionRange uvRange)
            {
                // Both ranges must be non-empty, since their last and first entries are read
                // directly. A range whose last entry lies on a boundary end is never joined, and
                // neither is a next range that starts on a boundary start.
                if (Entries[Entries.Count - 1].IsOnBoundaryEnd || uvRange.Entries[0].IsOnBoundaryStart) return false;

                var uvSortDirection1 = GetUvRangeSortData();
                var uvSortDirection2 = uvRange.GetUvRangeSortData();
                // An empty list means a range has no consistent monotonic ordering, so there is
                // nothing to align with.
                if (uvSortDirection1.Count == 0 || uvSortDirection2.Count == 0) return false;

                // The range with more entries drives the outer loop, so its orderings are tried in
                // its narrowest-span-first order; on equal counts uvRange drives. A single-entry
                // range reports all four orderings and so matches whatever the other range has.
                if (Entries.Count > uvRange.Entries.Count)
                {
                    foreach (var dir1 in uvSortDirection1)
                    {
                        foreach (var dir2 in uvSortDirection2)
                        {
                            if (dir1 != dir2) continue;
                            // A shared ordering is accepted only if the jump from this range's
                            // last entry to uvRange's first continues it by more than
                            // Tolerance.Snap. Example with Snap 0.001: last U 0.40 and next U 0.45
                            // pass IncreasingU, while a next U of 0.4005 fails and the next shared
                            // ordering is tried.
                            if (dir1 == EnumUvSortDirection.IncreasingU
                                && uvRange.Entries[0].U > Entries[Entries.Count - 1].U + Tolerance.Snap)
                            {
                                Direction = EnumIntersectDirection.UDir;
                                uvRange.Direction = EnumIntersectDirection.UDir;

                                return true;
                            }

                            if (dir1 == EnumUvSortDirection.IncreasingV
                                && uvRange.Entries[0].V > Entries[Entries.Count - 1].V + Tolerance.Snap)
                            {
                                Direction = EnumIntersectDirection.VDir;
                                uvRange.Direction = EnumIntersectDirection.VDir;

                                return true;
                            }

                            if (dir1 == EnumUvSortDirection.DecreasingU
                                && uvRange.Entries[0].U < Entries[Entries.Count - 1].U - Tolerance.Snap)
                            {
                                Direction = EnumIntersectDirection.UDir;
                                uvRange.Direction = EnumIntersectDirection.UDir;

                                return true;
                            }

                            if (dir1 == EnumUvSortDirection.DecreasingV
                                && uvRange.Entries[0].V < Entries[Entries.Count - 1].V - Tolerance.Snap)
                            {
                                Direction = EnumIntersectDirection.VDir;
                                uvRange.Direction = EnumIntersectDirection.VDir;

                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // Same checks as above with the loop roles swapped; dir2 equals dir1 here, so
                    // testing either one is equivalent.
                    foreach (var dir1 in uvSortDirection2)
                    {
                        foreach (var dir2 in uvSortDirection1)
                        {
                            if (dir1 != dir2) continue;
                            if (dir2 == EnumUvSortDirection.IncreasingU
                                && uvRange.Entries[0].U > Entries[Entries.Count - 1].U + Tolerance.Snap)
                            {
                                Direction = EnumIntersectDirection.UDir;
                                uvRange.Direction = EnumIntersectDirection.UDir;

                                return true;
                            }

                            if (dir2 == EnumUvSortDirection.IncreasingV
                                && uvRange.Entries[0].V > Entries[Entries.Count - 1].V + Tolerance.Snap)
                            {
                                Direction = EnumIntersectDirection.VDir;
                                uvRange.Direction = EnumIntersectDirection.VDir;

                                return true;
                            }

                            if (dir2 == EnumUvSortDirection.DecreasingU
                                && uvRange.Entries[0].U < Entries[Entries.Count - 1].U - Tolerance.Snap)
                            {
                                Direction = EnumIntersectDirection.UDir;
                                uvRange.Direction = EnumIntersectDirection.UDir;

                                return true;
                            }

                            if (dir2 == EnumUvSortDirection.DecreasingV
                                && uvRange.Entries[0].V < Entries[Entries.Count - 1].V - Tolerance.Snap)
                            {
                                Direction = EnumIntersectDirection.VDir;
                                uvRange.Direction = EnumIntersectDirection.VDir;

                                return true;
                            }
                        }
                    }
                }

                // No shared ordering bridged the gap, so neither range's Direction has been
                // changed.
                return false;
            }

            /// <summary>
            /// GetUvRangeSortData
            /// </summary>
            /// <returns></returns>
            private List<EnumUvSortDirection> GetUvRangeSortData()
            {
                // Lists every U or V ordering in which each step between consecutive entries moves
                // by at least Tolerance.Snap in that sense, sorted by that coordinate's span,
                // smallest first. With no entries, Entries[0] below throws, so callers need at
                // least one.
                List<EnumUvSortDirection> result = new List<EnumUvSortDirection>();

                // A single entry has no step that could contradict any ordering, so all four are
                // offered.
                if (Entries.Count == 1)
                {
                    result.Add(EnumUvSortDirection.IncreasingU);
                    result.Add(EnumUvSortDirection.IncreasingV);
                    result.Add(EnumUvSortDirection.DecreasingU);
                    result.Add(EnumUvSortDirection.DecreasingV);

                    return result;
                }

                bool increasingU = true;
                bool increasingV = true;
                bool decreasingU = true;
                bool decreasingV = true;

                double prevU = Entries[0].U;
                double prevV = Entries[0].V;

                double minimumU = Entries[0].U;
                double minimumV = Entries[0].V;

                double maximumU = Entries[0].U;
                double maximumV = Entries[0].V;

                for (int i = 1; i < Entries.Count; i++)
                {
                    UVEntry uvEntry = Entries[i];

                    // A step smaller than Snap in the wanted sense rules an ordering out, so
                    // near-constant coordinates count as neither increasing nor decreasing.
                    if (increasingU && uvEntry.U < prevU + Tolerance.Snap)
                    {
                        increasingU = false;
                    }

                    if (increasingV && uvEntry.V < prevV + Tolerance.Snap)
                    {
                        increasingV = false;
                    }

                    if (decreasingU && uvEntry.U > prevU - Tolerance.Snap)
                    {
                        decreasingU = false;
                    }

                    if (decreasingV && uvEntry.V > prevV - Tolerance.Snap)
                    {
                        decreasingV = false;
                    }

                    if (!increasingU && !increasingV && !decreasingU && !decreasingV)
                    {
                        // Once all four orderings are ruled out, the empty list is returned
                        // without scanning further.
                        return result;
                    }

                    // Minimum and maximum are needed only to rank the surviving orderings; for a
                    // monotonic coordinate the span equals the distance from the first value to
                    // the last.
                    minimumU = Math.Min(minimumU, uvEntry.U);
                    maximumU = Math.Max(maximumU, uvEntry.U);

                    minimumV = Math.Min(minimumV, uvEntry.V);
                    maximumV = Math.Max(maximumV, uvEntry.V);

                    prevU = uvEntry.U;
                    prevV = uvEntry.V;
                }

                List<Tuple<EnumUvSortDirection, double>> tmpResult = new List<Tuple<EnumUvSortDirection, double>>();

                if (increasingU)
                {
                    tmpResult.Add(new Tuple<EnumUvSortDirection, double>(EnumUvSortDirection.IncreasingU, maximumU - minimumU));
                }

                if (increasingV)
                {
                    tmpResult.Add(new Tuple<EnumUvSortDirection, double>(EnumUvSortDirection.IncreasingV, maximumV - minimumV));
                }

                if (decreasingU)
                {
                    tmpResult.Add(new Tuple<EnumUvSortDirection, double>(EnumUvSortDirection.DecreasingU, maximumU - minimumU));
                }

                if (decreasingV)
                {
                    tmpResult.Add(new Tuple<EnumUvSortDirection, double>(EnumUvSortDirection.DecreasingV, maximumV - minimumV));
                }

                // Ascending by span. Example: entries (0,0), (1,0.5), (2,1) keep IncreasingU with
                // span 2 and IncreasingV with span 1, which gives [IncreasingV, IncreasingU].
                tmpResult.Sort((it1, it2) => it1.Item2 < it2.Item2 ? -1 : 1);

                result.AddRange(tmpResult.Select(d => d.Item1));

                return result;
            }
        }

        /// <summary>
        /// EnumIntersectDirection
        /// </summary>
        public enum EnumIntersectDirection
        {
            /// <summary>
            /// U dir
            /// </summary>
            UDir,
            /// <summary>
            /// V dir
            /// </summary>
            VDir
        }

        /// <summary>
        /// EnumUvSortDirection
        /// </summary>
        private enum EnumUvSortDirection
        {
            /// <summary>
            /// U coordinate is increased in order to get to the next one
            /// </summary>
            IncreasingU = 1,
            /// <summary>
            /// V coordinate is increased in order to get to the next one
            /// </summary>
            IncreasingV = 2,
            /// <summary>
            /// U coordinate is decreased in order to get to the next one
            /// </summary>
            DecreasingU = 3,
            /// <summary>
            /// V coordinate is decreased in order to get to the next one
            /// </summary>
            DecreasingV = 4
        }
    }
}
