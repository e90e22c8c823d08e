namespace GALDALOR.Commons.StructuralModel.UndoRedo
{
    /// <summary>
    /// What should be updated/updatd for a panel when it has been moved on the stack 
    /// </summary>
    public enum PanelUpdateTypeInUndoTransaction
    {
        /// <summary>
        /// None is the default, so by default nothing is rebuilt after an undo or redo move.
        /// </summary>
        None,
        BuildTopology,
        SetLastModified,
    }
}
