namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Describes an class that is undo-able.
    /// </summary>
    public interface IUndoableObject
    {
        /// <summary>
        /// Gets the undo redo service.
        /// </summary>
        /// <returns>The <see cref="IUndoRedoService"/> associated with the object.</returns>
        IUndoRedoService GetUndoRedoService();
    }
}
