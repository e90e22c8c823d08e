/*
 * Lists three initial conditions for stability analysis, with Upright as the zero default.
 */
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

public enum StabilityAnalysisInitialCondition
{
    Upright,
    Equilibrium,
    LoadingCondition
}
