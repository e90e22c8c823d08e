using System.Linq;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// The handler for zooming with the mouse wheel.
    /// </summary>
    public class ZoomWheelGestureHandler : WheelGestureHandler
    {
        /// <summary>
        /// The previous value.
        /// </summary>
        private double previousValue;

        /// <summary>
        /// The inertia manager.
        /// </summary>
        private readonly InertiaManager inertia = new InertiaManager { Damping = 0.001 };

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomWheelGestureHandler"/> class.
        /// </summary>
        public ZoomWheelGestureHandler()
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
        /// Updates the current wheel gesture with a delta value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="WheelGestureHandler.Args"/> instance containing the event data.</param>
        public override void Delta(IVisualizationView sender, WheelGestureHandler.Args args)
        {
            base.Delta(sender, args);
            if (this.SetTargetPoint)
            {
                // This cast throws if the caller passes the base Args; MouseWheelGestureRecognizer
                // always passes this type.
                var specializedArgs = (Args)args;
                var hit = sender.HitTest(specializedArgs.Position).FirstOrDefault();
                // Unlike the drag handlers, a miss resets the target to Undefined, so each wheel
                // step zooms about whatever is under the pointer at that moment.
                this.TargetPoint = hit != null ? hit.Position : Point3D.Undefined;
            }

            // Each wheel event starts from zero, and the transform applies only the change since
            // the last value.
            this.previousValue = 0;
            if (this.IsInertiaEnabled)
            {
                // Zero against a previous value of zero applies no zoom here; it only sets the
                // target state, and inertia delivers the whole delta over the following frames.
                this.Transform(sender, 0);
                this.inertia.Activate(0, ((args.Delta / 0.06)));
            }
            else
            {
                this.Transform(sender, args.Delta);
            }
        }

        /// <summary>
        /// Calculates inertia.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public override void OnFrame(IVisualizationView sender)
        {
            if (this.inertia.IsActive)
            {
                // If inertia has been turned off, the gesture should stop.
                if (!this.IsInertiaEnabled)
                {
                    this.inertia.Stop();
                    return;
                }

                var parameter = 0.01;
                var delta = this.inertia.GetValue(parameter);
                this.Transform(sender, delta);
            }
        }

        /// <summary>
        /// Transforms the specified view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="newValue">The new value.</param>
        private void Transform(IVisualizationView view, double newValue)
        {
            var delta = newValue - this.previousValue;
            var point = Point3D.IsUndefined(this.TargetPoint) ? view.Camera.Position + view.Camera.LookDirection : this.TargetPoint;
            // One wheel notch of 120 gives a zoom of -0.3; scrolling with a positive delta gives a
            // negative zoom value.
            view.Camera.Zoom(-delta / 120.0 * 0.3, point, this.ZoomSensitivity);
            this.previousValue = newValue;
        }

        /// <summary>
        /// Represents the arguments used by the methods in this class.
        /// </summary>
        public new class Args : WheelGestureHandler.Args
        {
            /// <summary>
            /// Gets or sets the mouse position.
            /// </summary>
            /// <value>The position.</value>
            public Point Position { get; set; }
        }
    }
}
