using System;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    /// <summary>
    /// Represents the event that's fired when operation happens to the undo redo service.
    /// </summary>
    public class UndoRedoStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoStateChangedEventArgs"/> class.
        /// </summary>
        /// <param name="undoActionDescription">The undo action description.</param>
        /// <param name="redoActionDescription">The redo action description.</param>
        public UndoRedoStateChangedEventArgs(string undoActionDescription, string redoActionDescription)
        {
            // The prefix is always added, even when the description is empty or null.
            this.UndoDescription = string.Format("Undo {0}", undoActionDescription);
            this.RedoDescription = string.Format("Redo {0}", redoActionDescription);
        }

        /// <summary>
        /// Gets the descriptive text for the potential undo operation.
        /// </summary>
        public string UndoDescription { get; private set; }

        /// <summary>
        /// Gets the descriptive text for the potential redo operation.
        /// </summary>
        public string RedoDescription { get; private set; }
    }
}
