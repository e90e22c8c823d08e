namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// Helpers that record computed values on a criterion.
    /// </summary>
    public static class StabilityCriterionExtensions
    {
        /// <summary>
        /// Add an value to a criterion.
        /// </summary>
        public static void RecordValue(this IStabilityCriterion criterion, VariableDefinition variable, double value, string quantityType)
        {
        }
        
        /// <summary>
        /// Add an angle to a criterion.
        /// </summary>
        public static void RecordAngle(this IStabilityCriterion criterion, VariableDefinition variable, double angle)
        {
        }
    }
}
