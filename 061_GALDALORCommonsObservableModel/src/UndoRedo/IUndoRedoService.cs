/*
 * Declares an undo/redo history of UndoRedoActionBase entries that can be suspended and reset.
 * Actions can be grouped into transactions that are ended or cancelled, and UndoRedoStateChanged
 * reports changes to the history's state.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    public interface IUndoRedoService
    {
        void AddUndoRedoAction(UndoRedoActionBase action);

        Boolean IsSuspended { get; }

        Boolean IsInUndoTransactionScope { get; }

        IEnumerable<UndoRedoActionBase> UndoActions { get; }

        IEnumerable<UndoRedoActionBase> RedoActions { get; }

        /// <summary>
        /// Pairs with EndSuspend; IsSuspended reports whether a suspension is in effect.
        /// </summary>
        void BeginSuspend();
        
        void EndSuspend();

        Boolean CanUndo();
        Boolean CanRedo();

        void Undo();
        void Redo();

        void Reset();

        /// <summary>
        /// Pairs with EndUndoTransaction or CancelUndoTransaction, and IsInUndoTransactionScope
        /// reports whether a transaction is open.
        /// </summary>
        void BeginUndoTransaction(UndoDescription transactionDescription);
        void BeginUndoTransaction();

        void CancelUndoTransaction();

        void EndUndoTransaction();

        event EventHandler<UndoRedoStateChangedEventArgs> UndoRedoStateChanged;
    }
}
