namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// This enum defines selection states for an element in editor
    /// </summary>
    public enum SelectionStateEnum
    {
        /// <summary>Mouse is over the element</summary>
        MouseOver = 1,
        /// <summary>Mouse is not over the element</summary>
        MouseNotOver = 2
    }
}
