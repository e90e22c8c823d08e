namespace GALDALOR.Nauticus.Hull.Basis.ResultDB
{
    /// <summary>
    /// Visibility of a result column; stored as an int in the ColumnVisible cell of metadata tables.
    /// </summary>
    public enum EnumColumnVisible
    {
        ShowOn = 0,
        ShowOff,
        Hidden,
        CanBeToggled,
        NeverVisible,
        // States the result tables of the cross-section commands use that no copy holds, numbered from 101.
        EColumnNeverVisibleInTable = 101,
        NoGraph = 102,
        REPORTONLY = 103,
        Required = 104,
    }
}
