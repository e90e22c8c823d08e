/*
 * Names the three states a rule execution can report.
 */
namespace GALDALOR.BRIX.Rules.Runtime {

    public enum RuleExecutionState {Idle, Executing, Breaked}

}
