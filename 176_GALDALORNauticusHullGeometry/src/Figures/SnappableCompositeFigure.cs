/*
 * Snaps a point onto the nearest Polyline child of a composite figure within a tolerance,
 * optionally keeping its X or Y fixed. A fixed X searches along a vertical line through the point,
 * a fixed Y along a horizontal one, and with neither fixed the nearest point on each polyline is
 * used. On success the point is moved in place through the ref parameter, the figure takes the
 * selected segment style and true is returned; otherwise the point stays as it was.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DynamicGeometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Styles;
using System;


namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public abstract class SnappableCompositeFigure : CompositeFigure
    {

        public bool SnapTo(ref Point point, double tolerance) => SnapTo(ref point, false, false, tolerance);

        public bool SnapTo(ref Point point, bool fixedX, bool fixedY, double tolerance)
        {
            // With both axes fixed the point cannot move.
            if (fixedX & fixedY) return false;

            if (fixedX)
            {
                var qPointOnPolyline = point;
                // Intersections are found only within Y from −1000 to 1000 on the vertical line at
                // the point's X, against each polyline's dependency points.
                var qIntersections = (from line in Children.OfType<Polyline>()
                                      from p in line.Dependencies.ToPoints().GetIntersectionsOfPolygonAndLine(new PointPair(qPointOnPolyline.X, -1000, qPointOnPolyline.X, 1000), false)
                                      select p).ToList();
                if (qIntersections.Count <= 0) return false;

                // The intersection closest to the point wins; only its Y is copied, and only when
                // it lies within tolerance.
                var qRnd = qIntersections.GetObjectWithMinValue(b => DynamicGeometry.Math.Abs(b.Distance(qPointOnPolyline)));
                if (System.Math.Abs(point.Y - qRnd.Y) < tolerance)
                {
                    point.Y = qRnd.Y;
                    Style = StyleCache.DefaultSelectedSegmentStyle;
                    return true;
                }
            }
            // This is an else if; with fixedX set and no snap nothing moves and false is returned.
            else if (fixedY)
            {
                var qPointOnPolyline = point;
                var qIntersections = (from line in Children.OfType<Polyline>()
                                      from p in line.Dependencies.ToPoints().GetIntersectionsOfPolygonAndLine(new PointPair(-1000, qPointOnPolyline.Y, 1000, qPointOnPolyline.Y), false)
                                      select p).ToList();
                if (qIntersections.Count <= 0) return false;

                var qRnd = qIntersections.GetObjectWithMinValue(b => DynamicGeometry.Math.Abs(b.Distance(qPointOnPolyline)));
                if (System.Math.Abs(point.X - qRnd.X) < tolerance)
                {
                    point.X = qRnd.X;
                    Style = StyleCache.DefaultSelectedSegmentStyle;
                    return true;
                }
            }
            else
            {
                var qPointOnPolyline = point;

                // Each polyline contributes its nearest point, found through its nearest
                // parameter; the closest of these is the snap candidate.
                List<Point> qSnapEndPoints = Children.OfType<Polyline>().Select(line=> line.GetPointFromParameter(line.GetNearestParameterFromPoint(qPointOnPolyline))).ToList();
                
                if (qSnapEndPoints.Count <= 0) return false;

                var qEndPoint = qSnapEndPoints.GetObjectWithMinValue(b => DynamicGeometry.Math.Abs(b.Distance(qPointOnPolyline)));

                if (System.Math.Abs(qEndPoint.Distance(qPointOnPolyline)) < tolerance)
                {
                    point.X = qEndPoint.X;
                    point.Y = qEndPoint.Y;
                    Style = StyleCache.DefaultSelectedSegmentStyle;
                    return true;
                }
            }
            return false;
        }

    }
}
