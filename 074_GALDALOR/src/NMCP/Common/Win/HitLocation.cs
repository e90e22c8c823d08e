namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Listed row by row across a three by three grid, with Outside first as the value for a point
    /// outside the grid.
    /// </summary>
    public enum HitLocation { Outside, TopLeft, TopCenter, TopRight, CenterLeft, Inside, CenterRight, BottomLeft, BottomCenter, BottomRight };
}
