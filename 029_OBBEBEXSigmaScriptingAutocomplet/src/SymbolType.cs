namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    /// <summary>
    /// Type of completion element that is available.
    /// </summary>
    public enum SymbolType
    {
        /// <summary>
        /// Order defines the underlying values starting at zero, so reordering changes stored or
        /// compared numbers.
        /// </summary>
        Namespace,
        Type,
        Property,
        Field,
        Method,
        Variable,
        Keyword,
        Constructor
    }
}
