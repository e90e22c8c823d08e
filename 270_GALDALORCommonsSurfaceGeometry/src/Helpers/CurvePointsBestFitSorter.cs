/*
 * Reorders curve points in place into one chain that follows the curve, judging neighbours in the
 * plane chosen by EnumProjection. Sort drives the steps. For BestFitKeepEnds, a filter first drops
 * poorly linked interior points. BuildBranches then links each point to the neighbours that give
 * the cheapest QValue path and chains mutual links into branches. ConnectBranches2 joins branch
 * ends, first under strict mutual checks with rebuilds, then freely. OrderBranchAndSortCurve picks
 * the starting point, rewrites the list from the first branch and, except for BestFitKeepEnds,
 * orients it along an axis. Branches hold indexes into the caller's list.
 */
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    /// <summary>
    /// Has no fields, so every method works only on its arguments and separate calls on separate
    /// lists share no state.
    /// </summary>
    public static class CurvePointsBestFitSorter
    {
        /// <summary>
        /// General sorting method, used by creating MeshingCurve to sort input point lists
        /// </summary>
        /// <param name="curvePlane"></param>
        /// <param name="sortCriterion"></param>
        /// <param name="curvePoints"></param>
        public static void Sort(EnumProjection curvePlane, EnumSortCriterion sortCriterion, List<CurvePoint> curvePoints)
        {
            // With fewer than three points there is no neighbour triple to score, so the list is
            // left in its given order.
            if (curvePoints.Count < 3)
            {
                return;
            }
            // The filter can remove points, so the count is checked again before any branch work.
            if (sortCriterion == EnumSortCriterion.BestFitKeepEnds)
            {
                TripleSortPointFiltering(curvePlane, curvePoints);
                if (curvePoints.Count < 3)
                {
                    return;
                }
            }
            // branches holds lists of indexes into curvePoints. It starts empty, so the first
            // BuildBranches call links every point from scratch. A false result means no chain of
            // two or more points could be formed, and the caller's order is then kept as it was.
            List<List<int>> branches = new List<List<int>>();
            if (!BuildBranches(curvePlane, branches, curvePoints))
            {
                return;
            }
            // extended search method loop
            bool cleanBranches = true;
            // Each pass joins branches under the strict mutual rules. Any branch left with one
            // point or none is then dropped, and BuildBranches re-links those freed points around
            // the surviving branches. The loop stops when a pass joins nothing, when nothing
            // needed dropping, or when the rebuild forms no chain of two or more points.
            while (cleanBranches == true)
            {
                // strict is true here: a join is made only if the two ends choose each other, as
                // checked in FindBestBranchToConnect.
                cleanBranches = ConnectBranches2(branches, curvePoints, curvePlane, true);
                if (cleanBranches == true)
                {
                    bool doRebuild = false;
                    // Walks backwards so that RemoveAt does not shift the indexes still to be
                    // visited.
                    for (int i = branches.Count - 1; i >= 0; i--)
                    {
                        if (branches[i].Count <= 1)
                        {
                            doRebuild = true;
                            branches.RemoveAt(i);
                        }
                    }
                    // The surviving branches are passed back in, so their interior points stay
                    // fixed and only the freed points and the branch ends are linked again.
                    if ((doRebuild == true) && BuildBranches(curvePlane, branches, curvePoints))
                    {
                        // continue
                        cleanBranches = true;
                    }
                    else
                    {
                        cleanBranches = false;
                    }
                }
            }
            // "contour" search method
            if (branches.Count > 1)
            {
                // non-strict
                ConnectBranches2(branches, curvePoints, curvePlane, false);
            }
            // Only branches[0] is passed on, and its indexes become the new content and order of
            // curvePoints.
            OrderBranchAndSortCurve(branches[0], curvePoints, curvePlane, sortCriterion);
        }

        /// <summary>
        /// Triple search point filtering method
        /// </summary>
        /// <param name="curvePlane"></param>
        /// <param name="curvePoints"></param>
        private static void TripleSortPointFiltering(EnumProjection curvePlane, List<CurvePoint> curvePoints)
        {
            if (curvePoints.Count < 3)
            {
                return;
            }
            // q3Dictionary keeps, for each index, the lowest QValue found for it. q3Map[x] lists
            // the points that chose x as one of their two best neighbours.
            Dictionary<int, double> q3Dictionary = new Dictionary<int, double>();
            Dictionary<int, List<int>> q3Map = new Dictionary<int, List<int>>();
            for (int iPts = 0; iPts < curvePoints.Count; iPts++)
            {
                q3Map.Add(iPts, new List<int>());
            }
            // Point i is scored against every unordered pair j < k of other points as the path j,
            // i, k, which is O(n³) in total. QValue gives the same score when j and k swap,
            // because the turn angle only changes sign, so one order per pair is enough.
            for (int i = 0; i < curvePoints.Count; i++)
            {
                double q3opt = double.MaxValue;
                int q3opt1 = -1;
                int q3opt2 = -1;
                for (int j = 0; j < curvePoints.Count; j++)
                {
                    if (j != i)
                    {
                        for (int k = j + 1; k < curvePoints.Count; k++)
                        {
                            if (k != i)
                            {
                                double q3 = QValue(curvePlane, ref curvePoints, i, j, k);
                                if (q3 < q3opt)
                                {
                                    q3opt = q3;
                                    q3opt1 = j;
                                    q3opt2 = k;
                                }
                            }
                        }
                    }
                }
                // add two optimal points
                q3Map[q3opt1].Add(i);
                q3Map[q3opt2].Add(i);

                q3Dictionary.Add(i, q3opt);
            }
            // The loop runs over a copy so that i still matches the positions used in q3Dictionary
            // and q3Map while points are removed from curvePoints. It starts at 1 and stops before
            // the last index, so the first and last points are never removed.
            List<CurvePoint> pointList = curvePoints.ToList();
            for (int i = 1; i < pointList.Count - 1; i++)
            {
                CurvePoint p = pointList[i];
                // The threshold is on the scale of the 10000 penalty in QValue. A best path that
                // reverses direction (a turn of π) already adds about 15708. Long segments alone
                // can also pass it, since the score is in length units.
                if (q3Dictionary[i] > 10000.0)
                {
                    // if not referenced by an extremity in the sorted list (threre is no i=0 or i=count-1)
                    if (!q3Map[i].Exists(p => (p > 0 && p < pointList.Count - 1)))
                    {
                        // remove
                        curvePoints.Remove(p);
                    }
                }
            }
        }

        /// <summary>
        /// Core branch building method
        /// </summary>
        /// <param name="curvePlane"></param>
        /// <param name="branches"></param>
        /// <param name="curvePoints"></param>
        /// <returns></returns>
        private static bool BuildBranches(EnumProjection curvePlane, List<List<int>> branches, List<CurvePoint> curvePoints)
        {
            // Returns true when at least one newly built branch has two or more points. Existing
            // branches of two or more points are kept: their interior points are left out of every
            // search, and only their two ends take part again.
            bool cleanedSuperf = false;
            // Maps both end points of each existing multi-point branch to that branch's list, so
            // an end can find its inner neighbour.
            Dictionary<int, List<int>> existingBranchEnds = new Dictionary<int, List<int>>();
            List<int> existingBranchInternalPoints = new List<int>();
            if (branches.Count > 0)
            {
                foreach (List<int> singleBr in branches)
                {
                    if (singleBr.Count > 1)
                    {
                        existingBranchEnds.Add(singleBr.First(), singleBr);
                        existingBranchEnds.Add(singleBr.Last(), singleBr);
                        for (int i = 1; i < singleBr.Count - 1; i++)
                        {
                            existingBranchInternalPoints.Add(singleBr[i]);
                        }
                    }
                }
            }
            // refCornersSuperf[r] will list the points that chose r as a best neighbour. The keys
            // are all points not inside an existing branch. On a clean chain, each interior point
            // ends up listing its two chain neighbours, and that mutual pairing is what
            // BuildBranch follows.
            Dictionary<int, List<int>> refCornersSuperf = new Dictionary<int, List<int>>();
            for (int i = 0; i < curvePoints.Count; i++)
            {
                if (!existingBranchInternalPoints.Contains(i))
                {
                    refCornersSuperf.Add(i, new List<int>());
                }
            }
            // Above 15 points the search runs with Parallel.For. Each iteration writes only its
            // own refCornersParallel[i] list, and the dictionary gets no new keys inside the loop.
            // The reverse mapping into refCornersSuperf is done afterwards on the calling thread.
            // Up to 15 points, the same search runs sequentially below.
            if (curvePoints.Count > 15)
            {
                Dictionary<int, List<int>> refCornersParallel = new Dictionary<int, List<int>>();
                for (int i = 0; i < curvePoints.Count; i++)
                {
                    refCornersParallel.Add(i, new List<int>());
                }
                Parallel.For(0, curvePoints.Count, new SurfaceGeometryParallelOptions(), i =>
                {
                    if (!existingBranchInternalPoints.Contains(i))
                    {
                        double q3opt = double.MaxValue;
                        int q3opt1 = -1;
                        int q3opt2 = -1;
                        // An existing end needs only one more neighbour, since its other side is
                        // already fixed in its branch. It keeps the single point j with the lowest
                        // QValue, with iStart taken from the branch as the second point of the
                        // path.
                        if (existingBranchEnds.ContainsKey(i))
                        {
                            List<int> refB = existingBranchEnds[i];
                            int iStart = refB[0];
                            // For a branch's last point, iStart is the point before it, so the
                            // score rewards continuing in the branch's own direction.
                            if (i == refB.Last())
                            {
                                iStart = refB[refB.Count - 2];
                            }
                            for (int j = 0; j < curvePoints.Count; j++)
                            {
                                if (((j != iStart) && (j != i) && !existingBranchInternalPoints.Contains(j)))
                                {
                                    double q3 = QValue(curvePlane, ref curvePoints, i, iStart, j);
                                    if (q3 < q3opt)
                                    {
                                        q3opt = q3;
                                        q3opt2 = j;
                                    }
                                }
                            }
                            refCornersParallel[i].Add(q3opt2);
                        }
                        else
                        {
                            // A free point picks the pair j < k, both outside existing branch
                            // interiors, that gives the cheapest path j, i, k.
                            for (int j = 0; j < curvePoints.Count; j++)
                            {
                                if ((j != i) && !existingBranchInternalPoints.Contains(j))
                                {
                                    for (int k = j + 1; k < curvePoints.Count; k++)
                                    {
                                        if ((k != i) && !existingBranchInternalPoints.Contains(k))
                                        {
                                            double q3 = QValue(curvePlane, ref curvePoints, i, j, k);
                                            if (q3 < q3opt)
                                            {
                                                q3opt = q3;
                                                q3opt1 = j;
                                                q3opt2 = k;
                                            }
                                        }
                                    }
                                }
                            }
                            refCornersParallel[i].Add(q3opt1);
                            refCornersParallel[i].Add(q3opt2);
                        }
                    }
                });
                // Turns each point's own choices into the reverse lists of refCornersSuperf, after
                // all parallel work has finished.
                foreach (KeyValuePair<int, List<int>> rcal in refCornersParallel)
                {
                    foreach (int r in rcal.Value)
                    {
                        refCornersSuperf[r].Add(rcal.Key);
                    }
                }
            }
            else
            {
                // Same search as the parallel branch, except that results are written straight
                // into refCornersSuperf.
                for (int i = 0; i < curvePoints.Count; i++)
                {
                    if (!existingBranchInternalPoints.Contains(i))
                    {
                        double q3opt = double.MaxValue;
                        int q3opt1 = -1;
                        int q3opt2 = -1;
                        if (existingBranchEnds.ContainsKey(i))
                        {
                            List<int> refBranch = existingBranchEnds[i];
                            int iStart = refBranch[0];
                            if (i == refBranch.Last())
                            {
                                iStart = refBranch[refBranch.Count - 2];
                            }
                            for (int j = 0; j < curvePoints.Count; j++)
                            {
                                if ((j != iStart) && (j != i) && !existingBranchInternalPoints.Contains(j))
                                {
                                    double q3 = QValue(curvePlane, ref curvePoints, i, iStart, j);
                                    if (q3 < q3opt)
                                    {
                                        q3opt = q3;
                                        q3opt2 = j;
                                    }
                                }
                            }
                            refCornersSuperf[q3opt2].Add(i);
                        }
                        else
                        {
                            for (int j = 0; j < curvePoints.Count; j++)
                            {
                                if ((j != i) && !existingBranchInternalPoints.Contains(j))
                                {
                                    for (int k = j + 1; k < curvePoints.Count; k++)
                                    {
                                        if ((k != i) && !existingBranchInternalPoints.Contains(k))
                                        {
                                            double q3 = QValue(curvePlane, ref curvePoints, i, j, k);
                                            if (q3 < q3opt)
                                            {
                                                q3opt = q3;
                                                q3opt1 = j;
                                                q3opt2 = k;
                                            }
                                        }
                                    }
                                }
                            }
                            refCornersSuperf[q3opt1].Add(i);
                            refCornersSuperf[q3opt2].Add(i);
                        }
                    }
                }
            }
            // post-loop on unmapped points
            foreach (KeyValuePair<int, List<int>> pair in refCornersSuperf)
            {
                if (pair.Value.Count == 0)
                {
                    // unmapped => find best two points for it
                    int opti = -1;
                    int optj = -1;
                    int optk = -1;
                    double opt = double.MaxValue;
                    // Changing the contents of the value lists during this enumeration is allowed,
                    // because the dictionary itself gains or loses no keys here.
                    foreach (KeyValuePair<int, List<int>> refpair in refCornersSuperf)
                    {
                        if (refpair.Value.Contains(pair.Key))
                        {
                            double iM = double.MaxValue;
                            int iI = -1;
                            int iJ = -1;
                            foreach (int h in refpair.Value)
                            {
                                if (h != pair.Key)
                                {
                                    double M = QValue(curvePlane, ref curvePoints, h, refpair.Key, pair.Key);
                                    if (M < iM)
                                    {
                                        iM = M;
                                        iI = h;
                                        iJ = refpair.Key;
                                    }
                                }
                            }
                            if (iM < opt)
                            {
                                opt = iM;
                                opti = iI;
                                // optk holds the latest best reference point and optj the one it
                                // replaced. All three indexes become valid only after two
                                // successive improvements.
                                if (optk > -1)
                                {
                                    optj = optk;
                                }
                                optk = iJ;
                            }
                        }
                    }
                    // The unmapped point receives opti and optj as references. Then optj is
                    // removed from opti's list, the point from optk's list, and opti from optj's
                    // list, so the new links can be followed.
                    if ((opti > -1) && (optj > -1) && (optk > -1))
                    {
                        pair.Value.Add(opti);
                        pair.Value.Add(optj);
                        refCornersSuperf[opti].Remove(optj);
                        refCornersSuperf[optk].Remove(pair.Key);
                        refCornersSuperf[optj].Remove(opti);
                    }
                }
            }
            // Existing ends are removed as keys, so new branches never start at or run through
            // them. They are reconnected later by ConnectBranches2.
            foreach (int existingBr in existingBranchEnds.Keys)
            {
                refCornersSuperf.Remove(existingBr);
            }
            Dictionary<int, List<int>> leftOverCorners = new Dictionary<int, List<int>>();
            // refCorners shares the same List<int> objects as refCornersSuperf. BuildBranch trims
            // those lists, so the clean-up pass below sees what this strict pass left in them.
            Dictionary<int, List<int>> refCorners = new Dictionary<int, List<int>>();
            foreach (KeyValuePair<int, List<int>> pair in refCornersSuperf)
            {
                refCorners.Add(pair.Key, pair.Value);
            }
            List<List<int>> builtBranches = new List<List<int>>();
            // Each BuildBranch call removes at least its starting key, so the loop ends.
            // Single-point branches are collected as well.
            while (refCorners.Count > 0)
            {
                List<int> newBranch = BuildBranch(ref refCorners, ref leftOverCorners, curvePoints.Count - 1, true);
                if (newBranch.Count > 1)
                {
                    cleanedSuperf = true;
                }
                builtBranches.Add(newBranch);
            }
            // If the strict pass formed any real chain, all its branches, single points included,
            // are added and the non-strict pass is skipped.
            if (cleanedSuperf)
            {
                // use built branches
                foreach (List<int> brAdd in builtBranches)
                {
                    // Scanning from the back keeps a list sorted by descending size sorted. The
                    // scan stops at the first longer branch, and a new branch goes after
                    // equal-sized ones unless it starts at point 0. Example: sizes [5,3,3,1] with
                    // a new 3 not starting at 0 give insertAt 3, so [5,3,3,3,1]. Starting at 0, it
                    // goes in at 1.
                    int insertAt = -1;
                    for (int i = branches.Count - 1; i >= 0; i--)
                    {
                        List<int> br = branches[i];
                        if (brAdd.Count < br.Count)
                        {
                            break;
                        }
                        if (brAdd.Count > br.Count)
                        {
                            insertAt = i;
                        }
                        else if (brAdd.Count == br.Count)
                        {
                            if (brAdd[0] == 0)
                            {
                                insertAt = i;
                            }
                        }
                    }
                    if (insertAt > -1)
                    {
                        branches.Insert(insertAt, brAdd);
                    }
                    else
                    {
                        branches.Add(brAdd);
                    }
                }
                return true;
            }

            // step 2 : clean-up
            leftOverCorners.Clear();
            refCorners.Clear();
            while (refCornersSuperf.Count > 0)
            {
                List<int> newBranch = BuildBranch(ref refCornersSuperf, ref leftOverCorners, curvePoints.Count - 1, false);
                if (newBranch.Count > 1)
                {
                    cleanedSuperf = true;
                }
                // sort and keep internal branches order and size so that branches + 1 < branches - 1
                int insertAt = -1;
                for (int i = branches.Count - 1; i >= 0; i--)
                {
                    List<int> br = branches[i];
                    if (newBranch.Count < br.Count)
                    {
                        break;
                    }
                    if (newBranch.Count > br.Count)
                    {
                        insertAt = i;
                    }
                    else if (newBranch.Count == br.Count)
                    {
                        if (newBranch[0] == 0)
                        {
                            insertAt = i;
                        }
                    }
                }
                if (insertAt > -1)
                {
                    branches.Insert(insertAt, newBranch);
                }
                else
                {
                    branches.Add(newBranch);
                }
            }
            return cleanedSuperf;
        }

        /// <summary>
        /// Scores the path pt1 → pt → pt2 in the chosen plane: the two segment lengths summed,
        /// times (1 + turn angle in radians), plus 10000 per radian of turn beyond 90°. Lower is
        /// better. In XY, pt1 (0,0), pt (1,0) and pt2 (2,0) give 2. pt2 at (1,1) gives 2·(1+π/2) ≈
        /// 5.14, with no penalty at exactly π/2. pt2 back at (0,0) gives about 15716.
        /// </summary>
        private static double QValue(EnumProjection curvePlane, ref List<CurvePoint> curvePoints, int iPoint, int iPoint1, int iPoint2)
        {
            double x0 = 0;
            double x1 = 0;
            double x2 = 0;
            double y0 = 0;
            double y1 = 0;
            double y2 = 0;
            CurvePoint pt = curvePoints[iPoint]; // current point
            CurvePoint pt1 = curvePoints[iPoint1]; // next point in chain
            CurvePoint pt2 = curvePoints[iPoint2]; // best potential candidate
            // A plane and its swapped name (XY and YX) read the same coordinate pair. A value
            // matching no case leaves all coordinates at 0, which makes the score 0.
            switch (curvePlane)
            {
                case EnumProjection.XY:
                case EnumProjection.YX:
                    x0 = pt.X;
                    y0 = pt.Y;
                    x1 = pt1.X;
                    y1 = pt1.Y;
                    x2 = pt2.X;
                    y2 = pt2.Y;
                    break;
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    x0 = pt.Y;
                    y0 = pt.Z;
                    x1 = pt1.Y;
                    y1 = pt1.Z;
                    x2 = pt2.Y;
                    y2 = pt2.Z;
                    break;
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    x0 = pt.X;
                    y0 = pt.Z;
                    x1 = pt1.X;
                    y1 = pt1.Z;
                    x2 = pt2.X;
                    y2 = pt2.Z;
                    break;
            }
            double dx = (x0 - x1);
            double dy = (y0 - y1);
            double lengthCurrent = Math.Sqrt(dx * dx + dy * dy);
            double dx2 = (x2 - x0);
            double dy2 = (y2 - y0);
            double lengthNext = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            double V = lengthCurrent + lengthNext;
            double scalarProd = dx * dx2 + dy * dy2;
            // atan2(cross, dot) is the signed angle from the incoming direction (pt1 to pt) to the
            // outgoing one (pt to pt2). Its absolute value is the turn: 0 for straight on and π
            // for a full reversal. A zero-length segment gives atan2(0,0) = 0, so coincident
            // points add no turn.
            double a = Math.Abs(Math.Atan2(dx * dy2 - dx2 * dy, scalarProd));
            V *= (1 + a);
            if (a > Math.PI / 2)
            {
                V += 10000.0 * (a - Math.PI / 2);
            }
            return V;
        }

        // better order prioritarily short segments rather than limit aligments
        private static double QValueLengthPriority(EnumProjection curvePlane, List<CurvePoint> curvePoints, int iPoint, int iPoint1, int iPoint2)
        {
            // Uses the same geometry as QValue, but with a weaker angle factor (1 + 0.5·turn) and
            // a tenfold multiplier instead of an additive penalty beyond 90°, so the score stays
            // proportional to length. Example: segments of 3 and 1 with a full reversal score
            // (3+1)·(1+π/2)·10 ≈ 102.8, against 4 for the same lengths in a straight line.
            double x0 = 0;
            double x1 = 0;
            double x2 = 0;
            double y0 = 0;
            double y1 = 0;
            double y2 = 0;
            CurvePoint pt = curvePoints[iPoint]; // current point
            CurvePoint pt1 = curvePoints[iPoint1]; // next point in chain
            CurvePoint pt2 = curvePoints[iPoint2]; // best potential candidate
            switch (curvePlane)
            {
                case EnumProjection.XY:
                case EnumProjection.YX:
                    x0 = pt.X;
                    y0 = pt.Y;
                    x1 = pt1.X;
                    y1 = pt1.Y;
                    x2 = pt2.X;
                    y2 = pt2.Y;
                    break;
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    x0 = pt.Y;
                    y0 = pt.Z;
                    x1 = pt1.Y;
                    y1 = pt1.Z;
                    x2 = pt2.Y;
                    y2 = pt2.Z;
                    break;
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    x0 = pt.X;
                    y0 = pt.Z;
                    x1 = pt1.X;
                    y1 = pt1.Z;
                    x2 = pt2.X;
                    y2 = pt2.Z;
                    break;
            }
            double dx = (x0 - x1);
            double dy = (y0 - y1);
            double lengthCurrent = Math.Sqrt(dx * dx + dy * dy);
            double dx2 = (x2 - x0);
            double dy2 = (y2 - y0);
            double lengthNext = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            double V = lengthCurrent + lengthNext;
            double scalarProd = dx * dx2 + dy * dy2;
            double a = Math.Abs(Math.Atan2(dx * dy2 - dx2 * dy, scalarProd));
            V *= (1 + 0.5 * a);
            if (a > Math.PI / 2)
            {
                V *= 10.0;
            }
            return V;
        }

        /// <summary>
        /// 2nd round joining method using "min dist of branch extremeties" distance metric
        /// When "strict", clean-up each final branch in order not to leave one point branches
        /// </summary>
        /// <param name="branches"></param>
        /// <param name="curvePoints"></param>
        /// <param name="curvePlane"></param>
        private static bool ConnectBranches2(List<List<int>> branches, List<CurvePoint> curvePoints, EnumProjection curvePlane, bool strict)
        {
            // Greedy joining. Each round scores both ends of every multi-point branch against all
            // other branches, joins the single cheapest pair, and repeats until one branch is left
            // or no end finds an acceptable partner. Single-point branches are never the main side
            // but can be absorbed. Returns true if at least one join was made.
            bool cleanedBranches = false;
            while (branches.Count > 1)
            {
                double q3opt = double.MaxValue;
                int optBranch1 = -1;
                int optBranch2 = -1;
                int optStart1 = -1;
                int optStart2 = -1;
                for (int i = 0; i < branches.Count; i++)
                {
                    if (branches[i].Count > 1)
                    {
                        int iBranch2 = -1;
                        int iStart1 = -1;
                        int iStart2 = -1;
                        // check 'starting/final' branch point
                        double q3 = FindBestBranchToConnect(strict, i, 0, branches, curvePoints, curvePlane, ref iBranch2, ref iStart1, ref iStart2);
                        if (q3 < q3opt)
                        {
                            q3opt = q3;
                            optBranch1 = i;
                            optBranch2 = iBranch2;
                            optStart1 = iStart1;
                            optStart2 = iStart2;
                        }
                        q3 = FindBestBranchToConnect(strict, i, 1, branches, curvePoints, curvePlane, ref iBranch2, ref iStart1, ref iStart2);
                        if (q3 < q3opt)
                        {
                            q3opt = q3;
                            optBranch1 = i;
                            optBranch2 = iBranch2;
                            optStart1 = iStart1;
                            optStart2 = iStart2;
                        }
                    }
                }
                // A q3opt still at double.MaxValue means every candidate was rejected by the
                // strict checks, or no candidate was scored.
                if (Math.Abs(q3opt - double.MaxValue) < Tolerance.Progress)
                {
                    break;
                }
                else
                {
                    // JoinTwoBranches edits branches[optBranch1] in place. Removing optBranch2
                    // afterwards shifts later indexes, but the next round recomputes all of them.
                    List<int> mainBranch = branches[optBranch1];
                    List<int> branchToAdd = branches[optBranch2];
                    JoinTwoBranches(ref mainBranch, ref branchToAdd, optStart1, optStart2);
                    branches.RemoveAt(optBranch2);
                    cleanedBranches = true;
                }
            }
            return cleanedBranches;
        }

        /// <summary>
        /// j != i tests take place when branches.Count > 2
        /// </summary>
        /// <param name="i"></param>
        /// <param name="startEnd"></param>
        /// <param name="branches"></param>
        /// <param name="curvePoints"></param>
        /// <param name="curvePlane"></param>
        /// <param name="branchIndex2"></param>
        /// <param name="iStart1"></param>
        /// <param name="iStart2"></param>
        /// <returns></returns>
        private static double FindBestBranchToConnect(bool strict, int i, int startEnd, List<List<int>> branches, List<CurvePoint> curvePoints, EnumProjection curvePlane, ref int branchIndex2, ref int iStart1, ref int iStart2)
        {
            // startEnd 0 tests the branch's last point, with the point before it as the incoming
            // direction. startEnd 1 tests the first point, with the second. iStart1 and iStart2
            // return the join positions as 0 or Count−1 in the two lists. mainBranch needs at
            // least two points.
            double q3opt = double.MaxValue;
            List<int> mainBranch = branches[i];
            int iEnd = mainBranch[mainBranch.Count - 1]; // end = default case : check first point
            int iPrev = mainBranch[mainBranch.Count - 2];
            if (startEnd == 1) // start
            {
                iEnd = mainBranch[0];
                iPrev = mainBranch[1];
            }
            for (int j = 0; j < branches.Count; j++)
            {
                List<int> circBranch = branches[j];
                if (j != i)
                {
                    int jEnd = circBranch[0];
                    if (circBranch.Count > 1)
                    {
                        // With exactly two branches, the plain distance between ends decides, so
                        // the turn at the join plays no part. With more branches, QValue from
                        // iPrev through iEnd into the candidate end is used, for both ends of the
                        // candidate.
                        if (branches.Count == 2)
                        {
                            // end of forth branch is a candidate
                            double dist = curvePoints[iEnd].DistanceTo(curvePoints[jEnd]);
                            if (dist < q3opt)
                            {
                                q3opt = dist;
                                iStart1 = startEnd == 0 ? mainBranch.Count - 1 : 0;
                                branchIndex2 = j;
                                iStart2 = 0;
                            }
                            // check other end of branch
                            jEnd = circBranch[circBranch.Count - 1];
                            dist = curvePoints[iEnd].DistanceTo(curvePoints[jEnd]);
                            if (dist < q3opt)
                            {
                                q3opt = dist;
                                iStart1 = startEnd == 0 ? mainBranch.Count - 1 : 0;
                                branchIndex2 = j;
                                iStart2 = circBranch.Count - 1;
                            }
                        }
                        else
                        {
                            double q3 = QValue(curvePlane, ref curvePoints, iEnd, iPrev, jEnd);
                            if (q3 < q3opt)
                            {
                                q3opt = q3;
                                iStart1 = startEnd == 0 ? mainBranch.Count - 1 : 0;
                                branchIndex2 = j;
                                iStart2 = 0;
                            }
                            // check other end of branch
                            jEnd = circBranch[circBranch.Count - 1];
                            q3 = QValue(curvePlane, ref curvePoints, iEnd, iPrev, jEnd);
                            if (q3 < q3opt)
                            {
                                q3opt = q3;
                                iStart1 = startEnd == 0 ? mainBranch.Count - 1 : 0;
                                branchIndex2 = j;
                                iStart2 = circBranch.Count - 1;
                            }
                        }
                    }
                    else if (branches.Count == 2)
                    {
                        // With only two branches, a single-point partner is the only candidate, so
                        // it is taken whatever its score.
                        q3opt = QValue(curvePlane, ref curvePoints, iEnd, iPrev, jEnd);
                        branchIndex2 = j;
                        iStart1 = startEnd == 0 ? mainBranch.Count - 1 : 0;
                        iStart2 = 0;
                    }
                    else
                    {
                        double q3 = QValue(curvePlane, ref curvePoints, iEnd, iPrev, jEnd);
                        if (q3 < q3opt)
                        {
                            q3opt = q3;
                            iStart1 = startEnd == 0 ? mainBranch.Count - 1 : 0;
                            branchIndex2 = j;
                            iStart2 = 0;
                        }
                    }
                }
            }
            // Strict mode accepts the chosen join only if the partner, judged from its own side,
            // picks the same join back.
            if (strict)
            {
                List<int> outBranch = branches[branchIndex2];
                int outBranch1 = -1;
                int outBranch2 = -1;
                int outStart1 = -1;
                int outStart2 = -1;
                if (outBranch.Count > 1)
                {
                    // find the least cost to connect outBranch to whichever
                    int oppositeStart = 0;
                    // With iStart2 at 0, the partner's first point is its joining end, and
                    // startEnd 1 tests that same first point. Otherwise its last point is tested.
                    // The out arguments are passed in swapped order, so outStart1 receives the
                    // position found in the branch the partner points to.
                    if (iStart2 == 0)
                    {
                        oppositeStart = 1;
                    }
                    double outq3opt = FindBestBranchToConnect(false, branchIndex2, oppositeStart, branches, curvePoints, curvePlane, ref outBranch1, ref outStart2, ref outStart1);
                    // Rejects the join unless the partner's best non-strict join leads back to
                    // branch i at the same end iStart1.
                    if (outBranch1 != i || outStart1 != iStart1) // next connector between (branch2 start or end) and any "third" branch, is not with the root branch (i)
                    {
                        branchIndex2 = -1;
                        return double.MaxValue;
                    }
                    // With three or more branches, it also rejects a join that costs under 1000
                    // seen from branch i but over 10000 seen from the partner: an entry that is
                    // smooth on one side but forces a sharp turn at the partner's end.
                    if (branches.Count > 2 && q3opt < 1000.0 && outq3opt > 10000.0) // strict mode only, 
                    {
                        branchIndex2 = -1;
                        return double.MaxValue;
                    }
                }
                else if (branches.Count > 2)
                {
                    // A single point is attached to branch i only if that branch's end iStart1 is
                    // one of the two ends that best flank the point.
                    FindBestBranchesToSinglePoint(branchIndex2, branches, curvePoints, curvePlane, ref outBranch1, ref outBranch2, ref outStart1, ref outStart2);
                    if (outBranch1 != i || outStart1 != iStart1)
                    {
                        if (outBranch2 != i || outStart2 != iStart1)
                        {
                            branchIndex2 = -1;
                            return double.MaxValue;
                        }
                    }
                }
            }
            return q3opt;
        }

        private static void FindBestBranchesToSinglePoint(int i, List<List<int>> branches, List<CurvePoint> curvePoints, EnumProjection curvePlane, ref int branchIndex1, ref int branchIndex2, ref int iStart1, ref int iStart2)
        {
            // Finds the two ends, taken from two different other branches, that give the cheapest
            // path compPoint → checkPoint → q3Point through the single point of branch i. Each
            // unordered pair of branches is tried once (l > j), using both ends of multi-point
            // branches and the only point of single ones. The outputs keep their incoming values
            // if no pair exists.
            double q3opt = double.MaxValue;
            int checkPoint = branches[i][0];
            for (int j = 0; j < branches.Count; j++)
            {
                if (j != i)
                {
                    List<int> w3Branch = branches[j];
                    int startChecks1 = 1;
                    if (w3Branch.Count > 1)
                    {
                        startChecks1 = 2;
                    }
                    for (int k = 0; k < startChecks1; k++)
                    {
                        int compPoint = w3Branch[0];
                        if (k == 1)
                        {
                            compPoint = w3Branch[w3Branch.Count - 1];
                        }
                        for (int l = j + 1; l < branches.Count; l++)
                        {
                            if (l != i)
                            {
                                List<int> w4Branch = branches[l];
                                int startChecks2 = 1;
                                if (w4Branch.Count > 1)
                                {
                                    startChecks2 = 2;
                                }
                                for (int m = 0; m < startChecks2; m++)
                                {
                                    int q3Point = w4Branch[0];
                                    if (m == 1)
                                    {
                                        q3Point = w4Branch[w4Branch.Count - 1];
                                    }
                                    double q3 = QValue(curvePlane, ref curvePoints, checkPoint, compPoint, q3Point);
                                    if (q3 < q3opt)
                                    {
                                        q3opt = q3;
                                        branchIndex1 = j;
                                        branchIndex2 = l;
                                        iStart1 = k == 0 ? 0 : w3Branch.Count - 1;
                                        iStart2 = m == 0 ? 0 : w4Branch.Count - 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Non-strict version of above using "min dist of branch extremeties" distance metric
        /// </summary>
        /// <param name="branches"></param>
        /// <param name="curvePoints"></param>
        /// <param name="curvePlane"></param>
        private static void ConnectBranches(List<List<int>> branches, List<CurvePoint> curvePoints, EnumProjection curvePlane)
        {
            // Joins branches, always taking the cheapest candidate, until one remains. There is no
            // mutual check. From each end of a multi-point branch it scores two ways into another
            // branch's end: continuing from the end into it (q3), and turning at that end toward
            // its next point (q3Alter).
            while (branches.Count > 1)
            {
                double q3opt = double.MaxValue;
                int optBranch1 = -1;
                int optBranch2 = -1;
                int optStart1 = -1;
                int optStart2 = -1;
                // circBranches collects the multi-point branches already used as the source, so
                // each pair of multi-point branches is scored from the earlier one only.
                List<List<int>> circBranches = new List<List<int>>();
                for (int i = 0; i < branches.Count; i++)
                {
                    List<int> circBranch = branches[i];
                    if (circBranch.Count > 1)
                    {
                        circBranches.Add(circBranch);
                        for (int j = 0; j < 2; j++)
                        {
                            int iEnd = circBranch[circBranch.Count - 1];
                            int iPrev = circBranch[circBranch.Count - 2];
                            if (j == 1)
                            {
                                iEnd = circBranch[0];
                                iPrev = circBranch[1];
                            }
                            // make same for each branch end
                            for (int k = 0; k < branches.Count; k++)
                            {
                                List<int> refBranch = branches[k];
                                if ((k != i) && !circBranches.Contains(refBranch))
                                {
                                    int kI = refBranch[0];
                                    int kJ;
                                    if (refBranch.Count > 1)
                                    {
                                        kJ = refBranch[1];
                                        // check start of branch
                                        double q3 = QValue(curvePlane, ref curvePoints, iEnd, iPrev, kI);
                                        double q3Alter = QValue(curvePlane, ref curvePoints, kI, iEnd, kJ);
                                        if (q3 < q3opt)
                                        {
                                            q3opt = q3;
                                            optBranch1 = i;
                                            optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                            optBranch2 = k;
                                            optStart2 = 0;
                                        }
                                        if (q3Alter < q3opt)
                                        {
                                            q3opt = q3Alter;
                                            optBranch1 = i;
                                            optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                            optBranch2 = k;
                                            optStart2 = 0;
                                        }
                                        // check end of branch
                                        kI = refBranch[refBranch.Count - 1];
                                        kJ = refBranch[refBranch.Count - 2];
                                        q3 = QValue(curvePlane, ref curvePoints, iEnd, iPrev, kI);
                                        q3Alter = QValue(curvePlane, ref curvePoints, kI, iEnd, kJ);
                                        if (q3 < q3opt)
                                        {
                                            q3opt = q3;
                                            optBranch1 = i;
                                            optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                            optBranch2 = k;
                                            optStart2 = refBranch.Count - 1;
                                        }
                                        if (q3Alter < q3opt)
                                        {
                                            q3opt = q3Alter;
                                            optBranch1 = i;
                                            optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                            optBranch2 = k;
                                            optStart2 = refBranch.Count - 1;
                                        }
                                    }
                                    else if (branches.Count == 2)
                                    {
                                        optBranch1 = i;
                                        optBranch2 = 1;
                                        optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                        optStart2 = 0;
                                    }
                                    else
                                    {
                                        // A single point with more than two branches is scored
                                        // both as a continuation and as the turn it would make
                                        // toward the ends of the other branches g.
                                        double q3 = QValue(curvePlane, ref curvePoints, iEnd, iPrev, kI);
                                        if (q3 < q3opt)
                                        {
                                            q3opt = q3;
                                            optBranch1 = i;
                                            optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                            optBranch2 = k;
                                            optStart2 = 0;
                                        }
                                        for (int g = 0; g < branches.Count; g++)
                                        {
                                            if (g != k)
                                            {
                                                if (g == i)
                                                {
                                                    // only alter at Count == 2 (exclusive T junction equivalent with "optBranch2 = currentbranch")
                                                    if (branches.Count == 2)
                                                    {
                                                        if (j == 0)
                                                        {
                                                            kJ = branches[g][0];
                                                            double q3g = QValue(curvePlane, ref curvePoints, kI, iEnd, kJ);
                                                            if (q3g < q3opt)
                                                            {
                                                                q3opt = q3g;
                                                                optBranch1 = i;
                                                                optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                                                optBranch2 = k;
                                                                optStart2 = 0;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            kJ = branches[g][branches[g].Count - 1];
                                                            double q3g = QValue(curvePlane, ref curvePoints, kI, iEnd, kJ);
                                                            if (q3g < q3opt)
                                                            {
                                                                q3opt = q3g;
                                                                optBranch1 = i;
                                                                optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                                                optBranch2 = k;
                                                                optStart2 = 0;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    kJ = branches[g][0];
                                                    double q3g = QValue(curvePlane, ref curvePoints, kI, iEnd, kJ);
                                                    if (q3g < q3opt)
                                                    {
                                                        q3opt = q3g;
                                                        optBranch1 = i;
                                                        optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                                        optBranch2 = k;
                                                        optStart2 = 0;
                                                    }
                                                    if (branches[g].Count > 1)
                                                    {
                                                        kJ = branches[g][branches[g].Count - 1];
                                                        q3g = QValue(curvePlane, ref curvePoints, kI, iEnd, kJ);
                                                        if (q3g < q3opt)
                                                        {
                                                            q3opt = q3g;
                                                            optBranch1 = i;
                                                            optStart1 = j == 0 ? circBranch.Count - 1 : 0;
                                                            optBranch2 = k;
                                                            optStart2 = 0;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                List<int> mainBranch = branches[optBranch1];
                List<int> branchToAdd = branches[optBranch2];
                JoinTwoBranches(ref mainBranch, ref branchToAdd, optStart1, optStart2);
                branches.RemoveAt(optBranch2);
            }
        }

        /// <summary>
        /// branchToAdd is spliced onto the start of branch when indexToStart1 is 0, and onto its
        /// end otherwise. It is reversed when needed so that its joining point touches the joining
        /// end. Example: branch [5,6,7] with [3,2] joined at 3 to 5 gives [2,3,5,6,7]. [1,2,3]
        /// joined at 3 to 7 gives [5,6,7,3,2,1]. Only the list named branch changes.
        /// </summary>
        private static void JoinTwoBranches(ref List<int> branch, ref List<int> branchToAdd, int indexToStart1, int indexToStart2)
        {
            if (indexToStart1 == 0)
            {
                if (indexToStart2 == 0)
                {
                    foreach (int pt in branchToAdd)
                    {
                        branch.Insert(0, pt);
                    }
                }
                else
                {
                    for (int i = branchToAdd.Count - 1; i >= 0; i--)
                    {
                        branch.Insert(0, branchToAdd[i]);
                    }
                    return;
                }
            }
            else
            {
                if (indexToStart2 == 0)
                {
                    foreach (int pt in branchToAdd)
                    {
                        branch.Add(pt);
                    }
                }
                else
                {
                    for (int i = branchToAdd.Count - 1; i >= 0; i--)
                    {
                        branch.Add(branchToAdd[i]);
                    }
                }
            }
        }

        private static void OrderBranchAndSortCurve(List<int> branch, List<CurvePoint> curvePoints, EnumProjection curvePlane, EnumSortCriterion sortCriterion)
        {
            // Chooses where the chain starts, rewrites curvePoints from the branch, then orients
            // the result. producePlaneSortErrorAtPoint1 is the branch position that becomes the
            // new first point. A value of 0 or below keeps the branch order.
            double q3opt = 0;
            double q3Previous = 0;
            double q3Start = 0;
            int producePlaneSortErrorAtPoint1 = -1;
            if (sortCriterion == EnumSortCriterion.BestFitKeepEnds)
            {
                // For BestFitKeepEnds, the branch is first oriented to follow the input order more
                // often than against it. Example: [4,0,1,2,3] has three forward steps (0→1, 1→2,
                // 2→3) and none backward, so it is not reversed. Its rotation starts at point 0,
                // giving [0,1,2,3,4].
                int forwards = 0;
                int backwards = 0;
                int lastIndex = branch[0]; // for this case could be any index on branch
                foreach (int i in branch)
                {
                    if (i == lastIndex + 1)
                    {
                        forwards++;
                    }
                    if (i == lastIndex - 1)
                    {
                        backwards++;
                    }
                    lastIndex = i;
                }
                if (backwards > forwards)
                {
                    branch.Reverse();
                }
                // FindIndex returns −1 when point 0 is not in the branch and 0 when point 0
                // already leads it. Neither causes a rotation.
                producePlaneSortErrorAtPoint1 = branch.FindIndex(d => d == 0);
            }
            else
            {
                // Treats the branch as a cycle and finds the adjacent pair of positions whose
                // combined QValueLengthPriority is largest; the list is cut between them. Example:
                // points at x = 0,1,2,3 score about 102.8 at both ends, because the wrap link
                // reverses, and 2 inside. The wrap pair scores about 205.7, so position 0 is kept
                // and the chain stays open at its real ends.
                for (int i = 0; i < branch.Count; i++)
                {
                    int ib = branch[i];
                    int iprev;
                    if (i == 0)
                    {
                        iprev = branch[branch.Count - 1];
                    }
                    else
                    {
                        iprev = branch[i - 1];
                    }
                    int inext;
                    if (i == branch.Count - 1)
                    {
                        inext = branch[0];
                    }
                    else
                    {
                        inext = branch[i + 1];
                    }
                    double q3 = QValueLengthPriority(curvePlane, curvePoints, ib, iprev, inext);
                    if (i == 0)
                    {
                        q3Start = q3;
                    }
                    else
                    {
                        // The strict > means that, among equal worst pairs, the earliest one wins.
                        if ((q3Previous + q3) > q3opt)
                        {
                            q3opt = (q3Previous + q3);
                            producePlaneSortErrorAtPoint1 = i;
                        }
                    }
                    // The wrap pair (last, first) is tested once the last position is reached.
                    // Choosing it sets position 0, which keeps the current order.
                    if (i == branch.Count - 1)
                    {
                        if (q3Start + q3 > q3opt)
                        {
                            producePlaneSortErrorAtPoint1 = 0;
                        }
                    }
                    q3Previous = q3;
                }
            }
            // Rotates the branch so it starts at the chosen position, wrapping the earlier
            // elements to the end. Example: position 2 on [a,b,c,d] gives [c,d,a,b].
            if (producePlaneSortErrorAtPoint1 > 0)
            {
                List<int> newBranch = new List<int>();
                for (int i = 0; i < branch.Count; i++)
                {
                    if (producePlaneSortErrorAtPoint1 + i < branch.Count)
                    {
                        newBranch.Add(branch[producePlaneSortErrorAtPoint1 + i]);
                    }
                    else
                    {
                        newBranch.Add(branch[producePlaneSortErrorAtPoint1 - branch.Count + i]);
                    }
                }
                SortAccordingToInputIndexes(curvePoints, newBranch);
            }
            else
            {
                SortAccordingToInputIndexes(curvePoints, branch);
            }
            // Orientation depends on the plane's first axis: XY and XZ run by increasing X, YX and
            // YZ by Y (decreasing only for BestFitDecreasingY), and ZX and ZY by increasing Z.
            if (sortCriterion != EnumSortCriterion.BestFitKeepEnds)
            {
                switch (curvePlane)
                {
                    case EnumProjection.XY:
                    case EnumProjection.XZ:
                        OrderAlongAxis(curvePoints, EnumCoordinate.X, true);
                        break;
                    case EnumProjection.YX:
                    case EnumProjection.YZ:
                        OrderAlongAxis(curvePoints, EnumCoordinate.Y, sortCriterion == EnumSortCriterion.BestFitDecreasingY ? false : true);
                        break;
                    case EnumProjection.ZX:
                    case EnumProjection.ZY:
                        OrderAlongAxis(curvePoints, EnumCoordinate.Z, true);
                        break;
                }
            }
        }

        public static void SortAccordingToInputIndexes(List<CurvePoint> curvePoints, List<int> indexes)
        {
            // Rebuilds curvePoints in the order of indexes, which refer to positions in the list
            // as it was before being cleared. Consecutive points whose squared distance is below
            // Tolerance.Default are merged. The later one is dropped, and its AngleOutCode,
            // AngleOut and DirectionOut are copied onto the point before it.
            List<CurvePoint> orderedPoints = new List<CurvePoint>();
            foreach (int i in indexes)
            {
                orderedPoints.Add(curvePoints[i]);
            }
            curvePoints.Clear();
            if (orderedPoints.Count <= 1)
            {
                return;
            }

            CurvePoint pt1 = orderedPoints[0];
            curvePoints.Add(pt1);
            for (int i = 1; i < orderedPoints.Count; i++)
            {
                CurvePoint pt2 = orderedPoints[i];
                double ddX = pt1.X - pt2.X;
                double ddY = pt1.Y - pt2.Y;
                double ddZ = pt1.Z - pt2.Z;
                if ((ddX * ddX + ddY * ddY + ddZ * ddZ) < Tolerance.Default) // ~Point.Equals
                {
                    pt1.AngleOutCode = pt2.AngleOutCode;
                    pt1.AngleOut = pt2.AngleOut;
                    pt1.DirectionOut = pt2.DirectionOut;
                }
                else
                {
                    curvePoints.Add(pt2);
                }
                // pt1 moves to the point just read, whether it was kept or not, so each point is
                // compared with its direct predecessor in the ordered list.
                pt1 = pt2;
            }
        }

        private static void OrderAlongAxis(List<CurvePoint> list, EnumCoordinate axis, bool orderByIncreasingValue)
        {
            // Reverses the list when its last point lies lower than its first along axis by at
            // least Tolerance.Snap (or higher, when decreasing order is asked). Ends closer than
            // Tolerance.Snap along the axis never trigger this reverse. Reads First and Last, so
            // the list must not be empty.
            bool isStraight = false;
            switch (axis)
            {
                case EnumCoordinate.X:
                    if (orderByIncreasingValue && (list.Last().X <= list.First().X - Tolerance.Snap))
                    {
                        list.Reverse();
                    }
                    else if (!orderByIncreasingValue && (list.First().X <= list.Last().X - Tolerance.Snap))
                    {
                        list.Reverse();
                    }
                    // Ends at nearly the same axis value, as for a curve running across the axis
                    // or closing on itself, fall through to a vote on step directions.
                    if (Math.Abs(list.Last().X - list.First().X) < Tolerance.Snap)
                    {
                        isStraight = true;
                    }
                    break;
                case EnumCoordinate.Y:
                    if (orderByIncreasingValue && (list.Last().Y <= list.First().Y - Tolerance.Snap))
                    {
                        list.Reverse();
                    }
                    else if (!orderByIncreasingValue && (list.First().Y <= list.Last().Y - Tolerance.Snap))
                    {
                        list.Reverse();
                    }
                    if (Math.Abs(list.Last().Y - list.First().Y) < Tolerance.Snap)
                    {
                        isStraight = true;
                    }
                    break;
                case EnumCoordinate.Z:
                    if (orderByIncreasingValue && list.Last().Z <= list.First().Z - Tolerance.Snap)
                    {
                        list.Reverse();
                    }
                    else if (!orderByIncreasingValue && list.First().Z <= list.Last().Z - Tolerance.Snap)
                    {
                        list.Reverse();
                    }
                    if (Math.Abs(list.Last().Z - list.First().Z) < Tolerance.Snap)
                    {
                        isStraight = true;
                    }
                    break;
                default:
                    break;
            }
            // Tallies each step against prec. A value not below prec counts as an increasing (not
            // above, when decreasing is asked). The list is reversed only when decreasings
            // outnumber increasings, so a tie keeps the current order.
            if (isStraight)
            {
                // attempt for b# lines that, failing better criteria, simply don't touch their order
                double prec = 0;
                double current = 0;
                int increasings = 0;
                int decreasings = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    switch (axis)
                    {
                        case EnumCoordinate.X:
                            if (i == 0)
                            {
                                prec = list[i].X;
                            }
                            else
                            {
                                current = list[i].X;
                            }
                            break;
                        case EnumCoordinate.Y:
                            if (i == 0)
                            {
                                prec = list[i].Y;
                            }
                            else
                            {
                                current = list[i].Y;
                            }
                            break;
                        case EnumCoordinate.Z:
                            if (i == 0)
                            {
                                prec = list[i].Z;
                            }
                            else
                            {
                                current = list[i].Z;
                            }
                            break;
                    }
                    if (orderByIncreasingValue && current >= prec)
                    {
                        increasings++;
                    }
                    else if (orderByIncreasingValue)
                    {
                        decreasings++;
                    }
                    if (!orderByIncreasingValue && prec >= current)
                    {
                        increasings++;
                    }
                    else if (!orderByIncreasingValue)
                    {
                        decreasings++;
                    }
                    prec = current;
                }
                if (decreasings > increasings)
                {
                    list.Reverse();
                }
            }
        }

        /// <summary>
        /// Maintain the simple rules to fit into a branch list expected format & avoid return corner symetries (zig zag)
        /// </summary>
        /// <param name="refCorners"></param>
        /// <param name="leftOverCorners"></param>
        /// <param name="maxIndex"></param>
        /// <returns></returns>
        private static List<int> BuildBranch(ref Dictionary<int, List<int>> refCorners, ref Dictionary<int, List<int>> leftOverCorners, int maxIndex, bool strict)
        {
            // Builds one branch from the first entry of refCorners, following mutual references in
            // both directions. Strict mode grows only from a start with exactly two references,
            // and only into points that also have exactly two. Non-strict mode accepts a start
            // with two or three and does not check the neighbour's count. Each placed point leaves
            // refCorners, and references it did not use go to leftOverCorners.
            List<int> retList = new List<int>();
            if (refCorners.Count == 0)
            {
                return retList;
            }
            // Dictionary enumeration order decides which point starts the branch.
            KeyValuePair<int, List<int>> pair = refCorners.First();
            retList.Add(pair.Key);
            refCorners.Remove(pair.Key);
            if (strict)
            {
                if (pair.Value.Count == 2)
                {
                    // Normally value[1] is appended at the end and value[0] at the head. For point
                    // 0 with references [1, maxIndex] that gives 1…, 0, maxIndex…, so reversedRef
                    // swaps the sides to give maxIndex…, 0, 1…, keeping the input direction around
                    // point 0.
                    bool reversedRef = pair.Key == 0 && pair.Value[1] == maxIndex && pair.Value[0] == 1;
                    int count = 0;
                    // Walks backwards so that RemoveAt(i) leaves the indexes still to be visited
                    // valid. The first accepted neighbour goes to one side and the second to the
                    // other, so at most two references are used.
                    for (int i = pair.Value.Count - 1; i >= 0; i--)
                    {
                        // A neighbour qualifies when it is not yet in the branch, is still
                        // unplaced in refCorners, refers back to the start, and in strict mode
                        // holds exactly two references.
                        bool zeroHits = !retList.Contains(pair.Value[i]) && refCorners.ContainsKey(pair.Value[i]) && refCorners[pair.Value[i]].Contains(pair.Key) && refCorners[pair.Value[i]].Count == 2;
                        if (zeroHits)
                        {
                            if ((count == 0 && !reversedRef) || (count == 1 && reversedRef))
                            {
                                AddBranchPointsEnd(pair.Key, pair.Value[i], ref retList, ref refCorners, ref leftOverCorners);
                                pair.Value.RemoveAt(i);
                                count++;
                            }
                            else if ((count == 1 && !reversedRef) || (count == 0 && reversedRef))
                            {
                                AddBranchPointsHead(pair.Key, pair.Value[i], ref retList, ref refCorners, ref leftOverCorners);
                                pair.Value.RemoveAt(i);
                                count++;
                            }
                        }
                    }
                }
            }
            else
            {
                if (pair.Value.Count > 1 && pair.Value.Count < 4)
                {
                    bool reversedRef = pair.Key == 0 && pair.Value[1] == maxIndex && pair.Value[0] == 1;
                    int count = 0;
                    for (int i = pair.Value.Count - 1; i >= 0; i--)
                    {
                        bool zeroHits = !retList.Contains(pair.Value[i]) && refCorners.ContainsKey(pair.Value[i]) && refCorners[pair.Value[i]].Contains(pair.Key);
                        if (zeroHits)
                        {
                            if ((count == 0 && !reversedRef) || (count == 1 && reversedRef))
                            {
                                AddBranchPointsEnd(pair.Key, pair.Value[i], ref retList, ref refCorners, ref leftOverCorners);
                                pair.Value.RemoveAt(i);
                                count++;
                            }
                            else if ((count == 1 && !reversedRef) || (count == 0 && reversedRef))
                            {
                                AddBranchPointsHead(pair.Key, pair.Value[i], ref retList, ref refCorners, ref leftOverCorners);
                                pair.Value.RemoveAt(i);
                                count++;
                            }
                        }
                    }
                }
            }
            // References the start point did not use are kept for it in leftOverCorners.
            if (pair.Value.Count > 0)
            {
                leftOverCorners.Add(pair.Key, pair.Value);
            }
            return retList;
        }

        private static void AddBranchPointsEnd(int prevPoint, int currentPoint, ref List<int> retList, ref Dictionary<int, List<int>> refCorners, ref Dictionary<int, List<int>> leftOverCorners)
        {
            // Appends currentPoint and keeps walking from it. After the link back to prevPoint is
            // dropped, a single remaining reference is followed if that point is still unplaced,
            // refers back to currentPoint and has exactly two references. Each added point takes
            // one recursive call.
            retList.Add(currentPoint);
            List<int> remainingRefToC = refCorners[currentPoint];
            refCorners.Remove(currentPoint);
            remainingRefToC.Remove(prevPoint);
            // A point with no remaining reference, or with two or more, ends the walk at this end:
            // a chain end or a junction.
            if (remainingRefToC.Count == 1)
            {
                // Continue down the branch
                for (int i = remainingRefToC.Count - 1; i >= 0; i--)
                {
                    bool zeroHits = !retList.Contains(remainingRefToC[i]) && refCorners.ContainsKey(remainingRefToC[i]) && refCorners[remainingRefToC[i]].Contains(currentPoint) && refCorners[remainingRefToC[i]].Count == 2;
                    if (zeroHits)
                    {
                        AddBranchPointsEnd(currentPoint, remainingRefToC[i], ref retList, ref refCorners, ref leftOverCorners);
                        remainingRefToC.Remove(remainingRefToC[i]);
                        break;
                    }
                }
            }
            if (remainingRefToC.Count > 0)
            {
                leftOverCorners.Add(currentPoint, remainingRefToC);
            }
        }

        /// <summary>
        /// Mirror of AddBranchPointsEnd that grows the branch at its head with Insert(0), so the
        /// points walked appear before the starting point, with the most recently reached point
        /// first.
        /// </summary>
        private static void AddBranchPointsHead(int prevPoint, int currentPoint, ref List<int> retList, ref Dictionary<int, List<int>> refCorners, ref Dictionary<int, List<int>> leftOverCorners)
        {
            retList.Insert(0, currentPoint);
            List<int> remainingRefToC = refCorners[currentPoint];
            refCorners.Remove(currentPoint);
            remainingRefToC.Remove(prevPoint);
            if (remainingRefToC.Count == 1)
            {
                for (int i = remainingRefToC.Count - 1; i >= 0; i--)
                {
                    bool zeroHits = !retList.Contains(remainingRefToC[i]) && refCorners.ContainsKey(remainingRefToC[i]) && refCorners[remainingRefToC[i]].Contains(currentPoint) && refCorners[remainingRefToC[i]].Count == 2;
                    if (zeroHits)
                    {
                        AddBranchPointsHead(currentPoint, remainingRefToC[i], ref retList, ref refCorners, ref leftOverCorners);
                        remainingRefToC.Remove(remainingRefToC[i]);
                        break;
                    }
                }
            }
            if (remainingRefToC.Count > 0)
            {
                leftOverCorners.Add(currentPoint, remainingRefToC);
            }
        }
    }
}
