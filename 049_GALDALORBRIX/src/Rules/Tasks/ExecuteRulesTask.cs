/*
 * Runs a set of rulesets against the data passed at execution, using the task's ExecutionOptions.
 * One class takes any object as data and the other is generic over the data type. Each constructor
 * creates default options, and a task whose Rules is null does nothing when executed.
 */
using System.Collections.Generic;
using Weldetec.TaskExecution;
using GALDALOR.Brix.Rules.Production;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Tasks {

    public class ExecuteRulesTask : ExecutableTaskBase {

        public ExecuteRulesTask ()
        {
            ExecutionOptions = new ExecutionOptions();
        }

        public ExecuteRulesTask (IEnumerable<IRuleset> rules) : this()
        {
            Rules = rules;
        }
        
        public IEnumerable<IRuleset> Rules { get; set; }

        public ExecutionOptions ExecutionOptions { get; set; }

        /// <summary>
        /// An empty Rules sequence is still passed to Ruleset.ExecuteRules; only null skips it.
        /// ExecutionOptions is passed as it is, even if it was set to null after construction.
        /// </summary>
        protected override void ExecuteTask (IScope scope, object context) 
        {
            if (Rules == null) {
                return;
            }

            Ruleset.ExecuteRules(Rules, context, ExecutionOptions);
        }
    }

    public class ExecuteRulesTask<TData> : ExecutableTaskBase<TData>
    {
        public ExecuteRulesTask()
        {
            ExecutionOptions = new ExecutionOptions();
        }

        public ExecuteRulesTask(IEnumerable<IRuleset> rules)
            : this()
        {
            Rules = rules;
        }

        public IEnumerable<IRuleset> Rules { get; set; }

        public ExecutionOptions ExecutionOptions { get; set; }

        protected override void ExecuteTask(IScope scope, TData context)
        {
            if (Rules == null)
            {
                return;
            }

            Ruleset.ExecuteRules(Rules, context, ExecutionOptions);
        }
    }
}
