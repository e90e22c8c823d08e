namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Type of tag found in the rule
    /// </summary>
    public enum EnumTagType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// A C# keyword
        /// </summary>
        Keyword,
        /// <summary>
        /// A rule defined variable
        /// </summary>
        Variable,
        /// <summary>
        /// A comment field
        /// </summary>
        Comment
    }
}
