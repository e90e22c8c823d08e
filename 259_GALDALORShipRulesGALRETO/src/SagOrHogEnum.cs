namespace GALDALOR.ShipRules.GALRETO;

/// <summary>
/// Enumeration defining the bending related to sagging or hogging
/// of a bulk carrier
/// </summary>
public enum SagOrHogEnum
{
    /// <summary>
    /// Sagging or hogging bending of the hull girder.
    /// </summary>
    Sagging,

    Hogging
}
