/*
 * Runs a caller-supplied delegate for undo and another for redo; a null delegate makes that
 * direction do nothing.
 */
using System;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    public class DelegateUndoRedoAction : UndoRedoActionBase
    {
        private readonly Action undoAction;
        private readonly Action redoAction;

        /// <summary>
        /// Without a command or description, both properties stay null unless the base class gets
        /// them some other way, so nothing is written to the script.
        /// </summary>
        public DelegateUndoRedoAction(Action undoAction, Action redoAction) :
            this(null, null, undoAction, redoAction)
        { }

        public DelegateUndoRedoAction(string command, string description, Action undoAction, Action redoAction) :
            base(command, description)
        {
            this.undoAction = undoAction;
            this.redoAction = redoAction;
        }

        protected override void UndoCore()
        {
            if (undoAction != null)
            {
                undoAction();
            }
        }

        protected override void RedoCore()
        {
            if (redoAction != null)
            {
                redoAction();
            }
        }
    }
}
