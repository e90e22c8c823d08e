namespace GALDALOR.ShipRules.GALRETO;

/// <summary>
/// Ka and Kb factors for both ends of a stiffener.
/// </summary>
public struct EndConnectionProperties
{
    /// <summary>
    /// Ka parameter at end A
    /// </summary>
    public double Ka_PointA;

    /// <summary>
    /// Kb parameter at end A
    /// </summary>
    public double Kb_PointA;

    /// <summary>
    /// Ka parameter at end B
    /// </summary>
    public double Ka_PointB;

    /// <summary>
    /// Kb parameter at end B
    /// </summary>
    public double Kb_PointB;
}
