namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    /// <summary>
    /// Represents a undo\redo action that only performs scripting operations.
    /// </summary>
    public class ScriptOnlyUndoRedoAction : UndoRedoActionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptOnlyUndoRedoAction"/> class.
        /// </summary>
        /// <param name="command">The script command.</param>
        public ScriptOnlyUndoRedoAction(string command)
            : base(command, string.Empty)
        {
        }

        /// <summary>
        /// Not used directly by the client.
        /// </summary>
        protected override void UndoCore()
        {
            // Do Nothing
        }

        /// <summary>
        /// Not used directly by the client.
        /// </summary>
        protected override void RedoCore()
        {
            // Do Nothing
        }
    }
}
