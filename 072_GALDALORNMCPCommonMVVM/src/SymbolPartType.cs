namespace GALDALOR.NMCP.Common.MVVM
{
    /// <summary>
    /// How the second part of a symbol is written after the first.
    /// </summary>
    public enum SymbolPartType
    {
        None,
        Subscript,
        Superscript
    }
}
