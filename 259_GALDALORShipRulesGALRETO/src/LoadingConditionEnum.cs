namespace GALDALOR.ShipRules.GALRETO;

/// <summary>
/// Enumeration defining the applicable loading conditions
/// for bulk carrier rule checks. 
/// </summary>
public enum LoadingConditionEnum
{
    /// <summary>
    /// Loading conditions used in the bulk carrier rule checks.
    /// </summary>
    FullLoad,

    Ballast,

    HeavyBallast,

    Homogenous,

    Alternate
}
