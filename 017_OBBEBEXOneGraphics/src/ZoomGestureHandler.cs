using System.Linq;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Defines a <see cref="DragGestureHandler"/> that zoom the view by an up and down mouse drag.
    /// The amount of zoom is defined by the <see cref="ZoomSensitivity"/> property.
    /// </summary>
    public class ZoomGestureHandler : DragGestureHandler
    {
        /// <summary>
        /// The maximum delta between to positions.
        /// </summary>
        private const double MaxDelta = 1.0;

        /// <summary>
        /// Holds the previous position.
        /// </summary>
        private Point previousPosition;

        /// <summary>
        /// The <see cref="InertiaManager"/> for the Y-axis.
        /// </summary>
        private readonly InertiaManager yInertia = new InertiaManager { Damping = 0.01 };

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomGestureHandler"/> class.
        /// </summary>
        public ZoomGestureHandler()
        {
            this.ZoomSensitivity = 1.0;
            this.TargetPoint = Point3D.Undefined;

            this.SetTargetPoint = true;
        }

        /// <summary>
        /// Gets or sets the target point to zoom about.
        /// </summary>
        /// <value>The target point.</value>
        public Point3D TargetPoint { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the rotation center should be set as the point under the mouse at
        /// the start of the rotation.
        /// </summary>
        /// <value><c>true</c> if the rotation center should be set to be in the point where the gesture is started. <c>false</c> otherwise.</value>
        public bool SetTargetPoint { get; set; }

        /// <summary>
        /// Gets or sets the zoom sensitivity.
        /// </summary>
        /// <value>The zoom sensitivity.</value>
        public double ZoomSensitivity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether inertia is enabled for the handler.
        /// </summary>
        /// <value><c>true</c> if inertia is enabled; otherwise, <c>false</c>.</value>
        public bool IsInertiaEnabled { get; set; }

        /// <summary>
        /// Starts the gesture of the current handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Starting(IVisualizationView sender, Args args)
        {
            base.Starting(sender, args);
            if (this.SetTargetPoint)
            {
                var hit = sender.HitTest(args.Position).FirstOrDefault();
                if (hit != null)
                {
                    // A miss keeps the target point from the previous gesture.
                    this.TargetPoint = hit.Position;
                }
            }

            this.yInertia.Start();

            this.previousPosition = args.Position;
        }

        /// <summary>
        /// Updates the current drag gesture with a delta value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Delta(IVisualizationView sender, Args args)
        {
            // The base Delta is not called, unlike the other drag handlers.
            this.Transform(sender, args.Position);
            this.yInertia.Update(args.Position.Y);
        }

        /// <summary>
        /// Completes the drag gesture with the last delta value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Completed(IVisualizationView sender, Args args)
        {
            // Dragging ends here, but OnFrame keeps zooming while the Y inertia is active.
            this.yInertia.Complete(500, 0);
        }

        /// <summary>
        /// Calculates inertia.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public override void OnFrame(IVisualizationView sender)
        {
            if (this.yInertia.IsActive)
            {
                // If inertia has been turned off, the gesture should stop.
                if (!this.IsInertiaEnabled)
                {
                    this.yInertia.Stop();
                    return;
                }

                var parameter = 0.01;
                // Only the Y value drives the zoom, so X is filled with NaN.
                var newPosition = new Point(double.NaN, this.yInertia.GetValue(parameter));

                this.Transform(sender, newPosition);
            }
        }

        /// <summary>
        /// Transforms the specified view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="position">The position.</param>
        private void Transform(IVisualizationView view, Point position)
        {
            // During inertia X is NaN, so delta.X is NaN; only delta.Y is used below.
            var delta = position - this.previousPosition;
            this.previousPosition = position;
            var point = Point3D.IsUndefined(this.TargetPoint) ? view.Camera.Position + view.Camera.LookDirection : this.TargetPoint;
            // A move of 100 pixels gives 1.0. Anything larger is clamped, so one large jump cannot
            // zoom further than a 100-pixel move.
            var value = delta.Y * 0.01;
            if (value > 1.0)
            {
                // limit for sanity
                value = 1.0;
            }
            if (value < -1.0)
            {
                // limit for sanity
                value = -1.0;
            }

            view.Camera.Zoom(value, point, this.ZoomSensitivity);
        }
    }
}
