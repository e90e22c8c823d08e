using System;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Defines a <see cref="DragGestureHandler"/> that zooms by rectangle.
    /// </summary>
    public class ZoomRectangleGestureHandler : DragGestureHandler
    {
        /// <summary>
        /// Holds the selection rectangle.
        /// </summary>
        private Rectangle zoomRectangle;

        /// <summary>
        /// Occurs when the gesture is completed.
        /// </summary>
#pragma warning disable SA1623 // Property summary documentation should match accessors
        public event EventHandler<EventArgs> GestureCompleted;
#pragma warning restore SA1623 // Property summary documentation should match accessors

        /// <summary>
        /// Starts the gesture of the current handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Starting(IVisualizationView sender, Args args)
        {
            base.Starting(sender, args);
            this.zoomRectangle = RectangleFromPoints(args.Position, args.Position);
        }

        /// <summary>
        /// Updates the current drag gesture with a delta value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Delta(IVisualizationView sender, Args args)
        {
            base.Delta(sender, args);
            this.zoomRectangle = RectangleFromPoints(this.StartPosition, args.Position);

            sender.ShowRectangle(this.zoomRectangle);
        }

        /// <summary>
        /// Completes the drag gesture with the last delta value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Completed(IVisualizationView sender, Args args)
        {
            base.Completed(sender, args);
            sender.HideRectangle();

            // Rectangles smaller than 10 pixels on either side are treated as accidental and
            // ignored, so GestureCompleted is not raised for them.
            if (this.zoomRectangle.Width < 10 || this.zoomRectangle.Height < 10)
            {
                return;
            }

            // Zoom to target point
            var hits = sender.HitTest(new Point((this.zoomRectangle.Left + this.zoomRectangle.Right) * 0.5, (this.zoomRectangle.Top + this.zoomRectangle.Bottom) * 0.5)).ToArray();
            // When the center hits nothing, Undefined is passed to the camera.
            var targetPoint = Point3D.Undefined;

            if (hits.Length != 0)
            {
                targetPoint = hits[0].Position;
            }

            sender.Camera.ZoomToRectangle(sender, targetPoint, this.zoomRectangle);
            // Raised only after a zoom has actually been applied.
            this.GestureCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Creates a new <see cref="Rectangle"/> from two points.
        /// </summary>
        /// <param name="p1">The first point.</param>
        /// <param name="p2">The second point.</param>
        /// <returns>A new rectangle.</returns>
        private static Rectangle RectangleFromPoints(Point p1, Point p2)
        {
            return new Rectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
        }
    }
}
