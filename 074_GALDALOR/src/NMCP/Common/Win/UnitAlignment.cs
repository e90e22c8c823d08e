namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Position of a unit label relative to its value, stepping clockwise from the right.
    /// </summary>
    public enum UnitAlignment
    {
        Right = 0,
        Above = 1,
        Left = 2,
        Below = 3,
        /// <summary>Label left where the designer put it (171's helix correction page).</summary>
        Center = 4,
    }
}
