namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Row index of a point in the upper and lower ice class waterline tables.
    /// </summary>
    public enum WaterlineIndexEnum
    {
        AFT = 0,
        MIDDLE = 1,
        FORWARD = 2
    }
}
