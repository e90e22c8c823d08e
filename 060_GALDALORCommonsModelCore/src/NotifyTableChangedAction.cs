namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// NotifyTableChanged action
    /// </summary>
    public enum NotifyTableChangedAction
    {
        /// <summary>
        /// Add row.
        /// </summary>
        AddRow,

        /// <summary>
        /// Remove row.
        /// </summary>
        RemoveRow,

        /// <summary>
        /// Add column.
        /// </summary>
        AddColumn,

        /// <summary>
        /// Remove column.
        /// </summary>
        RemoveColumn,

        /// <summary>
        /// Reset.
        /// </summary>
        Reset,

        /// <summary>
        /// Replace current element.
        /// </summary>
        ReplaceElement
    }
}
