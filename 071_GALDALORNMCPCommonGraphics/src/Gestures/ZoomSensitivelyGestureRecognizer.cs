/*
 * Turns mouse-wheel input into camera zoom toward the point under the cursor. The recognizer
 * accepts wheel events whose modifier keys match exactly and passes their position and delta to
 * the handler. The handler picks a zoom target from a hit test. It then either zooms at once or
 * starts inertia, which OnFrame feeds to the camera frame by frame.
 */
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GestureManager = OBBEBEX.One.Graphics.GestureManager;
using OBBEBEX.One.Graphics.GestureManager;

namespace GALDALOR.NMCP.Common.Graphics.Gestures
{
    public class ZoomSensitivelyGestureRecognizer : GestureRecognizer<WheelGestureHandler>
    {
        public ModifierKeys ModifierKeys { get; set; }

        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            var mouseWheelArgs = args as GestureManager.MouseWheelArgs;
            if (mouseWheelArgs != null && mouseWheelArgs.ModifierKeys == ModifierKeys)
            {
                Handler.Delta(
                    sender,
                    new ZoomSensitivelyArgs
                    {
                        Position = mouseWheelArgs.Position,
                        Delta = mouseWheelArgs.Delta
                    });
                return true;
            }
            // Non-wheel input or different modifiers return false, leaving the event unhandled by
            // this recognizer.
            return false;
        }
    }


    public class ZoomSensitivelyGestureHandler : WheelGestureHandler
    {
        private readonly InertiaManager inertia = new InertiaManager { Damping = 0.001 };
        /// <summary>
        /// Value already applied to the camera; Transform zooms by the change since it, so each
        /// inertia frame adds only the new increment.
        /// </summary>
        private double previousValue;

        public ZoomSensitivelyGestureHandler()
        {
            this.ZoomSensitivity = 0.3;
            this.TargetPoint = Point3D.Undefined;
            this.SetTargetPoint = true;
        }

        public Point3D TargetPoint { get; set; }

        public bool SetTargetPoint { get; set; }

        public double ZoomSensitivity { get; set; }

        public bool IsInertiaEnabled { get; set; }

        public override void Delta(IVisualizationView sender, Args args)
        {
            base.Delta(sender, args);

            if (SetTargetPoint)
            {
                // Precondition: args must be a ZoomSensitivelyArgs, as the recognizer above
                // builds, or this cast throws.
                var zoomSensitivelyArgs = (ZoomSensitivelyArgs)args;
                
                var hit = sender.HitTest(zoomSensitivelyArgs.Position).FirstOrDefault();
                
                // With no hit, TargetPoint becomes Undefined and Transform falls back to the point
                // one look-direction step ahead of the camera.
                TargetPoint = hit?.Position ?? Point3D.Undefined;
            }

            // Reset so that the first Transform below measures its change from zero.
            this.previousValue = 0;

            if (IsInertiaEnabled)
            {
                this.Transform(sender, 0);
                // Inertia starts at 0 with velocity Delta/0.06; OnFrame then applies its value
                // each frame through Transform.
                inertia.Activate(0, args.Delta / 0.06);
            }
            else
            {
                this.Transform(sender, args.Delta);
            }
        }

        public override void OnFrame(IVisualizationView sender)
        {
            if (inertia.IsActive)
            {
                // Turning inertia off while it is running stops it on the next frame without a
                // final zoom step.
                if (!IsInertiaEnabled)
                {
                    inertia.Stop();
                    return;
                }
                this.Transform(sender, inertia.GetValue(0.01));
            }
        }

        private void Transform(IVisualizationView view, double newValue)
        {
            var delta = newValue - this.previousValue;

            var target = Point3D.IsUndefined(TargetPoint) ? view.Camera.Position + view.Camera.LookDirection : TargetPoint;
            
            // One wheel notch of 120 at sensitivity 0.3 gives -120 / 120 * 0.3 = -0.3 as the zoom
            // amount.
            view.Camera.Zoom(-delta / 120 * ZoomSensitivity, target, 1.0);

            this.previousValue = newValue;
        }
    }

    public class ZoomSensitivelyArgs : WheelGestureHandler.Args
    {
        public Point Position { get; set; }
    }
}
