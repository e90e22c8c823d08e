namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines how selection should be done
    /// </summary>
    public enum SelectionModifier
    {
        /// <summary>
        /// Set selection (i.e. selection = ...)
        /// </summary>
        Set,
        /// <summary>
        /// Adds a selection (i.e. selection += ...)
        /// </summary>
        Add,
        /// <summary>
        /// Subtracts a selection (i.e. selection -= ...)
        /// </summary>
        Subtract,
        /// <summary>
        /// Selection toggle (i.e. selected = !selected)
        /// </summary>
        Toggle
    }
}
