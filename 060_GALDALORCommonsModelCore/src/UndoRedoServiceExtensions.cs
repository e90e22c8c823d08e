namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Undo transactions begun with the command (and description) given as text.
    /// </summary>
    public static class UndoRedoServiceExtensions
    {
        public static void BeginUndoTransaction(this IUndoRedoService source, string command, string description = null)
        {
            source.BeginUndoTransaction(new UndoDescription(command, description ?? string.Empty));
        }
    }
}
