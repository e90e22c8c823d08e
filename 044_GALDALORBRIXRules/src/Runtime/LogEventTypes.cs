/*
 * Categories for log entries, ranging from rule and rulebase events to errors and code generation.
 */
namespace GALDALOR.BRIX.Rules.Runtime {

    public enum LogEventTypes {OtherEvent, RuleEvent, RulebaseEvent, TableEvent, InterfaceEvent, InterfaceTypeEvent, Error, SemanticError, Code, CodeGeneration, VSIX, E_RulesObjModelError }

}
