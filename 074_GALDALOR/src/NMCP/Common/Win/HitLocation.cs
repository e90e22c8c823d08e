namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Listed row by row across a three by three grid, with Outside first as the value for a point
    /// outside the grid.
    /// </summary>
    public enum HitLocation { Outside, TopLeft, TopCenter, TopRight, CenterLeft, Inside, CenterRight, BottomLeft, BottomCenter, BottomRight,
        // 082's DrawingHotSpot: over a node's left handle, over its body, or no node.
        Left = 10, Top = 11, NONE = Outside };
}
