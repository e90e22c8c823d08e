/*
 * Reports hovering as a start, delta, complete sequence on a drag handler, with no button or
 * modifier check. Mouse enter starts it, moves feed deltas and leave completes it; one flag shared
 * by the three branches keeps moves and leaves that arrive outside a hover from reaching the
 * handler.
 */
namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a hover gesture recognizer.
    /// </summary>
    public class MouseHoverGestureRecognizer : GestureRecognizer<DragGestureHandler>
    {
        private bool isRecognizing;

        /// <summary>
        /// Handles an input event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event arguments.</param>
        /// <returns><c>True</c> if the event was handled.</returns>
        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            // Any enter starts a new hover and calls Starting, even if the last one never saw a
            // leave.
            if (args is GestureManager.MouseEnterArgs enter)
            {
                this.isRecognizing = true;
                this.Handler?.Starting(sender, new DragGestureHandler.Args { Position = enter.Position });
                return true;
            }

            if (args is GestureManager.MouseMoveArgs move && this.isRecognizing)
            {
                this.Handler?.Delta(sender, new DragGestureHandler.Args { Position = move.Position });
                return true;
            }

            // The leave position is passed to Completed as the final point of the hover.
            if (args is GestureManager.MouseLeaveArgs up && this.isRecognizing)
            {
                this.isRecognizing = false;
                this.Handler?.Completed(sender, new DragGestureHandler.Args { Position = up.Position });
                return true;
            }

            return false;
        }
    }
}
