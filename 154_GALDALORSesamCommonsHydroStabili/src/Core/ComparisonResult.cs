namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// Verdict of a criterion: a rule fails only on Bad.
    /// </summary>
    public enum ComparisonResult
    {
        Unknown,
        Good,
        Bad,
        Neutral
    }
}
