/*
 * Places and rotates a text label for a plate or seam figure. UpdateVisual moves the label to the
 * midpoint of what it depends on, and Recalculate offsets it 18 units to one side of that point
 * and rotates it by Angle, adjusted for the coordinate system's X flip. ApplyStyle applies the
 * label style and then refreshes the position.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using DynamicGeometry;

namespace GALDALOR.Obrezo.HullGeometry.Figures
{
    public class PlateLabel : LabelBase
    {
        public override void MoveToCore(System.Windows.Point newPosition)
        {
            base.MoveToCore(newPosition);
        }
        /// <summary>
        /// A first dependency that provides a length, or a plate profile, supplies its own Center.
        /// Otherwise the label sits halfway between its first two points.
        /// </summary>
        public Point Midpoint()
        {
            if (this.Dependencies[0] is ILengthProvider)
                return this.Dependencies[0].Center;
            if (this.Dependencies[0] is GrPlateProfile)
                return this.Dependencies[0].Center;
            else
                return DynamicGeometry.Math.Midpoint(this.Point(0), this.Point(1));
        }
        public double Angle { get; set; }

        public override string Text
        {
            get { return ProcessedText; }
            set { this.ProcessedText = value; }
        }

        public override void Recalculate()
        {
            base.Recalculate();
            // Distance of the label from the midpoint, at right angles to the Angle direction.
            double length = 18;
            double angle = Angle;
            double angleInRadians = angle * System.Math.PI / 180;

            var midPoint = Midpoint();
            // The offset is computed from the unadjusted Angle, and its side depends on the
            // midpoint's X sign. Example: Angle 0 gives (0, 18) for X >= 0 and (0, -18) for X < 0.
            var translation = midPoint.X >= 0
                ? new System.Windows.Point(length * -System.Math.Sin(angleInRadians), length * System.Math.Cos(angleInRadians))
                : new System.Windows.Point(length * System.Math.Sin(angleInRadians), length * -System.Math.Cos(angleInRadians));
                
            // Angles past about a right angle get a half turn; for example 120 becomes 300, which
            // draws the same as -60.
            if (angle > 91)
                angle += 180;
            if (angle < -91)
                angle -= 180;
            // Without an X flip the rotation is negated and the horizontal offset mirrored, so
            // both follow the mirrored axis.
            if (!this.Drawing.CoordinateSystem.IsFlipX)
            {
                angle = -angle;
                translation = new System.Windows.Point(-translation.X, translation.Y);
            }

            // Measuring with unlimited size fills DesiredSize, which the translation below needs.
            shape.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            // rotate around the middle
            shape.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(new RotateTransform(angle));
            // Subtracting half the measured size centers the label on the offset point instead of
            // placing its top-left corner there.
            transformGroup.Children.Add(new TranslateTransform(translation.X - shape.DesiredSize.Width / 2,
                                                               translation.Y - shape.DesiredSize.Height / 2));
            shape.RenderTransform = transformGroup;
        }

        public override void ApplyStyle()
        {
            // With no style nothing changes; once a style is applied the selection background is
            // cleared, and the position is refreshed only when the label already belongs to a
            // drawing.
            if (Style == null) return;
            StyleExtensions.Apply(this, TextBlock, this.Style);
            selection.Background = null;

            if (Drawing != null)
                UpdateVisual();
        }

        public override void UpdateVisual()
        {
            // The label is moved to the current midpoint before the base refresh, so it follows
            // its dependencies whenever the visual updates.
            Point midPoint = Midpoint();
            MoveToCore(midPoint);
            base.UpdateVisual();
        }
    }
}
