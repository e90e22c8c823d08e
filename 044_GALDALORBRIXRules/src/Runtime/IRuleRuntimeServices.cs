namespace GALDALOR.BRIX.Rules.Runtime {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using GALDALOR.BRIX.Rules.CodeGen;

    /// <summary>
    /// Services provided to rule runtime interface.
    /// This enables supporting a variety of rule execution tracing, debugging, logging, and similar capabilities
    /// by use of various "services" objects (e.g. logging).
    /// </summary>
    public interface IRuleRuntimeServices {
        /// <summary>
        /// Current host object
        /// </summary>
        object Host {get; set;}

        ILogging Logging {get;}
        IDynamicDispatch Dispatcher {get;}

        /// <summary>
        /// Chooses among None, OnError and Always for this runtime's services.
        /// </summary>
        RuntimeServiceLevel ServiceLevel {get; set;}
        bool ExhaustiveEvaluation {get; set;}

        /// <summary>
        /// Options are keyed by name and typed as object, so callers must cast the value they read
        /// back.
        /// </summary>
        object GetOption(string optionName);
        void SetOption(string optionName, object optionValue);

        event EventHandler<RuleExecutionEvent> RuleExecutionPointReached;

        /// <summary>
        /// Report that the current rule has executed but has failed
        /// </summary>
        /// <param name="rulebaseName">Rulebase containing the rule that fails</param>
        /// <param name="ruleName">Rule that fails</param>
        /// <param name="consequentName">Consequent that fails</param>
        /// <param name="executionPoint">Rule execution point that fails (e.g. "Premise", "TrueActions", etc.)</param>
        /// <param name="paramValues">Parameters to rule</param>
        /// <param name="message">Message describing the failure</param>
        /// <param name="innerException">Inner exception relating to the failure</param>
        void Fail(string rulebaseName, string ruleName, string consequentName, 
            string executionPoint, object[] paramValues,
            string[] localVariableNames, object[] localVariableValues,
            string message, Exception innerException);

        /// <summary>
        /// Report current rule invocation
        /// </summary>
        /// <param name="rulebaseName">Rulebase containing the rule being invoked</param>
        /// <param name="ruleName">Rule being invoked</param>
        /// <param name="consequentName">Consequent of rule being invoked</param>
        /// <param name="inParamValues">Parameters passed to rule</param>
        void EnterRule(string rulebaseName, string ruleName, string consequentName, object[] inParamValues);

        /// <summary>
        /// Report exit of the current rule invocation
        /// </summary>
        /// <param name="rulebaseName">Rulebase containing the rule being invoked</param>
        /// <param name="ruleName">Rule being invoked</param>
        /// <param name="consequentName">Consequent of rule being invoked</param>
        /// <param name="outParamValues">Output parameters from rule invocation</param>
        /// <param name="localVariableNames">List of local variable names carried by the rule</param>
        /// <param name="localVariableValues">List of local variable values corresponding to local variables in localVariableNames</param>
        /// <param name="result">Result of rule executing true or false</param>
        void ExitRule(string rulebaseName, string ruleName, string consequentName, 
            object[] outParamValues, string[] localVariableNames, object[] localVariableValues, bool result);

        /// <summary>
        /// One overload passes every parameter value by position; the other passes names and values
        /// as parallel arrays of inputs.
        /// </summary>
        void EnterPredicate(MethodBase method, object[] allParamValues);
        void EnterPredicate(MethodBase method, string[] inParamNames, object[] inParamValues);
        /// <summary>
        /// Overloads mirror EnterPredicate: no values, all values by position, or output names
        /// paired with output values.
        /// </summary>
        void ExitPredicate();
        void ExitPredicate(object[] allParamValues);
        void ExitPredicate(string[] outParamNames, object[] outParamValues);

        bool IsDebugging {get; set;}
        bool LogExecutionEvents {get; set;}
        /// <summary>
        /// Execution events are recorded only while LogExecutionEvents is set;
        /// ClearExecutionEventLog empties this sequence.
        /// </summary>
        IEnumerable<RuleExecutionEvent> ExecutionEvents {get;}
        void ClearExecutionEventLog();
        IDebugRuleExecution Debugging {get;}

        /// <summary>
        /// Idle, Executing or Breaked; Breaked is the state for a run paused under the debugger.
        /// </summary>
        RuleExecutionState State {get; set;}
    }

    /// <summary>
    /// Levels for the runtime services: none, only on error, or always.
    /// </summary>
    public enum RuntimeServiceLevel {
        None,
        OnError,
        Always
    }
}
