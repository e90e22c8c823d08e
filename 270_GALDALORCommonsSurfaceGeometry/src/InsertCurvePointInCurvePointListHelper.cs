/*
 * Inserts extra curve points into a caller's list of sampled points, placing each one by its curve
 * parameter t within [tStart, tEnd]. The list passed to the constructor is edited in place, while
 * a copy taken at construction serves as the fixed sample grid for locating each point.
 * InsertDefinitionPoint and InsertGeneralPoint work out t and hand over to InsertPointAtT.
 * lastInsertedAtIndex carries across calls so that each insertion lands after the previous one,
 * which suits calls made in increasing t.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// helper class
    /// </summary>
    public class InsertCurvePointInCurvePointListHelper
    {
        private readonly CurveSegment segment;
        private readonly List<CurvePoint> newCurvePointsBeforeAddingMore;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pointList"></param>
        /// <param name="t1"></param>
        /// <param name="t2"></param>
        /// <param name="deltaT"></param>
        /// <param name="seg"></param>
        public InsertCurvePointInCurvePointListHelper(List<CurvePoint> pointList, double t1, double t2, double deltaT, CurveSegment seg)
        {
            // Kept by reference, so insertions show up in the caller's list; the snapshot copy
            // below is not changed by later calls.
            newCurvePoints = pointList;
            newCurvePointsBeforeAddingMore = new List<CurvePoint>();
            newCurvePointsBeforeAddingMore.AddRange(newCurvePoints);
            lastInsertedAtIndex = -1;
            tStart = t1;
            tEnd = t2;
            tStep = deltaT;
            segment = seg;
        }
        /// <summary>
        /// InsertDefinitionPoint
        /// </summary>
        /// <param name="cp"></param>
        /// <param name="index"></param>
        public void InsertDefinitionPoint(CurvePoint cp, int index)
        {
            // The parameter belongs to the spline's definition point at index; points outside
            // [tStart, tEnd] are ignored.
            double t = segment.Spline3D.GetT(index);

            if (t < tStart || t > tEnd)
            {
                return;
            }

            InsertPointAtT(cp, t);
        }

        private readonly List<CurvePoint> newCurvePoints;
        private readonly double tStart;
        private readonly double tEnd;
        private readonly double tStep;
        private int lastInsertedAtIndex;

        /// <summary>
        /// InsertGeneralPoint
        /// </summary>
        /// <param name="cp"></param>
        public void InsertGeneralPoint(CurvePoint cp)
        {
            double t;

            // A point not found on the segment within Tolerance.Snap, or whose t lies outside the
            // range, is dropped and the list stays unchanged.
            if (!segment.ICurvePointOnCurve(cp, out t, Tolerance.Snap, true))
            {
                return;
            }

            if (t < tStart || t > tEnd)
            {
                return;
            }

            InsertPointAtT(cp, t);
        }

        /// <summary>
        /// InsertPointAtT
        /// </summary>
        /// <param name="cp"></param>
        /// <param name="t"></param>
        public void InsertPointAtT(CurvePoint cp, double t)
        {
            // Picks the snapshot sample at or before t, with larger indices clamped to the last
            // sample. Example: tStart 0, tStep 0.25 and t 0.6 give floor(2.4) = 2.
            int index = (int)Math.Floor((t - tStart) / tStep);

            if (index >= newCurvePointsBeforeAddingMore.Count) index = newCurvePointsBeforeAddingMore.Count - 1;

            int insertAtIndex = -1;
            for (int i = 0; i < newCurvePoints.Count; i++)
            {
                // The point goes right after the current copy of that sample, but never at or
                // before the previous insertion, which keeps points in call order.
                if (index >= 0 &&
                    (newCurvePointsBeforeAddingMore[index].Point3D - newCurvePoints[i].Point3D).LengthSquared < Tolerance.SnapSquared)
                {
                    insertAtIndex = i + 1;
                    if (insertAtIndex > lastInsertedAtIndex)
                    {
                        break;
                    }
                    else
                    {
                        insertAtIndex = lastInsertedAtIndex + 1;
                        break;
                    }
                }
            }

            // When no match is found (t below tStart, an empty snapshot, or the sample no longer
            // present), the list is restored to the snapshot. That drops every earlier insertion
            // and restarts the ordering.
            if (insertAtIndex == -1)
            {
                newCurvePoints.Clear();
                newCurvePoints.AddRange(newCurvePointsBeforeAddingMore);
                lastInsertedAtIndex = -1;
                return;
            }

            lastInsertedAtIndex = insertAtIndex;

            // A neighbour within Snap of cp is replaced by cp instead of getting a near-duplicate
            // beside it: first the point at insertAtIndex is checked, then the one before it.
            if (insertAtIndex < newCurvePoints.Count)
            {
                if ((newCurvePoints[insertAtIndex].Point3D - cp.Point3D).LengthSquared < Tolerance.SnapSquared)
                {
                    newCurvePoints.RemoveAt(insertAtIndex);
                    newCurvePoints.Insert(insertAtIndex, cp);
                    return;
                }
            }

            if (insertAtIndex > 0 && insertAtIndex <= newCurvePoints.Count)
            {
                if ((newCurvePoints[insertAtIndex - 1].Point3D - cp.Point3D).LengthSquared < Tolerance.SnapSquared)
                {
                    newCurvePoints.RemoveAt(insertAtIndex - 1);
                    newCurvePoints.Insert(insertAtIndex - 1, cp);
                    lastInsertedAtIndex = insertAtIndex - 1;
                    return;
                }
            }

            newCurvePoints.Insert(insertAtIndex, cp);
        }
    }
}
