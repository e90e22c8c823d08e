namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Defines a value used to indicate whether operations should be performed on the rows or columns of a table.
    /// </summary>
    public enum DimensionType
    {
        /// <summary>
        /// The operation performed should be relative to a column of a table.
        /// </summary>
        Columns,

        /// <summary>
        /// The operation performed should be relative to a row of a table.
        /// </summary>
        Rows,
    }
}
