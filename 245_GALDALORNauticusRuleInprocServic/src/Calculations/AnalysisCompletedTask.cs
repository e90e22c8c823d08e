/*
 * Forwards the messages logged by upstream data-flow sources to the current plugin workspace and
 * to the log. When the flow has failed, it also marks the analyses of the first source as failed.
 * PerformAction walks every source's message log. PerformActionOnException runs that same
 * forwarding first and only then changes analysis statuses. The workspace is looked up in the
 * service container on each call and may be absent, in which case only logging happens.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.RuleInprocService.Calculations
{
    public class AnalysisCompletedTask : AnalysisTask
    {
        /// <summary>
        /// The results object must be non-null; it is stored here and released by Clear.
        /// </summary>
        public AnalysisCompletedTask(IResults results)
        {
            if (results == null)
            {
                throw new ArgumentNullException(nameof(results));
            }
            _results = results;
        }
        private IResults _results;

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            var pluginworkspace = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>().CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
            // Null sources and sources without a data-flow entry are skipped.
            foreach (var source in sourceArray)
            {
                if (source?.DataFlowEntry != null)
                {
                    foreach (Common.Message msg in source.DataFlowEntry.MessageLog)
                    {
                        // A blank description adds only the text; otherwise the workspace entry
                        // reads text, colon, description, always under the "Rule Calculations"
                        // category.
                        if (string.IsNullOrWhiteSpace(msg.Description))
                        {
                            pluginworkspace?.AddMessage(msg.Type, "Rule Calculations", msg.Text, msg.RelatedException, msg.ReferenceObject);
                        }                        
                        else
                        {
                            pluginworkspace?.AddMessage(msg.Type, "Rule Calculations", msg.Text + ": " + msg.Description, msg.RelatedException, msg.ReferenceObject);
                        }

                        // Independently of the workspace, errors go to the log service and every
                        // other message type goes to the console.
                        if (msg.Type == Common.MessageType.Error)
                        {
                            GALDALOR.Commons.Plugin.Service.LogService.Error(msg.Text + ": " + msg.Description, true, true);
                        }
                        else
                        {
                            System.Console.WriteLine(msg.Text + ": " + msg.Description);
                        }
                    }
                }
            }
            // Raised once after all sources are processed, not once per message.
            pluginworkspace?.NotifyMessageListChanged();
        }

        public override void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
            PerformAction(sourceArray);
            // Only the first source is inspected, and it is cast to each task type in turn; every
            // analysis of a matching task gets Failed status.
            var analysesTask = sourceArray.FirstOrDefault() as CrossSectionAnalysesTask;
            if (analysesTask != null)
            {
                foreach (var analysis in analysesTask.CrossSectionAnalyses.AsEnumerable())
                {
                    analysis.AnalysisStatus = AnalysisStatusEnum.Failed;
                }
            }
            var analysesTask2 = sourceArray.FirstOrDefault() as TransverseBulkheadAnalysesTask;
            if (analysesTask2 == null)
            {
                return;
            }

            foreach (var analysis in analysesTask2.TransverseBulkheadAnalyses.AsEnumerable())
            {
                analysis.AnalysisStatus = AnalysisStatusEnum.Failed;
            }
        }

        public override void Clear()
        {
            _results = null;
        }
    }
}
