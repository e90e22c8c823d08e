namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    ///   Defines an action that can be either undone or redone.
    /// </summary>
    public interface IUndoRedoAction
    {
        #region Methods

        /// <summary>
        ///   Performs the specified action returning the inverse action/redo action.
        /// </summary>
        /// <returns></returns>
        IUndoRedoAction Do();

        #endregion Methods
    }
}
