/*
 * Declares undo and redo stacks with transaction grouping and suspension. UndoRedoService records
 * actions, groups those added between BeginUndoTransaction and EndUndoTransaction, and ignores
 * actions while suspended.
 */
namespace GALDALOR.Commons.ModelCore
{
    public interface IUndoRedoService
    {
        bool IsInUndoScope { get; }
        bool IsInRedoScope { get; }
        bool IsInUndoTransactionScope { get; }
        bool IsSuspended { get; }


        void AddUndoRedoAction(UndoRedoActionBase action);

        void BeginSuspend();

        void BeginUndoTransaction(UndoDescription undoDescription);
        void BeginUndoTransaction();

        bool CanRedo();
        bool CanUndo();

        void CancelUndoTransaction();

        void Clear();

        void EndSuspend();

        void EndUndoTransaction();

        void Redo();

        void Undo();
    }
}
