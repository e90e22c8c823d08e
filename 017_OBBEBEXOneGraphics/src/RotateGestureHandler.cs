using System.Linq;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a <see cref="DragGestureHandler"/> that rotates the view by a trackball.
    /// </summary>
    public class RotateGestureHandler : DragGestureHandler
    {
        /// <summary>
        /// Holds the previous position.
        /// </summary>
        private Point previousPosition;

        /// <summary>
        /// The <see cref="InertiaManager"/> for the X-axis.
        /// </summary>
        private readonly InertiaManager xInertia = new InertiaManager();

        /// <summary>
        /// The <see cref="InertiaManager"/> for the Y-axis.
        /// </summary>
        private readonly InertiaManager yInertia = new InertiaManager();

        /// <summary>
        /// Initializes a new instance of the <see cref="RotateGestureHandler"/> class.
        /// </summary>
        public RotateGestureHandler()
        {
            this.RotationSensitivity = 1.0;
            this.RotationAxis = Vector3D.Undefined;
            this.RotationPoint = Point3D.Undefined;

            this.SetRotationPoint = true;
        }

        /// <summary>
        /// Gets or sets the rotation sensitivity.
        /// </summary>
        /// <value>The rotation sensitivity.</value>
        public double RotationSensitivity { get; set; }

        /// <summary>
        /// Gets or sets the rotation axis.
        /// </summary>
        /// <value>The rotation axis.</value>
        public Vector3D RotationAxis { get; set; }

        /// <summary>
        /// Gets or sets the rotation point.
        /// </summary>
        /// <value>The rotation point.</value>
        public Point3D RotationPoint { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the rotation center should be set as the point under the mouse at
        /// the start of the rotation.
        /// </summary>
        /// <value><c>true</c> if the rotation center should be set to be in the point where the gesture is started. <c>false</c> otherwise.</value>
        public bool SetRotationPoint { get; set; }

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
            if (this.SetRotationPoint)
            {
                // When nothing is under the pointer, the rotation point from the previous gesture,
                // or Undefined, is kept.
                var hit = sender.HitTest(args.Position).FirstOrDefault();
                if (hit != null)
                {
                    this.RotationPoint = hit.Position;
                }
            }

            // Both axes are tracked separately, and OnFrame only runs while both are active.
            this.xInertia.Start();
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
            base.Delta(sender, args);
            this.Transform(sender, args.Position);
            this.xInertia.Update(args.Position.X);
            this.yInertia.Update(args.Position.Y);
        }

        /// <summary>
        /// Completes the drag gesture with the last delta value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Completed(IVisualizationView sender, Args args)
        {
            // The base Completed is not called here. After this, OnFrame keeps rotating from the
            // inertia values until they run out or inertia is disabled.
            this.xInertia.Complete(500, 0);
            this.yInertia.Complete(500, 0);
        }

        /// <summary>
        /// Calculates inertia.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public override void OnFrame(IVisualizationView sender)
        {
            if (this.xInertia.IsActive && this.yInertia.IsActive)
            {
                // If inertia has been turned off, the gesture should stop.
                if (!this.IsInertiaEnabled)
                {
                    this.xInertia.Stop();
                    this.yInertia.Stop();
                    return;
                }

                // The same step of 0.01 is requested on every frame, so the decay rate follows the
                // frame rate.
                var parameter = 0.01;
                Point newPosition = new Point(this.xInertia.GetValue(parameter), this.yInertia.GetValue(parameter));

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
            // With no rotation point, the camera rotates about the point one look-direction length
            // in front of the camera.
            var p = Point3D.IsUndefined(this.RotationPoint) ? view.Camera.Position + view.Camera.LookDirection : this.RotationPoint;

            if (Vector3D.IsUndefined(this.RotationAxis))
            {
                view.Camera.RotateTrackball(view, this.previousPosition, position, p, this.RotationSensitivity);
            }
            else
            {
                // A turntable needs only the screen delta since the last call; the trackball uses
                // both positions.
                var delta = position - this.previousPosition;
                view.Camera.RotateTurntable(delta, p, this.RotationAxis, this.RotationSensitivity);
            }

            // Updated last so that both the live drag and the inertia frames measure from the
            // position used most recently.
            this.previousPosition = position;
        }
    }
}
