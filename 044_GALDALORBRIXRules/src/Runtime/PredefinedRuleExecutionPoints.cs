/*
 * Names the stages of one rule's execution as string constants, each carrying a Description
 * attribute.
 */
using System.ComponentModel;

namespace GALDALOR.BRIX.Rules.Runtime {
    public static class PredefinedRuleExecutionPoints {
		/// <summary>
		/// The Begin and End values differ from their constant names, while the other four values
		/// equal their names.
		/// </summary>
		[Description("Beginning of execution of rule")]
        public const string BeginRuleExecution = "Begin";
		[Description("Execution of pre actions")]
        public const string PreActions = "PreActions";
		[Description("Execution of premise")]
        public const string Premise = "Premise";
		[Description("Execution of true actions")]
        public const string TrueActions = "TrueActions";
		[Description("Execution of false actions")]
        public const string FalseActions = "FalseActions";
		[Description("End of execution of rule")]
        public const string EndRuleExecution = "End";
    }
}
