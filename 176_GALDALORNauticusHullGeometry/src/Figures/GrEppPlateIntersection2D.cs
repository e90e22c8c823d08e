/*
 * Draws one epp/plate intersection as a composite figure. The constructor builds plate-profile
 * segment children from the intersection's segments, adds plate seam symbols at the start and/or
 * end as the caller's flags ask, prepares a leader-line label, and leaves the figure hidden.
 * Styling, hover and hit tests go to the GrPlateProfileSegment children, but hit tests report this
 * parent so the whole intersection acts as one figure. The label is created once and is added to
 * or removed from the drawing as its text switches between empty and non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using GALDALOR.Nauticus.HullGeometry.Styles;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// Grahpical representation of an intersection between an epp intersection and a plate
    /// </summary>
    public sealed class GrEppPlateIntersection2D : CompositeFigure, GALDALOR.Commons.Plugin.Interfaces.IModel2D, IResultDisplay, IColorCodeDisplay, IHoverDisplay, ILabelDisplay
    {
        /// <summary>
        /// Shared by every instance and passed to the seam symbol builder in the constructor.
        /// </summary>
        private static readonly LineStyle SymbolStyle = StyleCache.GetLineStyle(0.7, Colors.Black);
        private const bool IsFilled = true;

        /// <summary>
        /// The intersection data
        /// </summary>
        public EppPlateIntersection2D EppPlateIntersection { get; set; }

        public string ToolTipInfo { get; set; }

        private GrLabelWithLeaderLine _label;

        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="drawing"></param>
        /// <param name="eppPlateIntersection2DIntersect"></param>
        public GrEppPlateIntersection2D(DynamicGeometry.Drawing drawing, EppPlateIntersection2D eppPlateIntersection2DIntersect, bool isFirstEppOfFirstPlate, bool isLastEppOfPlate)
        {
            Drawing = drawing;
            EppPlateIntersection = eppPlateIntersection2DIntersect;

            // Set before CreateSegments because each child receives the ZIndex value at the moment
            // it is created.
            ZIndex = 57; //render over stiffener (and transducer)
            CreateSegments();
            // Runs after the segments exist, so the symbols sit on the same geometry; its
            // behaviour depends only on the two flags and the first and last segments.
            CreatePlateSeamSymbols(isFirstEppOfFirstPlate, isLastEppOfPlate, SymbolStyle);

            // Needs Drawing to be assigned first; without a Drawing no label is created, and every
            // label method then does nothing.
            PrepareLabel();

            // The figure stays hidden until a caller makes it visible.
            Visible = false;
        }

        private void CreateSegments()
        {
            foreach (var segment in EppPlateIntersection.Segments)
            {
                // A straight segment (no Bezier pieces and exactly two curve points) gives one
                // child. A segment with Bezier pieces gives one child per piece. A segment with
                // neither, and a point count other than two, gives no child.
                if (segment.BezierSegments.Count == 0 && segment.CurvePoints.Count == 2)
                {
                    // Each child is drawn with the plate thickness in metres.
                    Children.Add(new GrPlateProfileSegment(drawing, EppPlateIntersection.EppPlateIntersection.Plate.T.ValueInMeter, segment.CurvePoints[0],
                        segment.CurvePoints[1], true, ZIndex));
                }

                foreach (var r in segment.BezierSegments)
                {
                    Children.Add(new GrPlateProfileSegment(drawing, EppPlateIntersection.EppPlateIntersection.Plate.T.ValueInMeter, r, true, ZIndex));
                }
            }
        }

        public void AssignHoverStyle(bool isMouseOver)
        {
            foreach (var child in Children)
                (child as GrPlateProfileSegment)?.AssignHoverStyle(isMouseOver);
        }

        public Guid GetReference()
        {
            return EppPlateIntersection.EppPlateIntersection.GetReference();
        }

        public override string ToString()
        {
            return "Epp";
        }

        public string GetElementInfo()
        {

            // Same text as the default tooltip, followed by a trailing newline.
            var info = $"{GetDefaultTooltip()}\n";

            return info;
        }

        public string GetDefaultTooltip()
        {
            var model = EppPlateIntersection.EppPlateIntersection.Plate;

            // Becomes empty when the plate, its group or its panel is null.
            var globalPanel = model?.ParentGroup?.ParentPanel?.Name ?? string.Empty;

            // A newline is added only after a non-empty panel name, so no blank first line
            // appears; for example, panel "P1", cross-section "CS" and id "E3" give "P1\nCS\nE3".
            if (globalPanel != string.Empty)
            {
                globalPanel += "\n";
            }

            if (model != null)
            {
                globalPanel += model.GetCrossSectionNameIfApplicable() + "\n";
            }

            // The analysis id is appended even when the plate is null.
            globalPanel += EppPlateIntersection.EppPlateIntersection.IdForAnalysis;

            return globalPanel;
        }

        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            foreach (var child in Children)
                (child as GrPlateProfileSegment)?.AssignStyle(elementColor, incrementStrokeWidth);
        }

        public Color GetElementColor()
        {
            // With no children there is no colour to report, so the result is transparent.
            if (Children == null || Children.Count == 0)
            {
                return Colors.Transparent;
            }

            // Reads the first child's line colour, or blue when that child's style is not a
            // LineStyle.
            return (Children.First().Style as LineStyle)?.Color ?? Colors.Blue;
        }

        /// <summary>
        /// The centre of the figure is also the anchor for the label: the intersection's mid
        /// position.
        /// </summary>
        public override Point Center => GetLabelPosition();

        private Point GetLabelPosition()
        {
            return new Point(EppPlateIntersection.MidPosition.X, EppPlateIntersection.MidPosition.Y);
        }

        /// <summary>
        /// Calculate angle from segments. Use first and last position to define direction of the epp.
        /// </summary>
        /// <returns></returns>
        private double GetLabelLeaderAngle()
        {
            // Direction runs from the first point of the first segment to the last point of the
            // last segment. With no segments or no points, the angle falls back to 0.
            var firstSegment = EppPlateIntersection.Segments.FirstOrDefault();
            var lastSegment = EppPlateIntersection.Segments.LastOrDefault();
            if (firstSegment != null && lastSegment != null)
            {
                var firstPoint = firstSegment.CurvePoints.FirstOrDefault();
                var lastPoint = lastSegment.CurvePoints.LastOrDefault();
                if (firstPoint != null && lastPoint != null)
                {
                    // Converts the direction from radians to degrees; for example, (0,0) to (0,1)
                    // gives 90.
                    var angle = 180 / System.Math.PI * System.Math.Atan2(lastPoint.Y - firstPoint.Y, lastPoint.X - firstPoint.X);
                    // The leader is turned a quarter turn off the epp direction. If both ends have
                    // X above -Tolerance.Snap, 90 degrees is added (90 becomes 180); otherwise 90
                    // is subtracted (from (-2,0) to (-2,1): 90 becomes 0).
                    return System.Math.Min(firstPoint.X, lastPoint.X) > -Tolerance.Snap ? angle + 90 : angle - 90;
                }
            }

            return 0;
        }

        /// <summary>
        /// Sets label coordinates
        /// </summary>
        private void PrepareLabel()
        {
            if (Drawing == null)
            {
                return;
            }

            if (_label == null)
            {
                // The leader angle is worked out once, here, from the segments as they are at
                // construction.
                _label = new GrLabelWithLeaderLine()
                {
                    Angle = GetLabelLeaderAngle(),
                    Drawing = drawing,
                    HasMarker = false
                };

                // Registers this figure as a dependency of the label, so the label is tied to it.
                _label.Dependencies.Add(this);
            }
        }

        public void RestoreDefaultLabelContent()
        {
            // An empty text removes the label from the drawing.
            SetLabelContent(string.Empty);
        }

        public void SetLabelContent(string content)
        {
            // Text that matches the current text is ignored, so the label is never added or
            // removed twice.
            if ((_label == null) || (_label.Text == content))
            {
                return;
            }

            // Changing from non-empty to empty removes the label; changing from empty to non-empty
            // adds it; changing from one non-empty text to another only updates the text.
            if (content == string.Empty)
            {
                _label.RemoveFromDrawing();
            }
            else if (_label.Text == string.Empty)
            {
                _label.AddToDrawing();
            }

            _label.Text = content;
            // The leader line is rebuilt for the new text.
            _label.CreateLabelLeaderLine();
        }

        public void AddToFigureList(List<IFigure> figures)
        {
            // This figure is added before its label.
            figures.Add(this);
            _label?.AddToFigureList(figures);
        }

        public void UpdateLabelVisibility(LabelVisisbilityMode labelVisisbilityMode)
        {
            if (_label == null)
            {
                return;
            }

            // Recalculation runs only when the label becomes visible, which saves work on hidden
            // labels.
            _label.Visible = LabelVisisbilityHelper.IsVisible(labelVisisbilityMode);
            if (_label.Visible)
            {
                _label.RecalculateAndUpdateVisual();
            }
        }


        public override IFigure HitTest(Point point, Predicate<IFigure> filter)
        {
            IFigure retVal = null;

            // The filter is applied to each child; children it rejects are never hit-tested.
            var visibleChildren = Children.Where(f => filter(f));
            foreach (var child in visibleChildren)
            {
                var hitResult = child.HitTest(point);
                if (hitResult != null)
                {
                    // retVal can only be null or this, so any filtered child that reports a hit
                    // makes the result this; otherwise the result is null.
                    if (retVal == null || retVal.ZIndex <= hitResult.ZIndex)
                    {
                        retVal = this; //Return the parent instead of the child (this object will handle the assignment to the children)
                    }
                }
            }

            return retVal;
        }

        private void CreatePlateSeamSymbols(bool isFirstEppOfFirstPlate, bool isLastEppOfPlate, IFigureStyle symbolStyle)
        {
            // Seam symbols are sized by the plate thickness in metres.
            var thickness = EppPlateIntersection.EppPlateIntersection.Plate.T.ValueInMeter;
            var first = EppPlateIntersection.Segments.FirstOrDefault();
            var last = EppPlateIntersection.Segments.LastOrDefault();

            // Without segments there is no end point to place a symbol on.
            if (first == null || last == null)
            {
                //Unexpected non intersection
                return;
            }

            //bow or stern makes a difference when creating the symbol. Means the lines are a mirror of each other.
            if (isFirstEppOfFirstPlate)
            {
                // The start symbol sits on the first curve point and points along the first two
                // curve points, so the first segment needs at least two points. The bow test uses
                // their midpoint X; for example, (-3,0) and (-1,0) give a midpoint of -2, so
                // isOnBow is true, with angle 0.
                var angle = 180 / System.Math.PI * System.Math.Atan2(first.CurvePoints[1].Y - first.CurvePoints[0].Y, first.CurvePoints[1].X - first.CurvePoints[0].X);
                var symbolPosition = first.CurvePoints[0];

                bool isOnBow = (first.CurvePoints[1].X + first.CurvePoints[0].X) / 2 < -Tolerance.Snap;
                
                GrPlateProfile.MakePlateSeamSymbol(this, drawing, symbolPosition, angle, thickness, default(EnumMaterialSides2D), symbolStyle, false, isOnBow);
            }

            if (isLastEppOfPlate)
            {
                // A straight last segment puts the symbol at its second curve point, pointing from
                // the first curve point to the second.
                if (last.BezierSegments.Count == 0 && last.CurvePoints.Count == 2)
                {
                    var angle = 180 / System.Math.PI * System.Math.Atan2(last.CurvePoints[1].Y - last.CurvePoints[0].Y, last.CurvePoints[1].X - last.CurvePoints[0].X);
                    var symbolPosition = last.CurvePoints[1];
                    bool isOnBow = (last.CurvePoints[1].X + last.CurvePoints[0].X) / 2 < -Tolerance.Snap;

                    GrPlateProfile.MakePlateSeamSymbol(this, drawing, symbolPosition, angle, thickness, default(EnumMaterialSides2D), symbolStyle, false, isOnBow);
                }
                else
                {
                    // A Bezier last segment puts the symbol at P3 of its last piece, with the
                    // angle taken from P2 to P3, which is the curve's direction at its end.
                    var angle = 180 / System.Math.PI * System.Math.Atan2(last.BezierSegments.Last().P3.Y - last.BezierSegments.Last().P2.Y, last.BezierSegments.Last().P3.X - last.BezierSegments.Last().P2.X);
                    var symbolPosition = last.BezierSegments.Last().P3;
                    bool isOnBow = (last.BezierSegments.Last().P3.X + last.BezierSegments.Last().P2.X) / 2 < -Tolerance.Snap;

                    GrPlateProfile.MakePlateSeamSymbol(this, drawing, symbolPosition, angle, thickness, default(EnumMaterialSides2D), symbolStyle, false, isOnBow);
                }
            }
        }
    }
}
