using GALDALOR.Sesam.Commons.Hydro.Analysis;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

/// <summary>
/// Potential is the first member, so it is the default when a value is unset.
/// </summary>
public enum BalancingMethod
{
    /// <summary>
    /// Calculated by assuming equilibrium position
    /// </summary>
    Potential,

    /// <summary>
    /// Calculated by transient dynamic behavior and active controllers
    /// </summary>
    Dynamic
}
