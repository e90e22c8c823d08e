/*
 * Wraps another undo/redo action and carries a modified flag along with it. Do runs the wrapped
 * action, forces IsModified to the stored flag, and returns a new wrapper around the inverse that
 * holds the flag seen before the run. So undoing the first edit on a clean model leaves IsModified
 * false, and redoing it sets it true again. Journal and script settings are pushed to the wrapped
 * action before each call.
 */
namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Wraps an action recorded while the model was unmodified, so that undoing it marks the
    /// model unmodified again. Its inverse restores the modified state that was current before.
    /// </summary>
    public class NotModifiedUndoRedoAction : UndoRedoActionBase
    {
        private readonly IModifiableObject modifiable;
        private readonly UndoRedoActionBase action;
        private readonly bool isModified;

        public NotModifiedUndoRedoAction(IModifiableObject modifiable, UndoRedoActionBase action)
            : this(modifiable, action, false)
        {
        }

        private NotModifiedUndoRedoAction(IModifiableObject modifiable, UndoRedoActionBase action, bool isModified)
        {
            this.modifiable = modifiable;
            this.action = action;
            this.isModified = isModified;
        }

        public override UndoRedoActionBase Do()
        {
            // Read before the wrapped action runs, since that action may change IsModified itself.
            bool wasModified = modifiable.IsModified;
            // Lets the wrapped action write its journal and script through the services this
            // wrapper was given.
            Configure();
            var inverse = action.Do();
            // Applied after the wrapped action, overriding whatever flag that action left.
            modifiable.IsModified = isModified;
            return new NotModifiedUndoRedoAction(modifiable, inverse, wasModified);
        }

        public override void RemoveCommand()
        {
            Configure();
            action.RemoveCommand();
        }

        protected internal override void AppendCommand()
        {
            Configure();
            action.AppendCommand();
        }

        protected internal override string GetCommand()
        {
            Configure();
            return action.Command;
        }

        protected internal override string GetDescription()
        {
            return action.Description;
        }

        private void Configure()
        {
            action.JournalService = JournalService;
            action.ScriptBuilder = ScriptBuilder;
        }
    }
}
