/*
 * Builds and runs a data-flow graph of analysis tasks and results registered under one group in a
 * DataFlowService that the job owns. The job registers itself first. The root task takes the job
 * as its source, other tasks and results are linked to the sources callers pass, and each target
 * is linked to every result whatever order they arrive in. Run starts an update of the group, and
 * Clear swaps in a new service and re-registers the targets it keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class AnalysesJob : PluginModelBase
    {
        private List<AnalysisResult> _results = new List<AnalysisResult>();
        private AnalysisTask _rootAnalysisTask;
        private DataFlowService _service;
        private const string GroupName = "AnalysesGroup";
        /// <summary>
        /// AddTask and RegisterTask share this counter to make unique names; only Clear resets it,
        /// at the point where a new service is created.
        /// </summary>
        private int _taskCounter;
        private List<IDataFlowTarget> _targets = new List<IDataFlowTarget>();

        public AnalysesJob()
        {
            RegisterService();
        }

        private void RegisterService()
        {
            _service = new DataFlowService();
            _service.Register(GroupName, nameof(AnalysesJob), this);
        }

        public void AddTask(IDataFlowSource source, AnalysisTask analysisTask)
        {
            _service.Register(GroupName, "AnalysesTask" + _taskCounter++, analysisTask);
            analysisTask.AddReference(source);
        }

        public void RegisterTask(AnalysisTask analysisTask)
        {
            _service.Register(GroupName, "AnalysesTask" + _taskCounter++, analysisTask);
        }

        public void AddRootTask(AnalysisTask rootAnalysisTask)
        {
            _rootAnalysisTask = rootAnalysisTask;
            _service.Register(GroupName, "AnalysesTaskRoot", _rootAnalysisTask);
            _rootAnalysisTask.AddReference(this);
        }

        public void AddResult(IDataFlowSource source, AnalysisResult analysisResult)
        {
            // The name uses the count before the add, so the first result is AnalysesResult0.
            _service.Register(GroupName, "AnalysesResult" + _results.Count, analysisResult);
            analysisResult.AddReference(source);
            _results.Add(analysisResult);
            foreach (IDataFlowTarget target in _targets)
            {
                target.AddReference(analysisResult);
            }
        }

        public void AddTarget(IDataFlowTarget target)
        {
            if (!_targets.Contains(target))
            {
                // Registering clears the target's existing references, which is why a target
                // already in the list is skipped.
                _targets.Add(RegisteredTarget(target, _targets.Count()));
            }
        }

        private IDataFlowTarget RegisteredTarget(IDataFlowTarget target, int targetId)
        {
            target.DataFlowEntry.ClearReferences();
            target.DataFlowEntry.ClearTargetReferences();

            _service.Register(GroupName, "AnalysesTarget" + targetId, target);
            foreach (AnalysisResult result in _results)
            {
                target.AddReference(result);
            }

            return target;
        }

        public Task Run()
        {
            // Marks the job changed between BeginUpdate and UpdateAsync; the returned task
            // finishes when AwaitThisInstanceDataFlowUpdate returns on a pool thread.
            _service.BeginUpdate(GroupName);
            DataFlowEntry.NotifyChanged(this);
            _service.UpdateAsync(GroupName);
            return Task.Run(() =>
            {
                _service.AwaitThisInstanceDataFlowUpdate();
            });
        }

        /// <summary>
        /// Clear data in the analysis job.
        /// </summary>
        /// <param name="iAll">if true, complete reset of data. If false, data in tasks and data connections are cleared, but not results.</param>
        public void Clear(bool iAll = true)
        {
            _taskCounter = 0;
            if (iAll) _results = new List<AnalysisResult>();

            // The field keeps the root task, but its reference to the job is cleared and it is not
            // registered in the new service, so AddRootTask must be called again for it to take
            // part.
            _rootAnalysisTask?.DataFlowEntry.ClearReference(this);
            if (iAll) _rootAnalysisTask?.Clear();

            _service.UnRegister(this, GroupName);
            RegisterService();
            // Select passes each target with its index, so targets become AnalysesTarget0, 1 and
            // so on in list order, and are relinked to whichever results remain.
            _targets = _targets.Select(RegisteredTarget).ToList();
        }
    }
}
