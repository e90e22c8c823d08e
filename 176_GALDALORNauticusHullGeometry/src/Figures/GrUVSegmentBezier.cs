/*
 * Draws one UV segment of a panel as a Bezier figure and lets the drawing snap points onto it,
 * measure distances and angles against it, and restyle it on hover or snap. Initialize binds the
 * segment and panel and derives the style, and Update re-runs the symbol, style and visual steps.
 * SetStyle stores the bulkhead continuity in _continuity, which the hover code later reads to
 * choose dash patterns. AssignHoverStyle(true) saves the color and width that
 * AssignHoverStyle(false) brings back, so the two calls must come in that order.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using DynamicGeometry;
using PointExtensions = DynamicGeometry.PointExtensions;
using GALDALOR.Nauticus.HullGeometry.Styles;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrUVSegmentBezier : Bezier, IGrUVSegment
    {
        /// <summary>
        /// Largest distance seen between a fixed-axis snap result and the curve; it is static, so
        /// every instance shares one value.
        /// </summary>
        private static double maxErr;
        private Color _restoreHoverColor;
        private double _restoreStrokeWidth;
        public static bool IsDrawingGeometryCache { get; set; }
        public GrSymbolBase GrSymbol { get; set; }
        public UVSegment Segment { get; set; }
        public GeneralPanel ParentPanel { get; set; }
        public IObjectSnappableTo SnapableObject => ParentPanel?.AncestorSnappableTo;
        public double Radius { get; set; }
        public Point[] VertexCoordinates { get; }

        public void Initialize(UVSegment segment, GeneralPanel panel)
        {
            Segment = segment;
            ParentPanel = panel;
            Tag = panel;
            // Radius is copied from the segment only here; Update does not refresh it, so a later
            // change to segment.Radius shows only once Radius is set again.
            Radius = segment.Radius.ValueInMeter;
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
        /// replace it with the abutting-forward style. When the parent part is not such a bulkhead,
        /// _continuity keeps whatever value it had before.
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
        /// Projects the point onto the curve at its nearest parameter and measures to that foot
        /// point, so a point on the curve gives zero.
        /// </summary>
        public double DistanceTo(Point point)
        {
            var para = GetNearestParameterFromPoint(point);
            return Math.Abs(PointExtensions.Distance(GetPointFromParameter(para), point));
        }

        /// <summary>
        /// Moves point onto the curve in place and returns true. Dummy panels, a point with both
        /// axes fixed, and a fixed-axis line that misses the curve all return false and leave point
        /// unchanged.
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
                    // With X fixed, a vertical line from y = -1000 to y = 1000 is cut against the
                    // polygon through Info.Points. The curve must cross that span, and only the
                    // first intersection in the list supplies Y.
                    var intersections = DynamicGeometry.Math.GetIntersectionsOfPolygonAndLine(Info.Points, new PointPair(point.X, -1000, point.X, 1000));
                    if (intersections.Count == 0)
                    {
                        return false;
                    }

                    point.Y = intersections[0].Y;
                    // This distance only feeds maxErr and does not change the result.
                    var error = DistanceTo(point);
                    if (error > maxErr) maxErr = error;
                }
                else if (fixedY)
                {
                    // Horizontal counterpart: a line from x = -1000 to x = 1000 at point.Y
                    // supplies the new X.
                    var intersections = DynamicGeometry.Math.GetIntersectionsOfPolygonAndLine(Info.Points, new PointPair(-1000, point.Y, 1000, point.Y));
                    if (intersections.Count == 0)
                    {
                        return false;
                    }

                    point.X = intersections[0].X;
                    var error = DistanceTo(point);
                    if (error > maxErr) maxErr = error;
                }
                else
                {
                    var para = GetNearestParameterFromPoint(point);
                    var p = GetPointFromParameter(para);
                    point.X = p.X;
                    point.Y = p.Y;
                }

                // Marks this segment as the snap target until ClearSnapIndicator runs.
                Style = StyleCache.DefaultSelectedSegmentStyle;
                return true;
            }

            return false;
        }

        public void ClearSnapIndicator()
        {
            // Acts only while the snap style is still set, so a hover or assigned style applied
            // since is kept. It returns to the plain default style, not to the one SetStyle would
            // pick.
            if (Style == StyleCache.DefaultSelectedSegmentStyle)
            {
                Style = StyleCache.DefaultSegmentStyle;
            }
        }

        /// <summary>
        /// Returns the Atan2 direction in radians from the Info.Points vertex nearest to point
        /// toward the second nearest. For nearest (0,0) and next (1,1) that is π/4. Fewer than two
        /// points, or any exception, gives 0.
        /// </summary>
        public double GetAngle(System.Windows.Point point)
        {
            try
            {
                double d = 0;
                var ps = Dependencies.ToPoints();
                var dict = Info.Points.OrderBy(p => p.Distance(point)).Take(2);

                if (dict.Count() == 2)
                {
                    d = System.Math.Atan2(dict.Last().Y - dict.First().Y,
                        dict.Last().X - dict.First().X);
                }

                return d;
            }
            catch
            {
            }
            return 0;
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
                    // A default-colored segment keeps its color and gets one unit more width with
                    // a 4-on, 1-off dash; for width 2 the hover width is 3.
                    Style = new LineStyle() { Color = StyleCache.DefaultSegmentStyle.Color, StrokeWidth = _restoreStrokeWidth + increment, StrokeDashArray =
                        new DoubleCollection() { 4, 1 } };
                }
                else
                {
                    // Any other color is inverted, and abutting-forward segments switch to an even
                    // 3-on, 3-off dash.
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
                // Rebuilds the style from the saved width and color, then sets the
                // abutting-forward dash pattern again from its default style.
                Style = StyleCache.GetLineStyle(_restoreStrokeWidth, _restoreHoverColor);
                if (IsAbuttingFwd())
                {
                    if (Style is LineStyle lst) lst.StrokeDashArray = StyleCache.DefaultAbuttingFwdStyle.StrokeDashArray;
                }
                UpdateSymbolStyle(Style);
            }

            UpdateShapeAppearance();
        }

        public override void ApplyStyle()
        {
            base.ApplyStyle();
        }
        private void UpdateSymbolStyle(IFigureStyle style)
        {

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

        private string _continuity = string.Empty;

        public Guid GetReference() => Segment.Id;

        public void RestoreDefaultLabelContent()
        {

        }

        public void SetLabelContent(string content)
        {

        }

        public override string ToString()
        {
            // ParentPanel must be set here; only a missing snappable ancestor gets the generic
            // label.
            if (ParentPanel.AncestorSnappableTo == null)
            {
                return "Bezier segment";
            }
            return "Segment of " + ParentPanel.AncestorSnappableTo.Name;
        }
    }
}
