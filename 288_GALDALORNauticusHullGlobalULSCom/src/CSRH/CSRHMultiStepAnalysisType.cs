/*
 * Enumerates the damage states a multi-step analysis may run.
 */
namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.CSRH
{
    public enum CSRHMultiStepAnalysisType
    {
        Intact = 1,
        Collision = 2,
        Grounding = 3
    }
}
