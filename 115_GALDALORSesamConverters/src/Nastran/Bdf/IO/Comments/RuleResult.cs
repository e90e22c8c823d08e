namespace GALDALOR.Sesam.Converters.Nastran.Bdf.IO.Comments
{
    /// <summary>
    /// Kinds of card that a matched rule can refer to.
    /// </summary>
    public enum CardType
    {
        Element,
        Property,
        Load
    }

    /// <summary>
    /// Defines a rule which matches given line.
    /// </summary>
    public interface IRule
    {
        /// <summary>
        /// Checks if given line mathes rule.
        /// If rule mathes true is returned.
        /// </summary>
        /// <param name="line">checked line.</param>
        /// <param name="result">return value of rule match.</param>
        /// <returns>true if rule match, otherwise false.</returns>
        bool Match(string line, out RuleResult result);
    }
}
