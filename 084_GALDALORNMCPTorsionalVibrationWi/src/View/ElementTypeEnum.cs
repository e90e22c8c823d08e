namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// Element type in drawingsss
    /// </summary>
    public enum ElementTypeEnum
    {
        /// <summary>Element is node</summary>
        Node = 1,
        /// <summary>Element is link</summary>
        Link = 2,
        /// <summary>Element is group</summary>
        Group = 3,
        /// <summary>Element is none</summary>
        None = 4
    }
}
