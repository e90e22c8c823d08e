using System;

namespace GALDALOR.NMCP.Common.Core.Interface
{
    /// <summary>
    /// This interface is responsible for recording and managing of the steps (new, crop...). This
    /// is a FIFO stack and the count of step is limited. There're some hooks in each steps
    /// implementation. When the step process is applied, a piece of data will be stored in the
    /// IUndoRedoStep instance.
    /// </summary>
    public interface IUndoRedoService
    {
        /// <summary>
        /// Performs the action and records it for undo.
        /// </summary>
        void TakeAction(IUndoRedoAction action);

        /// <summary>
        /// Records the action without performing it.
        /// </summary>
        void AddUndoRedoAction(IUndoRedoAction action);

        bool CanUndo();
        bool CanRedo();

        void Undo();

        void Redo();

        /// <summary>
        /// Actions between this call and EndTransaction are grouped together.
        /// </summary>
        void BegineTransaction();

        void EndTransaction();

        /// <summary>
        /// While set, actions are not recorded.
        /// </summary>
        bool Suppress
        {
            get;
            set;
        }

        void Clear();

        event EventHandler StackChanged;
    }

}
