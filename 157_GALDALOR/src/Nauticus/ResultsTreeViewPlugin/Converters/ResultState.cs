namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Converters
{
    /// <summary>
    /// The state of the result.
    /// </summary>
    public enum ResultState
    {
        /// <summary>
        /// The default value, used before any result state has been assigned.
        /// </summary>
        NotSet,
        Ok,
        NotOk,
        Requirement,
    }
}
