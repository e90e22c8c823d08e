/*
 * Runs this composite task's child tasks through a RuleServiceClient on the server named by
 * ServerName, which is localhost unless set. Afterwards it writes the variables the service
 * produced back into the caller's context.
 */
using System;
using Weldetec.TaskExecution;

namespace GALDALOR.ShipRules.Common
{
    public class RunOnServer : CompositeTask
    {
        private bool _inSequence = true;
        private string _serverName = "localhost";

        public bool InSequence
        {
            get { return _inSequence; }
            set { _inSequence = value; }
        }

        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        public override void Execute(IExecutionContext context)
        {
            RuleServiceClient ruleServiceClient = new RuleServiceClient();
            // The service gets a copy of the caller's context before the tasks are copied and the
            // run starts.
            ruleServiceClient.RuleService.SetContextCopy(context, true);
            ruleServiceClient.CopyTasksFromComposite(this);
            ruleServiceClient.RunRuleService(false, true, ServerName);

            try
            {
                // Copied-back variables overwrite entries of the same name in context. Any
                // exception during this copy-back, such as a failed cast of the service context,
                // is swallowed so that Execute still returns normally.
                var newVariables = ((BasicTaskExecutionContext)(object)ruleServiceClient.RuleService.TaskExecutionContext).Variables;
                if (newVariables != null)
                {
                    foreach (var variable in newVariables)
                    {
                        context[variable.Name] = variable.Value;
                    }
                }
            }
            catch (Exception)
            {}
        }
    }
}
