/*
 * Declares debugger control over rule execution. Breakpoints are listed, set and removed, each
 * addressed by rulebase name and rule name. Break pauses execution, while Resume and ResumeNext
 * continue it. DebugEvent delivers RuleDebugEvent data to subscribers, and CurrentBreakPoint
 * exposes the current execution point.
 */
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.Runtime {
    public interface IDebugRuleExecution {
        event System.EventHandler<RuleDebugEvent> DebugEvent;
        IEnumerable<RuleExecutionPoint> GetRuleBreakPoints(string rulebaseName, string ruleName);
        /// <summary>
        /// Each overload returns a string. The longer overloads add a description, and the longest
        /// also takes a breakpoint id and a tag object.
        /// </summary>
        string SetRuleBreakPoint(string rulebaseName, string ruleName, string breakPoint);
        string SetRuleBreakPoint(string rulebaseName, string ruleName, string breakPoint, string description);
        string SetRuleBreakPoint(string rulebaseName, string ruleName, string breakPointId, string description, object tag);
        void RemoveRuleBreakPoint(string rulebaseName, string ruleName, string breakPoint);
        void Resume();
        void ResumeNext();
        void Break();
        RuleExecutionPoint CurrentBreakPoint { get; }
    }
}
