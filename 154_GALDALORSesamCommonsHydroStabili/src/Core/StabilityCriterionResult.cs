namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    public static class StabilityCriterionResult
    {
        /// <summary>
        /// The value of a criterion that could not be computed: its verdict stays unknown.
        /// </summary>
        public const double NO_VALUE = double.NaN;
    }
}
