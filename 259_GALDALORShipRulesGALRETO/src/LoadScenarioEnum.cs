namespace GALDALOR.ShipRules.GALRETO;

/// <summary>
/// Enumeration defining the applicable loading scenarios
/// for bulk carrier rule checks
/// </summary>
public enum LoadScenarioEnum
{
    /// <summary>
    /// Explicit values from 1; no member maps to zero.
    /// </summary>
    Harbour = 1,
    Seagoing = 2,
    BallastWaterExchange = 3,
    Flooded = 4
}
