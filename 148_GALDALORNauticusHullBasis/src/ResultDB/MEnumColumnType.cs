namespace GALDALOR.Nauticus.Hull.Basis.ResultDB
{
    /// <summary>
    /// Kind of a result column; stored as an int in the ColumnType cell of metadata tables.
    /// </summary>
    public enum MEnumColumnType
    {
        UserColumn = 0,
        xPos,
        XPos = xPos,
        Target,
        MinMax,
        String,
        Header,
        IDColumn,
        NormalColumn,
        PassFailColumn,
        RealColumn,
        IN,
        RS,
        ST,
        AxisX,
        Double,
        Index,
        Dummy,
        Numeric
    }
}
