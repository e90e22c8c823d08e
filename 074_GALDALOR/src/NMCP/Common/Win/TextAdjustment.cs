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
    }
}
