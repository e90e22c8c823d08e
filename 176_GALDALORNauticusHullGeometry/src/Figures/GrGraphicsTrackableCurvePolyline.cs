using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using GALDALOR.Nauticus.HullGeometry.Styles;
using DynamicGeometry;
using ILinearFigureExtensions = DynamicGeometry.ILinearFigureExtensions;
using IFigure = DynamicGeometry.IFigure;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// PolyLine Based curve that allows for table selection without the tracking nodes. Line is represeting inside a surface coordinate
    /// </summary>
    public class GrGraphicsTrackableCurvePolyline : Polyline, IGrGraphicsTrackableCurveSegment, ISnapableFigure
    {
        #region Properties

        public IGrGraphicsTrackableCurve ReferenceCurveFigure { get; private set; }

        public bool ShowTooltip { get; set; }

        public ISnapableSegment SnapableSegment => this;

        /// <summary>
        /// Returns the snapable object
        /// </summary>
        public IObjectSnappableTo SnapableObject
        {
            get
            {
                var retVal = SelectionHelper.GetObjectOfTypeInSelection<IObjectSnappableTo>(Tag);

                if (retVal != null)
                {
                    return retVal;
                }

                var panel = SelectionHelper.GetObjectOfTypeInSelection<Panel>(Tag);
                return panel?.GetSurfaceConceptsOnPanel()?.FirstOrDefault(); //Should only be one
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

        #endregion

        public void Initialize(IGrGraphicsTrackableCurve refCurve, string uAxisName, string vAxisName)
        {
            ReferenceCurveFigure = refCurve;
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
        /// Returns true if the point is close enough for soft hit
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
            // Sanity check to verify that this object will not throw an exception when updating.
            if (Dependencies.Count == 0)
            {
                Dependencies = new List<IFigure>();
            }

            UpdateVisual();
        }

        public double DistanceTo(Point point)
        {
            var pt = GetNearestParameterFromPoint(point);
            return DynamicGeometry.Math.Abs(GetPointFromParameter(pt).Distance(point));
        }

        /// <summary>
        /// Used to snap the data point into this segment
        /// </summary>
        /// <param name="point"></param>
        /// <param name="fixedX"></param>
        /// <param name="fixedY"></param>
        /// <returns></returns>
        public bool SnapTo(ref Point point, bool fixedX, bool fixedY)
        {
            if (fixedX && fixedY)
            {
                return false;
            }

            if (fixedX)
            {
                // Same vertical cut as the Bezier segment, here against the polyline's dependency
                // points.
                var pt = DynamicGeometry.Math.GetIntersectionsOfPolygonAndLine(Dependencies.ToPoints(), new PointPair(point.X, -1000, point.X, 1000), false);

                if (pt.Count == 0)
                {
                    return false;
                }

                point.Y = pt[0].Y;
            }
            else if (fixedY)
            {
                var pt = DynamicGeometry.Math.GetIntersectionsOfPolygonAndLine(Dependencies.ToPoints(), new PointPair(-1000, point.Y, 1000, point.Y), false);

                if (pt.Count == 0)
                {
                    return false;
                }
                point.X = pt[0].X;
            }
            else
            {
                /*
                 * Centering routine
                 * Since we are showing a cross at the middle of the segment we need to center to this position
                 */
                var points = Dependencies.ToPoints();
                var midPointData = DynamicGeometry.Math.Midpoint(points);
                var ptMid = new System.Windows.Point(midPointData.X, midPointData.Y);

                //Midpoint
                //We need to set at the perpendicular start of the mouse
                if (Settings.Instance.EnableSnapToCenter && ptMid.Distance(point) < 0.4 && !Keyboard.IsKeyDown(Key.M))
                {
                    point.X = ptMid.X;
                    point.Y = ptMid.Y;

                    drawing.GuiderMidPoint.Visible = true;
                    drawing.GuiderMidPoint.MoveTo(point);
                    drawing.GuiderMidPoint.Shape.ToolTip = $"Midpoint of segment\ny={point.X*1000:0} z={point.Y*1000:0}\n(Hold 'M' to ignore)";
                }
                else
                {
                    // The midpoint guide is hidden as soon as the cursor leaves the snap zone, so
                    // it never points at a midpoint that is not in use.
                    if (drawing.GuiderMidPoint.Visible)
                    {
                        drawing.GuiderMidPoint.Visible = false;
                    }

                    // The parameter is found on the dependency points but then evaluated by this
                    // figure, so both must describe the same polyline.
                    double par = DynamicGeometry.Math.GetNearestParameterFromPointOnPolyline(points, point);
                    var pt = GetPointFromParameter(par);

                    point.X = pt.X;
                    point.Y = pt.Y;
                }
            }

            /* This is used to snapping (on hover mode)  */
            Style = StyleCache.DefaultSelectedSegmentStyle;
            return true;
        }

        public void ClearSnapIndicator()
        {
            // Only the snap highlight is reset; any other style, such as selection, is left as it
            // is.
            if (Style == StyleCache.DefaultSelectedSegmentStyle)
            {
                SetStyle();
            }
        }

        private void SetStyle()
        {
            Style = StyleCache.DefaultSegmentStyle;
        }
        public double GetAngle(Point point)
        {
            double res = 0;
            var points = Dependencies.ToPoints().OrderBy(p => p.Distance(point)).Take(2).ToList();

            if (points.Count == 2)
            {
                res = System.Math.Atan2(points.Last().Y - points.First().Y, points.Last().X - points.First().X);
            }

            return res;
        }
    }
}
