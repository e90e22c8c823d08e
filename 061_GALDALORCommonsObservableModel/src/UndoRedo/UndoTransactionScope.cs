using System;
using System.Linq.Expressions;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    /// <summary>
    /// Represents an undo transaction scope.
    /// </summary>
    public sealed class UndoTransactionScope : IDisposable
    {
        private IUndoRedoService internalUndoRedoService;
        private bool isCompleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoTransactionScope"/>. 
        /// </summary>
        /// <param name="undoRedoService">The undo redo service the scope should work with.</param>
        public UndoTransactionScope(IUndoRedoService undoRedoService)
            : this(undoRedoService, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoTransactionScope"/>. 
        /// </summary>
        /// <param name="undoRedoService">The undo redo service the scope should work with.</param>
        /// <param name="containingMethod">The containing method for the undo redo scope.</param>
        public UndoTransactionScope(IUndoRedoService undoRedoService, Expression<Action> containingMethod)
        {
            InitializeScope(undoRedoService, containingMethod);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoTransactionScope"/>. 
        /// </summary>
        /// <param name="undoRedoService">The undo redo service the scope should work with.</param>
        /// <param name="command">The script command of the transaction.</param>
        /// <param name="description">The description of the transaction.</param>
        public UndoTransactionScope(IUndoRedoService undoRedoService, string command, string description)
        {
            InitializeScope(undoRedoService, command, description);
        }

        /// <summary>
        /// Adds an action to undo redo service connected to this instance.
        /// </summary>
        /// <param name="action">The action to add.</param>
        public void AddUndoRedoAction(UndoRedoActionBase action)
        {
            if (internalUndoRedoService != null)
            {
                internalUndoRedoService.AddUndoRedoAction(action);
            }
        }

        /// <summary>
        /// Indicates that the containing operation should be kept possibly modifying an external state using the undo scope.
        /// </summary>
        public void Complete()
        {
            if (internalUndoRedoService != null)
            {
                internalUndoRedoService.EndUndoTransaction();
                // Marks completion so Dispose does not cancel a transaction that has already
                // ended.
                isCompleted = true;
            }
        }

        /// <summary>
        /// Performs an explicit clean up. 
        /// </summary>
        public void Dispose()
        {
            // Cancels only while still in a scope, so a scope already closed by a nested cancel is
            // not popped again.
            if (!isCompleted && internalUndoRedoService != null && internalUndoRedoService.IsInUndoTransactionScope)
            {
                internalUndoRedoService.CancelUndoTransaction();
            }

            // Dropping the service makes later Complete or Dispose calls no-ops.
            internalUndoRedoService = null;
        }

        private void InitializeScope(IUndoRedoService undoRedoService, string command, string description)
        {
            internalUndoRedoService = undoRedoService;

            if (internalUndoRedoService != null)
            {
                // Command and description may be null; the transaction then scripts and describes
                // nothing of its own.
                internalUndoRedoService.BeginUndoTransaction(new UndoDescription(command, description));
            }
        }
        private void InitializeScope(IUndoRedoService undoRedoService, Expression<Action> containingMethod)
        {
            internalUndoRedoService = undoRedoService;

            if (internalUndoRedoService != null)
            {
                internalUndoRedoService.BeginUndoTransaction(new UndoDescription(containingMethod));
            }
        }
    }
}
