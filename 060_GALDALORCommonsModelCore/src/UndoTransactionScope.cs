/*
 * Ties an undo transaction on an IUndoRedoService to a using block. Creating the scope locks the
 * service with Monitor and begins a transaction. Complete ends the transaction. Dispose cancels it
 * if Complete was not reached and the service still reports an open transaction, then releases the
 * lock. A null service makes every step a no-op.
 */
namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Linq.Expressions;
    using System.Threading;

    public sealed class UndoTransactionScope : IDisposable
    {
        private readonly IUndoRedoService undoRedoService;
        #region Constructors

        /// <summary>
        /// Chains to the expression overload with a null expression, so UndoRedoService builds its
        /// composite action from a null command and a null description.
        /// </summary>
        public UndoTransactionScope(IUndoRedoService undoRedoService)
            : this(undoRedoService, null)
        {
        }

        public UndoTransactionScope(IUndoRedoService undoRedoService, string command, string description)
        {
            this.undoRedoService = undoRedoService;
            this.InitializeScope(command, description);
        }

        internal UndoTransactionScope(IUndoRedoService undoRedoService, Expression<Action> containingMethod)
        {
            this.undoRedoService = undoRedoService;
            this.InitializeScope(containingMethod);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="UndoTransactionScope"/> is completed.
        /// </summary>
        /// <value><c>true</c> if completed; otherwise, <c>false</c>.</value>
        public bool IsCompleted { get; private set; }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Completes the current undo scope.
        /// </summary>
        public void Complete()
        {
            if (this.undoRedoService != null)
            {
                // Setting IsCompleted after ending the transaction lets Dispose skip the cancel
                // path.
                this.undoRedoService.EndUndoTransaction();
                this.IsCompleted = true;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // An exception thrown before Complete ends up here, so the open transaction is
            // cancelled rather than left open.
            if (!(IsCompleted) && (undoRedoService != null) && (undoRedoService.IsInUndoTransactionScope))
            {
                this.undoRedoService.CancelUndoTransaction();
            }

            if (this.undoRedoService != null)
            {
                // Monitor.Exit must run on the thread that entered the lock, so the scope must be
                // disposed on the thread that created it.
                System.Threading.Monitor.Exit(this.undoRedoService);
            }
        }

        private void InitializeScope(string command, string description)
        {
            if (this.undoRedoService != null)
            {
                // The lock is taken before the transaction begins. Because it is reentrant, the
                // same thread can nest scopes.
                System.Threading.Monitor.Enter(this.undoRedoService);
                this.undoRedoService.BeginUndoTransaction(new UndoDescription(command, description));
            }
        }

        private void InitializeScope(Expression<Action> containingMethod)
        {
            if (this.undoRedoService != null)
            {
                System.Threading.Monitor.Enter(this.undoRedoService);
                this.undoRedoService.BeginUndoTransaction(new UndoDescription(containingMethod));
            }
        }

        #endregion Methods
    }
}
