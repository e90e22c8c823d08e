/*
 * Abstract data-flow node for an analysis step; AnalysesJob.Clear calls Clear on the root task.
 */
using GALDALOR.Commons.DataFlow;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public abstract class AnalysisTask : DataFlowSureceAndTarget
    {
        public abstract void Clear();

        protected AnalysisTask()
        {
        }
    }
}
