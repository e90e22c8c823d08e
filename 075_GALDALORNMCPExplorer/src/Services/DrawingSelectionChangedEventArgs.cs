using System;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.Services
{
    /// <summary>
    /// Carries the drawings gaining and losing selection; either may be null, since neither is
    /// checked.
    /// </summary>
    public sealed class DrawingSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="drawingGotFocus">Drawing instance</param>
        /// <param name="drawingLostFocus">Drawing instance</param>
        public DrawingSelectionChangedEventArgs(IDrawing drawingGotFocus, IDrawing drawingLostFocus)
        {
            DrawingGotFocus = drawingGotFocus;
            DrawingLostFocus = drawingLostFocus;
        }

        public IDrawing DrawingGotFocus { get; private set; }

        public IDrawing DrawingLostFocus { get; private set; }
    }
}
