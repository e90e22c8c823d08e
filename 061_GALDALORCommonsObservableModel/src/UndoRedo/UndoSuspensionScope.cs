using System;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    /// <summary>
    /// Represents a scope with suspending operations.
    /// </summary>
    public class UndoSuspensionScope : IDisposable
    {
        private readonly IUndoRedoService undoRedoService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoSuspensionScope"/>. 
        /// </summary>
        /// <param name="undoRedoService">The undo redo service the scope should work with.</param>
        public UndoSuspensionScope(IUndoRedoService undoRedoService)
        {
            this.undoRedoService = undoRedoService;

            // A null service makes the scope a no-op.
            if (undoRedoService != null)
            {
                undoRedoService.BeginSuspend();
            }
        }

        /// <summary>
        /// Performs an explicit clean up. 
        /// </summary>
        public void Dispose()
        {
            if (undoRedoService != null)
            {
                undoRedoService.EndSuspend();
            }
        }
    }
}
