using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Service.UndoRedo
{
    /// <summary>
    /// Runs an action after an undo (runAfterUndo true) or after a redo (false). Placed first in
    /// a transaction it runs once the undo has restored everything; placed last, once the redo has.
    /// </summary>
    public class PostProcessingUndoRedoAction : UndoRedoActionBase
    {
        private readonly bool _runAfterUndo;
        private readonly Action _action;

        public PostProcessingUndoRedoAction(bool runAfterUndo, Action action)
        {
            _runAfterUndo = runAfterUndo;
            _action = action;
        }

        public override UndoRedoActionBase Do()
        {
            if (_runAfterUndo)
            {
                _action();
            }
            return new PostProcessingUndoRedoAction(!_runAfterUndo, _action);
        }
    }
}
