namespace GALDALOR.Nauticus.Hull.Basis.ResultDB
{
    /// <summary>
    /// Kind of a result column; stored as an int in the ColumnType cell of metadata tables.
    /// </summary>
    public enum MEnumColumnType
    {
        UserColumn = 0,
        xPos,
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
        Numeric,
        // Kinds the result tables of the cross-section commands use that no copy holds, numbered from 101.
        Computed = 101,
        ENumberOfDecimals = 102,
        ENumberOfDecimalsIntegerColor = 103,
        ENumberOfDecimalsIntegerUseParentColoring = 104,
        INFO = 105,
        In = 106,
        NonGraph = 107,
        None = 108,
        OUTCOME = 109,
        REQ_TARGET = 110,
        STATUS = 111,
        SUM = 112,
        TargetInOut = 113,
        TargetValue = 114,
        Value = 115,
        X_POS_OUTCOME = 116,
    }
}
