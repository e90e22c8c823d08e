/*
 * Looks up rule clients by category and edition and returns them as task model runners, evicting
 * and reloading a cached client once when it is not a runner.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.RuleInprocService.Clients
{
    public class TaskModelRunnerProvider: ITaskModelRunnerProvider
    {
        private readonly ClientProvider _clientProvider;

        public TaskModelRunnerProvider(ClientProvider clientProvider)
        {
            _clientProvider = clientProvider;
        }

        /// <summary>
        /// Get the client (TaskModelRunner)
        /// </summary>
        public ITaskModelRunner GetTaskModelRunner(RuleCategories ruleCategory, int ruleEdition)
        {
            var provider = _clientProvider.GetClient(ruleCategory, ruleEdition);
            var taskModelRunner = provider as ITaskModelRunner;
            

            // Retries only when a non-runner client was found and removed from the cache.
            // Otherwise, or if the reloaded client is still not a runner, null is returned.
            if (taskModelRunner == null && provider != null &&
                _clientProvider.RemoveClientFromCache(provider))
                taskModelRunner = _clientProvider.GetClient(ruleCategory, ruleEdition) as ITaskModelRunner;

            return taskModelRunner;
        }
    }
}
