namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines where the text will be put on the screen in regards to the text orientation and extents
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>
        /// Vertical Alignment of the text is at the top of the text extents
        /// </summary>
        Top,
        /// <summary>
        /// Vertical Alignment of the text is at the center of the text extents
        /// </summary>
        Center,
        /// <summary>
        /// Vertical Alignment of the text is at the bottom of the text extents
        /// </summary>
        Bottom,
    }
}
