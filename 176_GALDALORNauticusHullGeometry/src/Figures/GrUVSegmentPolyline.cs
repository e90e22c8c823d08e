/*
 * Draws one UV segment of a panel as a polyline through its dependency points, and lets the
 * drawing snap to it, measure against it and restyle it. Initialize binds the segment and panel
 * and derives the style, and Update re-runs the symbol, style and visual steps. SetStyle stores
 * the bulkhead continuity in _continuity, which the hover and restore code read to pick dash
 * patterns. AssignHoverStyle(true) saves the color and width that AssignHoverStyle(false) brings
 * back, so those calls must pair in that order. A free snap can land on the segment's midpoint and
 * show the drawing's midpoint guider, and a nearest-point snap hides the guider again.
 */
using System;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using DynamicGeometry;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Nauticus.HullGeometry.Styles;
using PointExtensions = DynamicGeometry.PointExtensions;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrUVSegmentPolyline : Polyline, IGrUVSegment
    {
        private Color _restoreHoverColor;
        private double _restoreStrokeWidth;
        public static bool IsDrawingGeometryCache { get; set; }
        public GrSymbolBase GrSymbol { get; set; }
        public UVSegment Segment { get; set; }
        public GeneralPanel ParentPanel { get; set; }
        public IObjectSnappableTo SnapableObject => ParentPanel?.AncestorSnappableTo;
        /// <summary>
        /// Read from the segment on each access, so radius changes show without calling Initialize
        /// again.
        /// </summary>
        public double Radius => Segment.Radius.ValueInMeter;

        public void Initialize(UVSegment segment, GeneralPanel panel)
        {
            Segment = segment;
            ParentPanel = panel;
            Tag = panel;
            SetStyle();
            this.SetSymbol();
            ZIndex = 55;
        }

        public bool IsSegmentOn(GeneralPanel generalPanel) { return ParentPanel == generalPanel; }
        // True if in BHD PC and PC is an abbuting forward one
        private bool IsAbuttingFwd() { return _continuity == "AbuttingFwd"; }

        public bool IsPointWithinTolerance(Point point) { return ILinearFigureExtensions.IsPointWithinTolerance(this, point); }

        public bool IsPointWithinCustomTolerance(Point point, double tolerance)
        {
            return ILinearFigureExtensions.IsPointWithinCustomTolerance(this, point, tolerance);
        }

        public void Update()
        {
            this.SetSymbol();
            SetStyle();
            UpdateVisual();
            GrSymbol?.Update(Segment);
        }
        /// <summary>
        /// The base style comes from the function type, and a transverse bulkhead parent can then
        /// replace it with the abutting-forward style. Other parents leave _continuity at its
        /// previous value.
        /// </summary>
        private void SetStyle()
        {
            Style = Segment.FunctionType.Value == GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.DUMMY_PANEL ? StyleCache.DummyPanelStyle : StyleCache.DefaultSegmentStyle;

            if ((Segment.ParentPanel?.ParentPart) is ITransverseBulkheadPart itrans)
            {
                _continuity = itrans.GetContinuity(Segment.ParentPanel3D);
                if (IsAbuttingFwd())
                {
                    Style = StyleCache.DefaultAbuttingFwdStyle;
                }
            }
        }

        /// <summary>
        /// Distance from the point to its projection on the polyline at the nearest parameter; zero
        /// for points on the line.
        /// </summary>
        public double DistanceTo(Point point)
        {
            var para = GetNearestParameterFromPoint(point);
            return Math.Abs(PointExtensions.Distance(GetPointFromParameter(para), point));
        }

        /// <summary>
        /// Snaps point in place and returns true. Dummy panels, a point with both axes fixed, and a
        /// fixed-axis line that misses the polyline all return false with point unchanged.
        /// </summary>
        public bool SnapTo(ref Point point, bool fixedX, bool fixedY)
        {
            if (Segment.FunctionType.Value != GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.DUMMY_PANEL)
            {
                if (fixedX && fixedY)
                {
                    return false;
                }
                else if (fixedX)
                {
                    // A vertical line at point.X spanning y from -1000 to 1000 is cut against the
                    // dependency points. When there are several intersections, only the first one
                    // sets Y.
                    var intersections = DynamicGeometry.Math.GetIntersectionsOfPolygonAndLine(Dependencies.ToPoints(), new PointPair(point.X, -1000, point.X, 1000));
                    if (intersections.Count == 0)
                    {
                        return false;
                    }

                    point.Y = intersections[0].Y;
                }
                else if (fixedY)
                {
                    // Horizontal counterpart: a line at point.Y spanning x from -1000 to 1000
                    // gives the new X.
                    var intersections = DynamicGeometry.Math.GetIntersectionsOfPolygonAndLine(Dependencies.ToPoints(), new PointPair(-1000, point.Y, 1000, point.Y));
                    if (intersections.Count == 0)
                    {
                        return false;
                    }

                    point.X = intersections[0].X;
                }
                else
                {
                    var pointList = Dependencies.ToPoints();
                    var middlePoint = DynamicGeometry.Math.Midpoint(pointList);

                    // The midpoint snap needs the setting on, a distance under 0.4 from the
                    // midpoint and the M key up. Holding M always falls through to the
                    // nearest-point snap below.
                    if (Settings.Instance.EnableSnapToCenter && PointExtensions.Distance(middlePoint, point) < 0.4 && !Keyboard.IsKeyDown(Key.M))
                    {
                        point.X = middlePoint.X;
                        point.Y = middlePoint.Y;
                        drawing.GuiderMidPoint.Visible = true;
                        drawing.GuiderMidPoint.MoveTo(point);
                        // The tooltip shows X and Y times 1000 with no decimals, so X = 1.2341
                        // reads y=1234.
                        drawing.GuiderMidPoint.Shape.ToolTip = $"Midpoint of segment\ny={point.X * 1000:0} z={point.Y * 1000:0}\n(Hold 'M' to ignore)";
                    }
                    else
                    {
                        // Hiding the guider here keeps it from lingering once the point moves away
                        // from the midpoint.
                        if (drawing.GuiderMidPoint.Visible)
                        {
                            drawing.GuiderMidPoint.Visible = false;
                        }
                        // The nearest parameter is found on the vertex list directly and then
                        // turned back into a point on the figure.
                        double para = DynamicGeometry.Math.GetNearestParameterFromPointOnPolyline(pointList, point);
                        Point p = GetPointFromParameter(para);
                        point.X = p.X;
                        point.Y = p.Y;
                    }
                }

                // Marks this segment as the snap target until ClearSnapIndicator runs.
                Style = StyleCache.DefaultSelectedSegmentStyle;
                return true;
            }

            return false;
        }

        public void ClearSnapIndicator()
        {
            // Acts only while the snap style is still set. SetStyle then recomputes the dummy or
            // abutting-forward style instead of falling back to the plain default.
            if (Style == StyleCache.DefaultSelectedSegmentStyle)
            {
                SetStyle();
            }
        }

        /// <summary>
        /// Atan2 direction in radians from the dependency point nearest to point toward the second
        /// nearest, for example π/4 for (0,0) then (1,1). Fewer than two points give 0, and
        /// exceptions are not caught here.
        /// </summary>
        public double GetAngle(System.Windows.Point point)
        {
            double radian = 0;
            var dict = Dependencies.ToPoints().OrderBy(p => p.Distance(point)).Take(2);

            if (dict.Count() == 2)
            {
                radian = System.Math.Atan2(dict.Last().Y - dict.First().Y,
                    dict.Last().X - dict.First().X);
            }

            return radian;
        }


        public void AssignHoverStyle(bool isMouseOver)
        {
            if (isMouseOver)
            {
                const double increment = 1;
                // These saved values are what mouse-out restores; before any mouse-over they are
                // still the type defaults. Style must be a LineStyle here, or the casts throw.
                _restoreHoverColor = ((LineStyle)Style).Color;
                _restoreStrokeWidth = ((LineStyle)Style).StrokeWidth;
                if (_restoreHoverColor == StyleCache.DefaultSegmentStyle.Color)
                {
                    // A default-colored segment keeps its color but gets one unit more width and a
                    // dash: 3-on 3-off when abutting forward, otherwise 4-on 1-off. Width 2
                    // becomes 3.
                    Style = new LineStyle()
                    {
                        Color = StyleCache.DefaultSegmentStyle.Color,
                        StrokeWidth = _restoreStrokeWidth + increment,
                        StrokeDashArray = IsAbuttingFwd() ? new DoubleCollection() { 3, 3 } : new DoubleCollection() { 4, 1 }
                    };
                }
                else
                {
                    // Any other color is inverted, and the abutting-forward 3-on 3-off dash is
                    // kept on top of it.
                    Style = StyleCache.GetLineStyle(_restoreStrokeWidth + increment, _restoreHoverColor.InvertColor());
                    if (IsAbuttingFwd())
                    {
                        if (Style is LineStyle lst) lst.StrokeDashArray = new DoubleCollection() { 3, 3 };
                    }
                    UpdateSymbolStyle(Style);
                }
            }
            else
            {
                // Rebuilds the style from the saved width and color, then reapplies the
                // abutting-forward default dash where it applies.
                Style = StyleCache.GetLineStyle(_restoreStrokeWidth, _restoreHoverColor);
                if (IsAbuttingFwd())
                {
                    if (Style is LineStyle lst) lst.StrokeDashArray = StyleCache.DefaultAbuttingFwdStyle.StrokeDashArray;
                }
                UpdateSymbolStyle(Style);
            }

            UpdateShapeAppearance();
        }

        /// <summary>
        /// Stroke width is the default segment width plus the optional increment: a default of 1
        /// and an increment of 2 give 3, and null leaves it at 1.
        /// </summary>
        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            var increment = StyleCache.DefaultSegmentStyle.StrokeWidth;
            if (incrementStrokeWidth != null)
            {
                increment += (double)incrementStrokeWidth;
            }

            Style = StyleCache.GetLineStyle(increment, elementColor);
            UpdateSymbolStyle(Style);
            UpdateShapeAppearance();
        }
        public Color GetElementColor()
        {
            // Falls back to the default segment color when Style is not a LineStyle.
            return (Style as LineStyle)?.Color ?? StyleCache.DefaultSegmentStyle.Color;
        }
        public string ToolTipInfo { get; set; }

        public Guid GetReference() => Segment.Id;

        public void RestoreDefaultLabelContent()
        {

        }

        public void SetLabelContent(string content)
        {

        }

        public override void ApplyStyle()
        {
            base.ApplyStyle();
        }
        private void UpdateSymbolStyle(IFigureStyle style)
        {

        }

        public override string ToString()
        {
            // Prefers the ancestor's name. A panel with one segment gives just that name;
            // otherwise it gives "Segment i - name", with i the zero-based IndexOf, so the second
            // of three reads "Segment 1 - X" and a segment missing from the list reads -1. After
            // that it tries the segment's own name, then the base text.
            if (!string.IsNullOrEmpty(ParentPanel?.AncestorSnappableTo?.Name))
            {
                if (Segment?.ParentPanel?.UVSegments != null)
                {
                    if (Segment.ParentPanel.UVSegments.Count == 1)
                    {
                        return ParentPanel.AncestorSnappableTo.Name;
                    }
                    return "Segment " + Segment.ParentPanel.UVSegments.IndexOf(Segment) + " - " + ParentPanel.AncestorSnappableTo.Name;
                }
                return "Segment of " + ParentPanel.AncestorSnappableTo.Name;
            }
            else if (Segment?.Name != null)
            {
                return Segment.Name;
            }
            return base.ToString();
        }

        private string _continuity = string.Empty;
    }
}
