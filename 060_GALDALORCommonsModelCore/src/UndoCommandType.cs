namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// An enumeration indicating the type of command to append to the undo stack when an action is undone.
    /// </summary>
    /// <remarks>
    /// Some actions are atomic, and as such cannot be removed from the journal file. This makes removal unsupportive for tracking of journal information. An example
    /// of this would be deleting a connection which also removes a connected object.
    /// </remarks>
    public enum UndoCommandType
    {
        /// <summary>
        /// Indicates that the undo procedure should append the command to the undo stack.
        /// </summary>
        AppendCommand,

        /// <summary>
        /// Indicates that the undo procedure should remove the original command from the undo stack.
        /// </summary>
        RemoveCommand
    }
}
