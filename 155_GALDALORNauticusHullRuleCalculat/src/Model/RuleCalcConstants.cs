namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Unit factors of the rule calculations.
    /// </summary>
    public static class RuleCalcConstants
    {
        public const double m_to_mm = 1000.0;
    }
}
