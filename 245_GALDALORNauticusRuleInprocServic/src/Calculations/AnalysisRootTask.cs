/*
 * Acts as a do-nothing starting task of the analysis flow: PerformAction has no effect, and on
 * exception every cross-section analysis of the first source is marked failed.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.StructuralModel.Analyses;
using System.Linq;

namespace GALDALOR.Nauticus.RuleInprocService.Calculations
{
    public class AnalysisRootTask : AnalysisTask
    {
        public AnalysisRootTask()
        {
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }
        public override void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
            PerformAction(sourceArray);
            // If the first source is not a CrossSectionAnalysesTask, all statuses are left
            // unchanged.
            var analysesTask = sourceArray.FirstOrDefault() as CrossSectionAnalysesTask;
            if (analysesTask == null)
            {
                return;
            }

            foreach (var analysis in analysesTask.CrossSectionAnalyses.AsEnumerable())
            {
                analysis.AnalysisStatus = AnalysisStatusEnum.Failed;
            }
        }

        public override void Clear()
        {
        }
    }
}
