namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines the type of horizontal alignment
    /// </summary>
    public enum HorizontalAlignment
    {
        /// <summary>
        /// Left alignment (i.e. from left to right)
        /// </summary>
        Left,
        /// <summary>
        /// Center alignment, spanning from the center to the left and to the right
        /// </summary>
        Center,
        /// <summary>
        /// Right alignment (i.e. from right to left)
        /// </summary>
        Right
    }
}
