namespace GALDALOR.ShipRules.GALRETO;

/// <summary>
/// Model to hold the effective spans of a stiffener
/// </summary>
public struct EffectiveSpans
{
    /// <summary>
    /// Effective span for bending assessment in mm
    /// </summary>
    public double BendingSpan;

    /// <summary>
    /// Effective length with hard toe at end A
    /// </summary>
    public double Xe_HS1;

    /// <summary>
    /// Effective length with hard toe at end B
    /// </summary>
    public double Xe_HS2;

    /// <summary>
    /// Effective span for shear assessment in mm
    /// </summary>
    public double ShearSpan;
}
