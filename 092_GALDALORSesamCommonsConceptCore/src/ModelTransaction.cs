using System;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Groups model changes into one undo step: the undo transaction begun when the transaction is
    /// created ends when it is disposed after Complete, and is cancelled (its changes undone)
    /// when it is disposed without.
    /// </summary>
    public sealed class ModelTransaction : IDisposable
    {
        private readonly IUndoRedoService undoRedoService;
        private bool completed;
        private bool disposed;

        public ModelTransaction(IUndoRedoService undoRedoService, IChangeNotificationService changeNotificationService, string scriptCommand = null)
        {
            this.undoRedoService = undoRedoService;
            ChangeNotificationService = changeNotificationService;
            ScriptCommand = scriptCommand;
            undoRedoService?.BeginUndoTransaction();
        }

        /// <summary>
        /// The change notification service of the model the transaction changes.
        /// </summary>
        public IChangeNotificationService ChangeNotificationService { get; }

        /// <summary>
        /// The script command that the transaction stands for, if any.
        /// </summary>
        public string ScriptCommand { get; }

        /// <summary>
        /// Marks the changes as done, so that disposing keeps them.
        /// </summary>
        public void Complete()
        {
            completed = true;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (undoRedoService == null)
                return;
            if (completed)
                undoRedoService.EndUndoTransaction();
            else
                undoRedoService.CancelUndoTransaction();
        }
    }
}
