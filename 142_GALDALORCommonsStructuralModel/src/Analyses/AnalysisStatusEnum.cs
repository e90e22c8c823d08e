/*
 * Lifecycle states of an analysis; NotCurrentlyInScope is -1, so the default value is NotRun.
 */
namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public enum AnalysisStatusEnum
    {
        NotCurrentlyInScope = -1,
        NotRun = 0,
        Successful = 1,
        Failed = 2,
        Outdated = 3,
        Waiting = 4,
        Running = 5
    }
}
