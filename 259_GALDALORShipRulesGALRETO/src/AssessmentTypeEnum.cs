namespace GALDALOR.ShipRules.GALRETO;

/// <summary>
/// Enumeration defining the assessment type applicable
/// for the rule checks
/// </summary>
public enum AssessmentTypeEnum
{
    /// <summary>
    /// Assessment type used for the rule checks.
    /// </summary>
    Life,

    Fatigue
}
