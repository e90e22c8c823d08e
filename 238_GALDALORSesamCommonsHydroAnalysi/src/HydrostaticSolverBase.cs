namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Common base of the hydrostatic solvers (dynamic and compartment balance solvers).
    /// </summary>
    public abstract class HydrostaticSolverBase
    {
    }
}
