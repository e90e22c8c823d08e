namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Values are powers of two so one horizontal and one vertical choice can be combined, e.g.
    /// CenterX | Bottom is 9.
    /// </summary>
    public enum TextAdjustment
    {
        Normal = 0,
        CenterX = 1,
        Right = 2,
        CenterY = 4,
        Bottom = 8,
        /// <summary>Left-aligned: no horizontal bit, the same as Normal.</summary>
        Left = 0,
        /// <summary>No adjustment set (082's dialogs): the same as Normal.</summary>
        None = 0,
        Default = 0,
        /// <summary>Centred both ways.</summary>
        Middle = CenterX | CenterY,
    }
}
