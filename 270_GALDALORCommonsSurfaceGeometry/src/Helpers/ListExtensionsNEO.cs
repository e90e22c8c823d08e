using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    public static class ListExtensionsNEO
    {
        /// <summary>
        /// Adds the 2D point unless the collection holds one within tolerance of it (default
        /// Tolerance.Snap); true when it was added.
        /// </summary>
        public static bool AddIfValueNotExisting<T>(this ICollection<T> list, T point, double? tolerance = null) where T : IPoint2D
        {
            double tol = tolerance ?? Tolerance.Snap;
            if (list.Any(p => p.DistanceToSquared(point) < tol * tol))
            {
                return false;
            }
            list.Add(point);
            return true;
        }

        public static void AddIfValueNotExisting<T>(this ICollection<T> list, IEnumerable<T> points, double? tolerance = null) where T : IPoint2D
        {
            foreach (T point in points)
            {
                list.AddIfValueNotExisting(point, tolerance);
            }
        }

        /// <summary>
        /// Returns true, if list contains value which distancesquare is smaller than Tolerance.SnapSquare
        /// </summary>
        public static bool ContainsValue(this List<CurvePoint> cpList, CurvePoint cp)
        {
            foreach (var listcp in cpList)
            {
                // Compares squared distances with a strict "<", so a point exactly at the snap
                // distance does not match. The same instance always matches, even without a
                // distance check.
                if (ReferenceEquals(listcp, cp) || listcp != null && cp.DistanceToSquared(listcp) < Tolerance.SnapSquared)
                {
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Returns true, if list contains value which distancesquare is smaller than tolerance
        /// </summary>
        public static bool ContainsValue(this List<CurvePoint> cpList, CurvePoint cp, double tolerance)
        {
            foreach (var listcp in cpList)
            {
                // The tolerance is squared to match DistanceToSquared. For example, tolerance 0.01
                // compares against 0.0001.
                if (ReferenceEquals(listcp, cp) || listcp != null && cp.DistanceToSquared(listcp) < tolerance * tolerance)
                {
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Gets value from list if it exist in it else returns null
        /// </summary>
        public static CurvePoint GetValueIfExisting(this List<CurvePoint> cpList, CurvePoint cp)
        {
            foreach (var listcp in cpList)
            {
                // Returns the first match in list order, not the nearest point.
                if (ReferenceEquals(listcp, cp) || listcp != null && cp.DistanceToSquared(listcp) < Tolerance.SnapSquared)
                {
                    return listcp;
                }
            }
            return (null);
        }

        /// <summary>
        /// Adds a new point to the list if it isn't already in it.
        /// If a point which matches the new point already is in the list ("comparing" is within tolerance)
        /// false is returned, otherwise true. 
        /// </summary>
        public static bool AddIfValueNotExisting(this ICollection<CurvePoint> cpList, CurvePoint cp, double tolerance)
        {
            if (cp == null)
            {
                return false;
            }
            foreach (var listcp in cpList)
            {
                // Null entries in the list are skipped. A null cp is rejected by the check above,
                // before any distance is taken.
                if (listcp != null && cp.DistanceToSquared(listcp) < tolerance * tolerance)
                {
                    return (false);
                }
            }
            cpList.Add(cp);
            return (true);
        }

        /// <summary>
        /// Adds a new point to the list if it isn't already in it.
        /// If a point which matches the new point already is in the list ("comparing" is within Tolerance.Snap)
        /// false is returned, otherwise true. 
        /// </summary>
        public static bool AddIfValueNotExisting(this ICollection<CurvePoint> cpList, CurvePoint cp)
        {
            if (cp == null)
            {
                return false;
            }
            foreach (var listcp in cpList)
            {
                if (listcp != null && cp.DistanceToSquared(listcp) < Tolerance.SnapSquared)
                {
                    return (false);
                }
            }
            cpList.Add(cp);
            return (true);
        }

        /// <summary>
        /// Adds a new point to the list if it isn't already in it.
        /// If a point which matches (including TolerantPoints) the new point already is in the list ("comparing" is within Tolerance.Snap)
        /// out tolerantPoint is the found point and false is returned. 
        /// otherwise true. 
        /// </summary>
        public static bool AddIfValueNotExistingCheckTolerantPoints(this ICollection<CurvePoint> cpList, CurvePoint cp, out CurvePoint tolerantPoint)
        {
            tolerantPoint = null;
            if (cp == null)
            {
                return false;
            }
            foreach (var listcp in cpList)
            {
                if (listcp != null )
                {
                    // The squared match radius starts at the snap value and widens to the farthest
                    // tolerant point of this entry. For example, a snap of 0.001 (squared 1e-6)
                    // and a tolerant point 0.01 away give 1e-4.
                    double tolerance = Tolerance.SnapSquared;
                    foreach (var tolerantPoints in listcp.TolerantPoints)
                    {
                        tolerance = System.Math.Max(tolerance, listcp.DistanceToSquared(tolerantPoints));
                    }
                    if (cp.DistanceToSquared(listcp) < tolerance)
                    {
                        // Reports the entry's first tolerant point, or null when it has none, even
                        // though the match was on the entry itself.
                        foreach (var firstListcp in listcp.TolerantPoints)
                        {
                            tolerantPoint = firstListcp;
                            break;
                        }
                        return (false);
                    }
                    // A near-match to one of the entry's tolerant points also counts as existing,
                    // using the widened radius.
                    foreach (var tolerantListcp in listcp.TolerantPoints)
                    {
                        if (tolerantListcp != null && cp.DistanceToSquared(tolerantListcp) < tolerance)
                        {
                            tolerantPoint = tolerantListcp;
                            return (false);
                        }
                    }
                }
            }
            cpList.Add(cp);
            return (true);
        }

        /// <summary>
        /// Adds a new point tuple to the list if it isn't already in it. Existing points are checked to see if either of
        /// the tupple points exist to figure out if we are adding a doublicate.
        /// If a point tupple which matches the new point or tolrantpoints already is in the list ("comparing" is within Tolerance.Snap)
        ///  the fault is tolerated and updates tolerant points. 
        /// </summary>
        public static bool AddIfValueNotExistingUpdateTolerantPoints(this ICollection<CurvePoint> cpList, Tuple<CurvePoint, CurvePoint> cpTuple)
        {
            if (cpTuple == null)
            {
                return false;
            }
            foreach (var listcp in cpList)
            {
                // If Item1 snaps to an entry, Item2 is recorded as that entry's tolerant point,
                // unless it is already there.
                if (listcp != null && cpTuple.Item1.DistanceToSquared(listcp) < Tolerance.SnapSquared)
                {
                    foreach (var tolerantListcp in listcp.TolerantPoints)
                    {
                        if (tolerantListcp != null && cpTuple.Item2.DistanceToSquared(tolerantListcp) < Tolerance.SnapSquared)
                        {
                            return (false);
                        }
                    }
                    // Stores a copy, so later changes to the caller's point do not affect the
                    // stored one.
                    listcp.TolerantPoints.Add(new CurvePoint(cpTuple.Item2));
                    return (false);
                }
                // If Item1 is already known as a tolerant point, the tuple is treated as a
                // duplicate and nothing changes.
                foreach (var tolerantListcp in listcp.TolerantPoints)
                {
                    if (tolerantListcp != null && cpTuple.Item1.DistanceToSquared(tolerantListcp) < Tolerance.SnapSquared) 
                    {
                        return (false);
                    }
                }
            }
            // This is the mirror pass, run only after no entry matched Item1. Item2 is checked
            // against the entries, and Item1 becomes the tolerant point.
            foreach (var listcp in cpList)
            {
                if (listcp != null && cpTuple.Item2.DistanceToSquared(listcp) < Tolerance.SnapSquared)
                {
                    foreach (var tolerantListcp in listcp.TolerantPoints)
                    {
                        if (tolerantListcp != null && cpTuple.Item1.DistanceToSquared(tolerantListcp) < Tolerance.SnapSquared)
                        {
                            return (false);
                        }
                    }
                    listcp.TolerantPoints.Add(new CurvePoint(cpTuple.Item1));
                    return (false);
                }
                foreach (var tolerantListcp in listcp.TolerantPoints)
                {
                    if (tolerantListcp != null && cpTuple.Item2.DistanceToSquared(tolerantListcp) < Tolerance.SnapSquared) 
                    {
                        return (false);
                    }
                }
            }
            // A new entry stores Item2 as the main point and Item1 as its tolerant point, both as
            // copies.
            cpList.Add(new CurvePoint(cpTuple.Item2));
            cpList.Last().TolerantPoints.Add(new CurvePoint(cpTuple.Item1));
            return (true);
        }

        /// <summary>
        /// Adds series of new points to the list if it isn't already in it.
        /// If a point which matches the new point already is in the list ("comparing" is within Tolerance.Snap) no changes are made
        /// </summary>
        public static void AddIfValueNotExisting(this ICollection<CurvePoint> cpList, IEnumerable<CurvePoint> curvePoints)
        {
            if (cpList == null || curvePoints == null)
            {
                return;
            }
            foreach (var cp in curvePoints)
            {
                cpList.AddIfValueNotExisting(cp);
            }
        }
  
        /// <summary>
        /// 	Removes the first point in the specified list that is within Tolerance.Snap of the given point
        /// </summary>
        /// <param name="cpList">The points in this list are examined for overlap</param>
        public static void RemoveIfValueExisting(this List<CurvePoint> cpList, CurvePoint cp)
        {
            if (cp == null)
            {
                return;
            }
            foreach (var listcp in cpList)
            {
                if (listcp != null && cp.DistanceToSquared(listcp) < Tolerance.SnapSquared)
                {
                    // Returns at once after Remove, because going on with the foreach after
                    // changing the list would throw InvalidOperationException. Only the first
                    // match in list order is removed.
                    cpList.Remove(listcp);
                    return;
                }
            }
        }


        /// <summary>
        /// Adds a new point to the list if it isn't already in it.
        /// If a point which matches the new point already is in the list ("comparing" is within Tolerance.Snap)
        /// false is returned, otherwise true. 
        /// </summary>
        public static bool AddIfValueNotExisting(this List<PointObject> cpList, PointObject cp)
        {
            if (cp == null)
            {
                return false;
            }
            foreach (var listcp in cpList)
            {
                if (listcp != null && cp.DistanceToSquared(listcp) < Tolerance.SnapSquared)
                {
                    return (false);
                }
            }
            cpList.Add(cp);
            return (true);
        }


        /// <summary>
        /// Adds a new entry to the list if it isn't already in it.
        /// If a entry which points to a point matches the new entry already is in the list ("comparing" is within Tolerance.Snap)
        /// false is returned, otherwise true. 
        /// </summary>
        public static bool AddIfValueNotExisting(this List<EdgeCurvePointEntry> entryList, EdgeCurvePointEntry entry)
        {
            if (entry == null)
            {
                return false;
            }
            foreach (EdgeCurvePointEntry listentry in entryList)
            {
                if (listentry != null && listentry.Point.DistanceToSquared(entry.Point) < Tolerance.SnapSquared)
                {
                    return (false);
                }
            }
            entryList.Add(entry);
            return (true);
        }

        public static void AddIfValueNotExisting(this List<Point3D> pList, Point3D p)
        {
            foreach (var listPoint in pList)
            {
                // There is no null check here. Point3D is used through subtraction and
                // LengthSquared.
                if ((p - listPoint).LengthSquared < Tolerance.SnapSquared)
                {
                    return;
                }
            }
            pList.Add(p);
        }

        /// <summary>
        /// Adds a new point to the list if it isn't already in it.
        /// A point matches when it is within tolerance of the new point (Tolerance.Snap when no tolerance is given).
        /// </summary>
        public static void AddIfValueNotExisting(this ICollection<Point2D> pList, Point2D p, double? tolerance)
        {
            // A null tolerance falls back to Tolerance.Snap. The tolerance is then squared for the
            // comparison.
            if(tolerance == null)
            {
                tolerance = Tolerance.Snap;
            }
            foreach (var listPoint in pList)
            {
                if ((p - listPoint).LengthSquared < (tolerance.Value * tolerance.Value))
                {
                    return;
                }
            }
            pList.Add(p);
        }


        public static void AddIfValueNotExisting(
            this ICollection<Point2D> pointList, 
            IEnumerable<Point2D> pointsToAdd, 
            double? tolerance)
        {
            if (pointList == null || pointsToAdd == null)
            {
                return;
            }

            foreach (var newPoint in pointsToAdd)
            {
                // Each new point is checked against the points added earlier in this loop too, so
                // duplicates within pointsToAdd collapse.
                pointList.AddIfValueNotExisting(newPoint, tolerance);
            }
        }


        /// <summary>
        /// Adds a new double to the list if there isn't already some value in it.
        /// If a value which matches the new value already is in the list ("comparing" is within
        /// Tolerance.Intersect) false is returned, otherwise true.
        /// </summary>
        public static bool AddIfValueNotExisting(this List<double> dList, double d)
        {
            foreach (var f in dList)
            {
                // Uses the absolute difference against Tolerance.Intersect, not the snap
                // tolerance. The result depends on order: with tolerance 1, adding 0, 0.6 and 1.2
                // keeps 0 and 1.2, because the rejected 0.6 no longer blocks anything.
                if (System.Math.Abs(d - f) < Tolerance.Intersect)
                {
                    return (false);
                }
            }
            dList.Add(d);
            return (true);
        }

        public static bool AddIfValueNotExisting(this List<Tuple<double, double>> dList, Tuple<double, double> d, double tolerance)
        {
            foreach (var f in dList)
            {
                // A match needs both components within tolerance. This is a square window, not a
                // circular distance.
                if (System.Math.Abs(f.Item1 - d.Item1) < tolerance && System.Math.Abs(f.Item2 - d.Item2) < tolerance)
                {
                    return (false);
                }
            }
            dList.Add(d);
            return (true);
        }

        public static void AddIfValueNotExisting(this List<Face> faces, Face f)
        {
            if (f == null)
            {
                return;
            }
            foreach (var face2 in faces)
            {
                // Whether two faces match is decided by Face.Equal on the new face's edges, not by
                // reference.
                if (face2 != null && face2.Equal(f.Edges))
                {
                    return;
                }
            }
            faces.Add(f);
        }
        
        public static void AddValuesThatAreNotExisting(this List<FaceIntersectEntry> entrylist, List<FaceIntersectEntry> entrylistToAdd)
        {
            if(entrylistToAdd == null)
            {
                return;
            }
            foreach (var entry in entrylistToAdd)
            {
                // Matching uses Equals. Because entrylist grows inside the loop, repeated entries
                // within entrylistToAdd are added only once.
                if (!entrylist.Exists(a => a.Equals(entry)))
                {
                    entrylist.Add(entry);
                }
            }
        }

        /// <summary>
        /// Cyclic successor: the last index wraps to 0. For example, with Count 5, index 4 gives 0.
        /// </summary>
        public static int IncrementIndex(this IList list, int i)
        {
            if (i == list.Count - 1)
            {
                return 0;
            }
            return i + 1;
        }

        /// <summary>
        /// Cyclic predecessor: index 0 wraps to the last index. For example, with Count 5, index 0
        /// gives 4.
        /// </summary>
        public static int DecrementIndex(this IList list, int i)
        {
            if (i == 0)
            {
                return list.Count - 1;
            }
            return i - 1;
        }
    }
}
