using System;

using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.Services
{
    /// <summary>
    /// Wraps a single changed drawing, stored as given without a null check.
    /// </summary>
    public sealed class DrawingChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingChangedEventArgs"/> class.
        /// </summary>
        /// <param name="drawing">Drawing instance</param>
        public DrawingChangedEventArgs(IDrawing drawing)
        {
            Drawing = drawing;
        }

        public IDrawing Drawing { get; private set; }
    }
}
