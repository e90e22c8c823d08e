using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Commons.ObservableModel.Scripting;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    /// <summary>
    /// Represents the undo\redo service.
    /// </summary>
    public class UndoRedoService : IUndoRedoService
    {
        private readonly Stack<UndoRedoActionBase> redoStack;
        private readonly Stack<UndoRedoActionBase> undoStack;
        private readonly TransactionTree transactionTree;
        private readonly IScriptLogger scriptLogger;
        private readonly IScriptBuilder scriptBuilder;
        private int suspensionCounter;

        /// <summary>
        /// Creates a new instance of the <see cref="UndoRedoService"/> class.
        /// </summary>
        /// <param name="scriptBuilder">The script builder </param>
        /// <param name="scriptLogger">The script log.</param>
        public UndoRedoService(IScriptBuilder scriptBuilder, IScriptLogger scriptLogger)
        {
            this.scriptBuilder = scriptBuilder;
            this.scriptLogger = scriptLogger;
            this.redoStack = new Stack<UndoRedoActionBase>();
            this.undoStack = new Stack<UndoRedoActionBase>();
            this.transactionTree = new TransactionTree();
        }

        /// <summary>
        /// Responds the changes to the UndoRedoStateChanged event.
        /// </summary>
        public event EventHandler<UndoRedoStateChangedEventArgs> UndoRedoStateChanged;

        /// <summary>
        /// Adds the action to the respective stack.
        /// </summary>
        /// <param name="action">The action instance.</param>
        public void AddUndoRedoAction(UndoRedoActionBase action)
        {
            if (action == null)
            {
                return;
            }

            // Do not store any actions while being suspended or during undo redo execution.
            if (this.IsSuspended)
            {
                return;
            }

            // Outside a transaction, the command is appended and the action is pushed at once;
            // inside one, both are deferred to the transaction tree.
            if (!this.IsInUndoTransactionScope)
            {
                this.ConfigureScriptLoggerAndBuilder(action);

                // notify so that the action can construct its command string to be logged to script log
                action.AppendCommand();

                this.AddUndoRedoActionInternal(action);
            }
            else
            {
                ConfigureScriptLoggerAndBuilder(action);

                this.transactionTree.AddUndoRedoAction(action);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the undo redo service is in suspension mode.
        /// </summary>
        public bool IsSuspended
        {
            get { return suspensionCounter > 0; }
        }

        /// <summary>
        /// Gets a value indicating if the stack is in a undo transaction scope.
        /// </summary>
        public bool IsInUndoTransactionScope
        {
            get { return this.transactionTree.IsInUndoTransactionScope; }
        }

        /// <summary>
        /// Gets all undo actions in the stack.  Primarily used for unit testing. 
        /// </summary>
        public IEnumerable<UndoRedoActionBase> UndoActions
        {
            // Enumerates from the most recent action to the oldest, as Stack does.
            get { return this.undoStack.Select(i => i); }
        }

        /// <summary>
        /// Gets all redo actions in the stack.  Primarily used for unit testing. 
        /// </summary>
        public IEnumerable<UndoRedoActionBase> RedoActions
        {
            get { return this.redoStack.Select(i => i); }
        }

        /// <summary>
        /// Suspends the undo redo service.
        /// </summary>
        public void BeginSuspend()
        {
            this.suspensionCounter++;
        }

        /// <summary>
        /// Resume the parts of the service functions.
        /// </summary>
        public void EndSuspend()
        {
            // Extra EndSuspend calls are ignored, so the counter never goes negative.
            if (this.suspensionCounter == 0)
            {
                return;
            }

            this.suspensionCounter--;
        }

        /// <summary>
        /// Returns a value indicating whether the stack can execute an Undo.
        /// </summary>
        /// <returns>A value indicating whether the stack can execute an Undo.</returns>
        public bool CanUndo()
        {
            return undoStack.Count > 0;
        }

        /// <summary>
        /// Returns a value indicating whether the stack can execute an Redo.
        /// </summary>
        /// <returns>A value indicating whether the stack can execute an Redo.</returns>
        public bool CanRedo()
        {
            return redoStack.Count > 0;
        }

        /// <summary>
        /// Performs an Undo operation.
        /// </summary>
        public void Undo()
        {
            if (this.IsSuspended)
            {
                return;
            }

            // Undo and redo are refused while a transaction is open, since its actions are not yet
            // on the stacks.
            if (this.IsInUndoTransactionScope)
            {
                return;
            }

            if (!this.CanUndo())
            {
                return;
            }

            try
            {
                // Suspends before running the action, so property changes it raises are not
                // recorded as new actions.
                this.BeginSuspend();

                var poppedAction = undoStack.Pop();
                // The action moves to the redo stack before it runs, so the state event after it
                // sees the new top.
                redoStack.Push(poppedAction);

                poppedAction.Undo();

                this.RaiseUndoRedoStateChangedEvent();
            }
            finally
            {
                this.EndSuspend();
            }
        }

        /// <summary>
        /// Performs an Redo operation.
        /// </summary>
        public void Redo()
        {
            if (this.IsSuspended)
            {
                return;
            }

            if (this.IsInUndoTransactionScope)
            {
                return;
            }

            if (!this.CanRedo())
            {
                return;
            }

            try
            {
                this.BeginSuspend();

                var poppedAction = redoStack.Pop();
                undoStack.Push(poppedAction);

                poppedAction.Redo();

                this.RaiseUndoRedoStateChangedEvent();
            }
            finally
            {
                this.EndSuspend();
            }
        }

        /// <summary>
        /// Resets the service.
        /// </summary>
        public void Reset()
        {
            // Reset drops every suspension level, so later EndSuspend calls on outstanding scopes
            // are ignored.
            if (this.IsSuspended)
            {
                this.suspensionCounter = 0;
            }

            this.transactionTree.Reset();
            this.redoStack.Clear();
            this.undoStack.Clear();

            this.RaiseUndoRedoStateChangedEvent();
        }

        /// <summary>
        /// Indicates a undo transaction scope.
        /// </summary>
        public void BeginUndoTransaction(UndoDescription transactionDescription)
        {
            CompositeUndoRedoAction compositeUndoRedoAction;
            if (transactionDescription != null)
            {
                var command = transactionDescription.Command;
                var description = transactionDescription.Description;

                // A method call expression takes precedence over the command and description of
                // the same UndoDescription.
                if (transactionDescription.MethodCallExpression != null)
                {
                    compositeUndoRedoAction = new CompositeUndoRedoAction(transactionDescription.MethodCallExpression);
                }
                else
                {
                    compositeUndoRedoAction = new CompositeUndoRedoAction(command, description);
                }
            }
            else
            {
                compositeUndoRedoAction = new CompositeUndoRedoAction();
            }

            this.ConfigureScriptLoggerAndBuilder(compositeUndoRedoAction);

            this.transactionTree.BeginUndoTransaction(compositeUndoRedoAction);
        }

        /// <summary>
        /// Indicates a undo transaction scope.
        /// </summary>
        public void BeginUndoTransaction()
        {
            this.BeginUndoTransaction(null);
        }

        /// <summary>
        /// Cancels an undo transaction.
        /// </summary>
        public void CancelUndoTransaction()
        {
            this.transactionTree.CancelUndoTransaction();
        }

        /// <summary>
        /// Ends an undo transaction scope.
        /// </summary>
        public void EndUndoTransaction()
        {
            this.transactionTree.EndUndoTransaction(this.AddUndoRedoActionInternal);
        }

        private void AddUndoRedoActionInternal(UndoRedoActionBase action)
        {
            this.undoStack.Push(action);
            // Any new recorded action discards the redo history.
            this.redoStack.Clear();

            this.RaiseUndoRedoStateChangedEvent();
        }

        private void RaiseUndoRedoStateChangedEvent()
        {
            EventHandler<UndoRedoStateChangedEventArgs> raiseEvent = this.UndoRedoStateChanged;
            if (raiseEvent != null)
            {
                // An empty stack yields an empty description, giving texts such as "Undo ".
                string undoDescription = this.undoStack.Count > 0 ? undoStack.Peek().Description : string.Empty;
                string redoDescription = this.redoStack.Count > 0 ? redoStack.Peek().Description : string.Empty;

                raiseEvent(this, new UndoRedoStateChangedEventArgs(undoDescription, redoDescription));
            }
        }

        private void ConfigureScriptLoggerAndBuilder(UndoRedoActionBase action)
        {
            action.ScriptLogger = this.scriptLogger;
            action.ScriptBuilder = this.scriptBuilder;
        }
    }
}
