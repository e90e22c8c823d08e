namespace GALDALOR.Commons.ModelCore
{
    using System.Collections.Generic;
    using System.Threading;

    public class UndoRedoService : IUndoRedoService
    {
        private readonly IScriptBuilder scriptBuilder;
        private readonly IJournalService journalService;
        /// <summary>
        /// The last action undone sits on top; cleared whenever a new action is recorded.
        /// </summary>
        private readonly Stack<UndoRedoActionBase> redoStack;
        private readonly TransactionTree transactionTree;
        private readonly Stack<UndoRedoActionBase> undoStack;
        /// <summary>
        /// A count, not a flag, so nested suspensions each need their own EndSuspend before
        /// recording resumes.
        /// </summary>
        private int suspensionCounter;

        public UndoRedoService(IScriptBuilder scriptBuilder, IJournalService journalService)
        {
            this.scriptBuilder = scriptBuilder;
            this.journalService = journalService;
            this.undoStack = new Stack<UndoRedoActionBase>();
            this.redoStack = new Stack<UndoRedoActionBase>();
            this.transactionTree = new TransactionTree();
            this.UndoCommandType = UndoCommandType.AppendCommand;
        }

        /// <summary>
        ///   Gets a value indicating whether this instance is in undo transaction scope.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is in undo scope; otherwise, <c>false</c>.
        /// </value>
        public bool IsInUndoTransactionScope
        {
            get
            {
                return transactionTree.IsInUndoTransactionScope;
            }
        }

        /// <summary>
        ///   Gets a value indicating whether this instance is suspended.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is suspended; otherwise, <c>false</c>.
        /// </value>
        public bool IsSuspended
        {
            get
            {
                return suspensionCounter > 0;
            }
        }

        public IModifiableObject Modifiable { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is in the undo scope of the UndoRedoService (that is, invoking undo actions as part of the undo command of another transaction).
        /// </summary>
        /// <value><c>true</c> if this instance is in undo scope; otherwise, <c>false</c>.</value>
        public bool IsInUndoScope { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is in the redo scope of the UndoRedoService (that is, invoking redo actions as part of the redo command of another transaction).
        /// </summary>
        /// <value><c>true</c> if this instance is in redo scope; otherwise, <c>false</c>.</value>
        public bool IsInRedoScope { get; private set; }

        /// <summary>
        /// Gets or sets the undo command type.
        /// </summary>
        /// <value>The undo command type.</value>
        protected UndoCommandType UndoCommandType { get; set; }

        /// <summary>
        ///   Adds the undo/redo action to the appropriate scope.
        /// </summary>
        /// <param name = "action">The action.</param>
        public void AddUndoRedoAction(UndoRedoActionBase action)
        {
            if (IsSuspended)
            {
                return;
            }

            // Wraps the action while the model is still unmodified, so undoing back to this point
            // can bring back the unmodified state.
            if (this.Modifiable != null && !this.Modifiable.IsModified)
            {
                action = new NotModifiedUndoRedoAction(
                    this.Modifiable, 
                    action);
            }

            // If we are not currently in a transaction create a dummy one, add the action and commit it.
            if (!IsInUndoTransactionScope)
            {
                // Outside a transaction the action is journalled right away and becomes its own
                // undo step.
                ConfigureScriptBuilderAndJournalService(action);

                action.AppendCommand();

                AddUndoRedoActionInternal(action);
            }
            else
            {
                ConfigureScriptBuilderAndJournalService(action);

                // Inside a transaction the action is held by the open transaction and reaches the
                // undo stack only when that transaction ends.
                transactionTree.AddUndoRedoAction(action);
            }
        }

        public void BeginSuspend()
        {
            // Interlocked keeps the counter consistent when threads suspend and resume at the same
            // time.
            Interlocked.Add(ref this.suspensionCounter, 1);
        }

        /// <summary>
        ///   Begins the undo scope.
        /// </summary>
        public void BeginUndoTransaction(UndoDescription undoDescription)
        {
            CompositeUndoRedoAction action;

            if (undoDescription != null)
            {
                // An expression description takes precedence over the command and description
                // strings.
                if (undoDescription.MethodCallExpression != null)
                {
                    action = new CompositeUndoRedoAction(undoDescription.MethodCallExpression);
                }
                else
                {
                    string command = undoDescription.Command;
                    string description = undoDescription.Description;

                    action = new CompositeUndoRedoAction(command, description);
                }
            }
            else
            {
                action = new CompositeUndoRedoAction();
            }

            ConfigureScriptBuilderAndJournalService(action);

            transactionTree.BeginUndoTransaction(action);
        }

        public void BeginUndoTransaction()
        {
            this.BeginUndoTransaction(null);
        }

        public bool CanRedo()
        {
            return this.redoStack.Count > 0;
        }

        public bool CanUndo()
        {
            return this.undoStack.Count > 0;
        }

        /// <summary>
        ///   Cancels the undo scope.
        /// </summary>
        public void CancelUndoTransaction()
        {
            // Recording is suspended while the transaction is cancelled, so actions run by the
            // cancel are not recorded as new undo steps.
            this.BeginSuspend();
            try
            {
                transactionTree.CancelUndoTransaction();
            }
            finally
            {
                this.EndSuspend();
            }
        }

        public void Clear()
        {
            // Modifiable is dropped too, so later actions are not wrapped as not-modified until it
            // is set again.
            this.undoStack.Clear();
            this.redoStack.Clear();
            this.Modifiable = null;
        }

        public void EndSuspend()
        {
            Interlocked.Add(ref this.suspensionCounter, -1);
        }

        /// <summary>
        ///   Ends the undo scope.
        /// </summary>
        public void EndUndoTransaction()
        {
            transactionTree.EndUndoTransaction(AddUndoRedoActionInternal);
        }
        
        public void Redo()
        {
            if (!this.CanRedo())
            {
                return;
            }

            if (this.IsSuspended)
            {
                return;
            }
            
            // Redo is refused while a transaction is open, so the stacks are left alone until it
            // ends.
            if (this.IsInUndoTransactionScope)
            {
                return;
            }

            this.IsInRedoScope = true;

            try
            {
                // Suspended so the changes made by replaying the action are not recorded as new
                // actions, which would clear the redo stack.
                using (var suspensionScope = new UndoSuspensionScope(this))
                {
                    UndoRedoActionBase redoAction = this.redoStack.Pop();
                    // Do returns the inverse action, which becomes the next undo step.
                    UndoRedoActionBase undoRedoAction = redoAction.Do();

                    ConfigureScriptBuilderAndJournalService(undoRedoAction);

                    undoRedoAction.AppendCommand();

                    // Save any effect from executing the redo action...
                    this.undoStack.Push(undoRedoAction);
                }
            }
            finally
            {
                this.IsInRedoScope = false;
            }
        }

        public void Undo()
        {
            if (!this.CanUndo())
            {
                return;
            }
            
            if (this.IsSuspended)
            {
                return;
            }
            
            if (this.IsInUndoTransactionScope)
            {
                return;
            }

            this.IsInUndoScope = true;

            try
            {
                using (var suspensionScope = new UndoSuspensionScope(this))
                {
                    var undoAction = this.undoStack.Pop();

                    // Perform the undo (capturing any redo effects produced)...
                    var redoAction = undoAction.Do();

                    // RemoveCommand takes the original command out of the journal; the default
                    // instead appends the inverse command.
                    if (this.UndoCommandType == UndoCommandType.RemoveCommand)
                    {
                        ConfigureScriptBuilderAndJournalService(undoAction);
                        undoAction.RemoveCommand();
                    }
                    else
                    {
                        ConfigureScriptBuilderAndJournalService(redoAction);
                        redoAction.AppendCommand();
                    }

                    this.redoStack.Push(redoAction);
                }
            }
            finally
            {
                this.IsInUndoScope = false;
            }
        }

        private void AddUndoRedoActionInternal(UndoRedoActionBase action)
        {
            // A transaction ended while suspended is dropped, not pushed.
            if (IsSuspended)
            {
                return;
            }

            // Add the atomic command to the current top composite...
            undoStack.Push(action);
            // Any new step invalidates the redo history.
            redoStack.Clear();
        }

        private void ConfigureScriptBuilderAndJournalService(UndoRedoActionBase action)
        {
            // Runs before any action can append or remove a command.
            action.ScriptBuilder = scriptBuilder;
            action.JournalService = journalService;
        }
    }
}
