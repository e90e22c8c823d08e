/*
 * Draws a text label rotated by Angle degrees and, on request, a leader line from the label to the
 * first dependency's center, with an optional tick marker at that center. Recalculate measures the
 * text, builds the rotation through RotateText and stores the leader and marker endpoints.
 * UpdateVisual then moves the label to its anchor and rebuilds both LabelPolyline figures from
 * those stored points, so Recalculate has to run first for them to be current.
 * CreateLabelLeaderLine creates the polylines once, and AddToDrawing, RemoveFromDrawing and
 * Visible handle them together with the label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrLabelWithLeaderLine : LabelBase, IAngleProvider
    {
        /// <summary>
        /// Read only when the leader line is first created, so changing it later neither adds nor
        /// removes a marker.
        /// </summary>
        public bool HasMarker = true;

        /// <summary>
        /// Anchor of the label: stiffeners and stiffener spans supply their own LabelPosition, and
        /// any other dependency supplies its Center. The leader line's far end always uses the
        /// dependency's Center, so for stiffeners the two points can differ.
        /// </summary>
        public override Point Point(int index)
        {
            var trvStiffener = mDependencies[index] as GrTrvStiffener;
            if (trvStiffener != null)
            {
                return trvStiffener.LabelPosition;
            }
            var trvStiffenerSpan = mDependencies[index] as GrTrvStiffenerSpan;
            if (trvStiffenerSpan != null)
            {
                return trvStiffenerSpan.LabelPosition;
            }
            return mDependencies[index].Center;
        }

        public double Angle { get; set; }

        public override string Text
        {
            get { return ProcessedText; }
            // New text changes the measured size, so the rotation and the leader endpoints are
            // recalculated before the visual is refreshed.
            set
            {
                ProcessedText = value;
                Recalculate();
                UpdateVisual();
            }
        }

        private LabelPolyline LeaderLine {get; set;}

        private Point StartPointLeaderLine { get; set; }
        private Point EndPointLeaderLine { get { return mDependencies[0].Center; } }

        private LabelPolyline LeaderLineMarker { get; set; }
        private Point FirstPointLeaderLineMarker { get; set; }
        private Point SecondPointLeaderLineMarker { get; set; }

        /// <summary>
        /// The angle is first turned by 180 degrees, and if the result lies between about 90 and
        /// 270 it is turned by 180 again with flip set to -1, so the final rotation never falls in
        /// that range. Example with height h and no centring: angle 0 gives display 360, flip -1
        /// and offset (h, -1.1h); angle 90 gives display 270, no flip and offset (-1.1h, width +
        /// h).
        /// </summary>
        public static TransformGroup RotateText(double textHeight, double textWidth, double angle, bool alignTextHeightCenter)
        {
            // moving the text by a little offset from center, which is more natural, makes rotated text to partially leave its area
            // we compensate "leaving" by enlarged width and clipping
            var clipOffset = textHeight;                            
            var moveTextOffset = alignTextHeightCenter ? textHeight / 2 : textHeight * 1.1; 
            var enlargedTextWidth = textWidth + clipOffset;

            // using rotation by 180 degrees we get one rotation as fixed triangle,
            // more clever might use continuous rotation between 90 and 270

            var displayAngle = angle;
            if (angle < 180.01)
            {
                displayAngle += 180;
            }
            else
            {
                displayAngle -= 180;
            }

            var flip = 1.0;
            if (displayAngle > 89.99 && displayAngle < 269.99)
            {
                displayAngle += 180;
                // In the flipped case the text moves along its direction by only the clip offset,
                // not by its full enlarged width.
                enlargedTextWidth = clipOffset;
                flip = -1.0;
            }

            var radAngle = angle * Math.PI / 180;

            var transform = new TransformGroup();
            transform.Children.Add(new RotateTransform(displayAngle, 0.5, 0.5));
            var offset = new Point(Math.Cos(radAngle) * enlargedTextWidth - flip * Math.Sin(radAngle) * moveTextOffset, Math.Sin(radAngle) * enlargedTextWidth + flip * Math.Cos(radAngle) * moveTextOffset);
            transform.Children.Add(new TranslateTransform(offset.X, offset.Y));

            return transform;
        }

        public override void Recalculate()
        {
            base.Recalculate();

            // first we must get size of the text when we try to wrap rotated shape around calculated position
            TextBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            shape.RenderTransform = RotateText(TextBlock.DesiredSize.Height, TextBlock.DesiredSize.Width, Angle, alignTextHeightCenter: false);

            // calculate start point of the leader line at the end of the label
            var ang = Angle * Math.PI / 180;
            var clipOffset = TextBlock.DesiredSize.Height;
            // The distance is the negative of the text width plus one text height, which is the
            // same enlarged width that RotateText uses, converted with ToLogical. This puts the
            // start point back along the angle direction at the far end of the label, so Angle 0
            // places it directly left of Point(0).
            var offset = -ToLogical(TextBlock.DesiredSize.Width + clipOffset);
            var leaderLineStartOffsetPoint = new Point(Math.Cos(ang) * offset, Math.Sin(ang) * offset);

            StartPointLeaderLine = Point(0).Plus(leaderLineStartOffsetPoint);

            // calculate leader line markers
            var length = ToLogical(TextBlock.DesiredSize.Height / 3);
            var revAngle = ang + Math.PI * 0.125;

            // The two marker points mirror each other about the end point, so First, End, Second
            // is one straight stroke through the end, each half a third of the text height long
            // and turned 22.5 degrees from the leader's normal. Example: Angle 0 gives directions
            // (-0.38, 0.92) and (0.38, -0.92).
            var perpendicularOffsetPoint = new Point(-Math.Sin(revAngle) * length, Math.Cos(revAngle) * length);
            FirstPointLeaderLineMarker = EndPointLeaderLine.Plus(perpendicularOffsetPoint);

            perpendicularOffsetPoint = new Point(Math.Sin(revAngle) * length, -Math.Cos(revAngle) * length);
            SecondPointLeaderLineMarker = EndPointLeaderLine.Plus(perpendicularOffsetPoint);
        }

        public override void UpdateVisual()
        {
            // The label is placed at its anchor before the base refresh so that the text follows a
            // moved dependency.
            MoveToCore(Point(0));

            base.UpdateVisual();

            // update its leader line polyline
            if (LeaderLine != null)
            {
                // New free points are made on every refresh from the points stored by the last
                // Recalculate.
                LeaderLine.Dependencies = PrepareLabelLinePolyline();

                var textStyle = this.Style as TextStyle;
                if (textStyle != null)
                {
                    var leaderLineStyle = LeaderLine.Style as LineStyle;
                    if (leaderLineStyle != null)
                    {
                        // Compared first so that SetColor, which replaces the whole style, runs
                        // only when the label color has changed.
                        if (textStyle.Color != leaderLineStyle.Color)
                        {
                            // the leader line color should be same as the label 
                            LeaderLine.SetColor(textStyle.Color);
                        }
                    }
                }

                LeaderLine.UpdateVisual();
            }

            if (LeaderLineMarker != null)
            {
                LeaderLineMarker.Dependencies = PrepareLabelLineMarkerPolyline();

                var textStyle = this.Style as TextStyle;
                if (textStyle != null)
                {
                    var leaderLineStyle = LeaderLineMarker.Style as LineStyle;
                    if (leaderLineStyle != null)
                    {
                        if (textStyle.Color != leaderLineStyle.Color)
                        {
                            // the leader line color should be same as the label 
                            LeaderLineMarker.SetColor(textStyle.Color);
                        }
                    }
                }

                LeaderLineMarker.UpdateVisual();
            }
        }

        private List<IFigure> PrepareLabelLinePolyline()
        {
            return new List<IFigure> { Factory.CreateFreePoint(Drawing, StartPointLeaderLine), Factory.CreateFreePoint(Drawing, EndPointLeaderLine) };
        }

        private List<IFigure> PrepareLabelLineMarkerPolyline()
        {
            return new List<IFigure> { Factory.CreateFreePoint(Drawing, FirstPointLeaderLineMarker), Factory.CreateFreePoint(Drawing, EndPointLeaderLine), Factory.CreateFreePoint(Drawing, SecondPointLeaderLineMarker) };
        }

        /// <summary>
        /// Returns false and adds nothing when a leader line already exists, so repeated calls
        /// never duplicate it. Otherwise the created polylines go into the drawing in one batch.
        /// </summary>
        public bool CreateLabelLeaderLine()
        {
            var figures = new List<IFigure>();
            var success = CreateLabelLeaderLineFigures(figures);
            if (!success)
            {
                return false;
            }

            Actions.AddMany(Drawing, figures);
            return true;
        }

        /// <returns>success</returns>
        private bool CreateLabelLeaderLineFigures(List<IFigure> figures)
        {
            if (LeaderLine != null)
            {
                return false;
            }

            var polylinePoints = PrepareLabelLinePolyline();                        
            if (polylinePoints.IsEmpty())
            {
                return false;
            }

            var textStyle = Style as TextStyle;
            LeaderLine = new LabelPolyline
            {
                Drawing = Drawing,
                Dependencies = polylinePoints,
                Visible = Visible
            };
            // A label whose style is not a TextStyle gets black polylines.
            LeaderLine.SetColor(textStyle?.Color ?? Colors.Black);
            figures.Add(LeaderLine);

            // With HasMarker false only the leader line is created, and the call still counts as
            // success.
            if (!HasMarker)
            {
                return true;
            }

            polylinePoints = PrepareLabelLineMarkerPolyline();
            if (polylinePoints.IsEmpty())
            {
                return true;
            }

            LeaderLineMarker = new LabelPolyline
            {
                Drawing = Drawing,
                Dependencies = polylinePoints,
                Visible = Visible
            };
            LeaderLineMarker.SetColor(textStyle?.Color ?? Colors.Black);
            figures.Add(LeaderLineMarker);

            return true;
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                // Visibility is pushed to the polylines so they hide and show together with the
                // label.
                if (LeaderLine != null)
                {
                    LeaderLine.Visible = value;
                }
                if (LeaderLineMarker != null)
                {
                    LeaderLineMarker.Visible = value;
                }
                base.Visible = value;
            }
        }

        public void AddToFigureList(List<IFigure> figures)
        {
            // The label comes first, then the leader line, then the marker; only polylines that
            // have been created are included.
            figures.Add(this);
            if (LeaderLine != null)
            {
                figures.Add(LeaderLine);
            }
            if (LeaderLineMarker != null)
            {
                figures.Add(LeaderLineMarker);
            }
        }
        /// <summary>
        /// Removes the label and its polylines in one call; AddToDrawing re-adds the same objects
        /// the same way.
        /// </summary>
        public void RemoveFromDrawing()
        {
            var removedTextLeaderLinePoly = new List<IFigure>();
            AddToFigureList(removedTextLeaderLinePoly);
            Actions.RemoveMany(Drawing, removedTextLeaderLinePoly);
        }

        public void AddToDrawing()
        {
            var removedTextLeaderLinePoly = new List<IFigure>();
            AddToFigureList(removedTextLeaderLinePoly);
            Actions.AddMany(Drawing, removedTextLeaderLinePoly);
        }

        protected override int DefaultZOrder()
        {
            return 80;
        }
    }
}
