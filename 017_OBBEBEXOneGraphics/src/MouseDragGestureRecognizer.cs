namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a drag gesture recognizer.
    /// </summary>
    public class MouseDragGestureRecognizer : GestureRecognizer<DragGestureHandler>
    {
        private bool isRecognizing;

        /// <summary>
        /// Gets or sets the mouse button.
        /// </summary>
        /// <value>The button.</value>
        public MouseButton Button { get; set; }

        /// <summary>
        /// Gets or sets the modifier keys.
        /// </summary>
        /// <value>The modifier keys.</value>
        public ModifierKeys ModifierKeys { get; set; }

        /// <summary>
        /// Handles an input event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event arguments.</param>
        /// <returns><c>True</c> if the event was handled.</returns>
        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            // Button and modifiers must match exactly on press; moves and release then ignore the
            // modifiers.
            if (args is GestureManager.MouseDownArgs down && down.Button == this.Button && down.ModifierKeys == this.ModifierKeys)
            {
                this.isRecognizing = true;
                this.Handler?.Starting(sender, new DragGestureHandler.Args { Position = down.Position, Modifiers = this.ModifierKeys });
                return true;
            }

            // Any move while recognizing goes to the handler, whatever buttons are held.
            if (args is GestureManager.MouseMoveArgs move && this.isRecognizing)
            {
                this.Handler?.Delta(sender, new DragGestureHandler.Args { Position = move.Position, Modifiers = this.ModifierKeys });
                return true;
            }

            // A release of another button does not end the drag.
            if (args is GestureManager.MouseUpArgs up && this.isRecognizing && up.Button == this.Button)
            {
                this.isRecognizing = false;
                this.Handler?.Completed(sender, new DragGestureHandler.Args { Position = up.Position, Modifiers = this.ModifierKeys });
                return true;
            }

            return false;
        }
    }
}
