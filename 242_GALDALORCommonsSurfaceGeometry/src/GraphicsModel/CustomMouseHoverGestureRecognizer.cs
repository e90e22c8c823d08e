/*
 * Forwards mouse events to the hover handler before normal hover recognition. A button press
 * suspends hovering and a release resumes it, and both return false without reaching the base
 * recognizer. Leaving the view suspends hovering and redraws, entering resumes it, and both then
 * fall through to the base recognizer.
 */
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.GestureManager;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    public class CustomMouseHoverGestureRecognizer : MouseHoverGestureRecognizer
    {
        public override bool Handle(IVisualizationView sender, InputEventArgs args)
        {
            if (args is MouseDownArgs mouseDownArgs)
            {
                if (mouseDownArgs.Button != MouseButton.None)
                {
                    (Handler as CustomMouseHoverHandler)?.SuspendHovering(true);
                }
                return false;
            }
            else if (args is MouseUpArgs mouseUpArgs)
            {
                // A release that reports no button instead marks the model under the cursor as
                // ignored, so Delta skips highlighting it until the cursor reaches a different
                // model.
                if (mouseUpArgs.Button == MouseButton.None)
                {
                    (Handler as CustomMouseHoverHandler)?.IgnoreModel(sender, mouseUpArgs.Position);
                }
                else
                {
                    (Handler as CustomMouseHoverHandler)?.SuspendHovering(false);
                }
                return false;
            }
            else if (args is MouseLeaveArgs)
            {
                (Handler as CustomMouseHoverHandler)?.SuspendHovering(true);
                // Redraws the view so the hover state cleared by suspending is shown.
                sender.Invalidate();
            }
            else if (args is MouseEnterArgs)
            {
                (Handler as CustomMouseHoverHandler)?.SuspendHovering(false);
            }

            return base.Handle(sender, args);
        }
    }
}
