using System;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using GALDALOR.Nauticus.HullGeometry.Styles;
using DynamicGeometry;
using Bezier = DynamicGeometry.Bezier;
using ILinearFigureExtensions = DynamicGeometry.ILinearFigureExtensions;
using IFigure = DynamicGeometry.IFigure;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// Bezier based curve that allows for table selection without the tracking nodes. Line is represeting inside a surface coordinate
    /// </summary>
    public class GrGraphicsTrackableCurveBezier : Bezier, IGrGraphicsTrackableCurveSegment, ISnapableFigure
    {
        public IGrGraphicsTrackableCurve ReferenceCurveFigure { get; private set; }

        public bool ShowTooltip { get; private set; }

        public ISnapableSegment SnapableSegment => this;
        /// <summary>
        /// Returns the snapable object
        /// </summary>
        public IObjectSnappableTo SnapableObject
        {
            get
            {
                // The snap target comes from the tagged selection first, then from the first
                // surface concept on a tagged panel, and null when neither is found.
                var retVal = SelectionHelper.GetObjectOfTypeInSelection<IObjectSnappableTo>(Tag);

                if (retVal != null)
                {
                    return retVal;
                }

                var panel = SelectionHelper.GetObjectOfTypeInSelection<Panel>(Tag);
                return panel?.GetSurfaceConceptsOnPanel()?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Used to set or retrieve the selected prop
        /// </summary>
        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                if (ReferenceCurveFigure?.ReferenceCurve?.IsSelectable ?? false)
                {
                    base.Selected = value;
                }
                else
                {
                    base.Selected = false;
                }
            }
        }

        #region Surface coordinates  Names

        public string UAxis { get; private set; }
        public string VAxis { get; private set; }

        #endregion
        public void Initialize(IGrGraphicsTrackableCurve refCurve, string uAxisName, string vAxisName)
        {
            ReferenceCurveFigure = refCurve;
            // Free edges go one level below other curves (54 against 55), so where they overlap
            // the other curve is hit and drawn on top, and free edges show no tooltip.
            ZIndex = refCurve.IsFreeEdge ? 54 : 55;
            UAxis = uAxisName;
            VAxis = vAxisName;
            ShowTooltip = !refCurve.IsFreeEdge;
        }

        public bool IsSegmentOn(GeneralPanel generalPanel)
        {
            return false;
        }

        /// <summary>
        /// returns true if the point is close enough for soft hit
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsPointWithinTolerance(Point point)
        {
            return ILinearFigureExtensions.IsPointWithinTolerance(this, point);
        }


        /// <summary>
        /// Returns if the point is within a custom distance of this line
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsPointWithinCustomTolerance(Point point, double tolerance)
        {
            return ILinearFigureExtensions.IsPointWithinCustomTolerance(this, point, tolerance);
        }

        public void Update()
        {
            UpdateVisual();
        }

        public double DistanceTo(Point point)
        {
            var pt = GetNearestParameterFromPoint(point);
            // The distance to the nearest point on the curve, found from its parameter.
            return DynamicGeometry.Math.Abs(GetPointFromParameter(pt).Distance(point));
        }

        static double maxErr = 0;
        /// <summary>
        /// Used to snap the data point into this segment
        /// </summary>
        /// <param name="point"></param>
        /// <param name="fixedX"></param>
        /// <param name="fixedY"></param>
        /// <returns></returns>
        public bool SnapTo(ref Point point, bool fixedX, bool fixedY)
        {
            // When both axes are fixed there is no freedom left to snap, so the point is left as
            // it is.
            if (fixedX && fixedY)
            {
                return false;
            }

            if (fixedX)
            {
                // A vertical line from Y -1000 to 1000 at the cursor X is cut with the point list
                // in Info.Points; points outside that range are not found.
                var pt = DynamicGeometry.Math.GetIntersectionsOfPolygonAndLine(Info.Points,
                    new PointPair(point.X, -1000, point.X, 1000), false);

                if (pt.Count == 0)
                {
                    return false;
                }

                point.Y = pt[0].Y;
                //Take first instead of looking for nearest, because sometimes a segment will be self intersecting and this is precisely 
                //the case where X will find 2 values because the snapped Y value is perpendicular to X but parallel to Y.
                double dist = DistanceTo(point);
                if (dist > maxErr)
                    maxErr = dist;

            }
            else if (fixedY)
            {
                var pt = DynamicGeometry.Math.GetIntersectionsOfPolygonAndLine(Info.Points, new PointPair(-1000, point.Y, 1000, point.Y), false);

                if (pt.Count == 0)
                {
                    return false;
                }
                point.X = pt[0].X;
                double dist = DistanceTo(point);
                if (dist > maxErr)
                    maxErr = dist;
            }
            else
            {
                // With no fixed axis the point moves to the nearest point on the curve.
                double par = GetNearestParameterFromPoint(point);
                var pt = GetPointFromParameter(par);

                point.X = pt.X;
                point.Y = pt.Y;
            }

            //Since we are presenting the control points. Lets color the segment in question using the curve color (brown)
            Style = StyleCache.DefaultSelectedSegmentStyle;
            return true;
        }


        public void ClearSnapIndicator()
        {
            if (Style == StyleCache.DefaultSelectedSegmentStyle)
            {
                Style = StyleCache.DefaultSegmentStyle;
            }
        }
        public double GetAngle(Point point)
        {
            try
            {
                double res = 0;
                // The angle, in radians, comes from the two stored points nearest the cursor; with
                // fewer than two points it is 0, and so is any failure.
                var points = Info.Points.OrderBy(p => p.Distance(point)).Take(2).ToList();

                if (points.Count == 2)
                {
                    res = System.Math.Atan2(points.Last().Y - points.First().Y, points.Last().X - points.First().X);
                }

                return res;
            }
            catch
            {
                //Not to worry, No angle
                return 0;
            }
        }
    }
}
