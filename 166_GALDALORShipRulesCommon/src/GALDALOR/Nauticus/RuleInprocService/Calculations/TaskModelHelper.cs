/*
 * Runs a task model with an error-collecting rule service appended to its parameters, then merges
 * the collected errors into the caller's log.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Services;
using System.Linq;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.RuleInprocService.Calculations
{
    public class TaskModelHelper
    {
        public static bool RunTaskModel(RuleInprocClient ruleClient, string entryTask, object[] parameters, MessageLog messageLog)
        {
            var ruleServiceWithNewErrorList = new RuleServiceWithNewErrorList(ruleClient.RuleService);
            parameters = parameters.Concat(new object[] { ruleServiceWithNewErrorList }).ToArray();
            var res = ruleClient.RunTaskModel(entryTask, parameters);
            
            messageLog.AddRange(ruleServiceWithNewErrorList.ErrorList);
            // Success needs both the run's own result and an error list without errors.
            return ruleServiceWithNewErrorList.ErrorList.IsNoErrors() && res;
        }
    }
}
