/*
 * Carries the data of a rule execution notification: the rulebase, rule, consequent and execution
 * point involved, the method and its argument values, and, optionally, local variables, a result
 * or an error. Each of the three internal constructors fills a different subset and stamps Time,
 * leaving the rest at their defaults. Consumers should therefore expect a null Result, null locals
 * or null error fields depending on which constructor was used. RuleExecutionException is the
 * exception counterpart and keeps the rulebase, rule and execution point next to the message and
 * inner exception.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Runtime
{
    /// <summary>
    /// Used by the rule execution event notification mechanism
    /// </summary>
    [Serializable()]
    public class RuleExecutionEvent : EventArgs
    {
        public enum ExecutionStatus
        {
            Normal,
            Error
        }

        /// <summary>
        /// Has an internal setter, unlike ErrorMessage, so code in this assembly can change the
        /// state after construction while the message stays as constructed.
        /// </summary>
        public ExecutionStatus ExecutionState { get; internal set; }
        public string ErrorMessage { get; private set; }
        public Exception InnerException { get; internal set; }

        /// <summary>
        /// Null unless the result-carrying constructor supplied a value, and that constructor may
        /// also pass null.
        /// </summary>
        public bool? Result { get; private set; }
        public string RulebaseName { get; private set; }
        public string RuleName { get; private set; }
        public string ConsequentName { get; private set; }
        public string ExecutionPoint { get; private set; }
        public MethodBase RuleMethod { get; private set; }
        public object[] Arguments { get; private set; }

        /// <summary>
        /// Names and values are parallel arrays stored as given; their lengths are not checked
        /// against each other.
        /// </summary>
        public string[] LocalVariableNames { get; private set; }
        public object[] LocalVariableValues { get; private set; }
        /// <summary>
        /// Local time from DateTime.Now, not UTC.
        /// </summary>
        public DateTime Time { get; private set; }

        /// <summary>
        /// Plain notification: state Normal, with no result, locals or error.
        /// </summary>
        internal RuleExecutionEvent(string rulebaseName, string ruleName, string consequentName,
            string executionPoint, MethodBase method, object[] args)
        {
            RulebaseName = rulebaseName;
            RuleName = ruleName;
            ConsequentName = consequentName;
            ExecutionPoint = executionPoint;
            RuleMethod = method;
            Arguments = args;
            Time = DateTime.Now;
            ExecutionState = ExecutionStatus.Normal;
        }

        /// <summary>
        /// Also reports a result and a snapshot of local variables; the state is Normal.
        /// </summary>
        internal RuleExecutionEvent(string rulebaseName, string ruleName, string consequentName,
            string executionPoint, MethodBase method, object[] args, string[] localVariableNames, 
            object[] localVariableValues, bool? result)
        {
            RulebaseName = rulebaseName;
            RuleName = ruleName;
            ConsequentName = consequentName;
            ExecutionPoint = executionPoint;
            RuleMethod = method;
            Arguments = args;
            Time = DateTime.Now;
            Result = result; ;
            LocalVariableNames = localVariableNames;
            LocalVariableValues = localVariableValues;
            ExecutionState = ExecutionStatus.Normal;
        }

        /// <summary>
        /// Error report: the caller chooses the state, while Result and the local variables stay
        /// null.
        /// </summary>
        internal RuleExecutionEvent(string rulebaseName, string ruleName, string consequentName,
            string executionPoint, MethodBase method, object[] args, ExecutionStatus state, 
            string errorMessage, Exception innerException)
        {
            RulebaseName = rulebaseName;
            RuleName = ruleName;
            ConsequentName = consequentName;
            ExecutionPoint = executionPoint;
            RuleMethod = method;
            Arguments = args;
            Time = DateTime.Now;
            ExecutionState = state;
            InnerException = innerException;
            ErrorMessage = errorMessage;
        }
    }

    public class RuleExecutionException : ApplicationException
    {
        public RuleExecutionException(string rulebaseName, string ruleName, string msg, string executionPoint, 
                                        Exception innerException) :
            base(msg, innerException)
        {
            RulebaseName = rulebaseName;
            RuleName = ruleName;
            ExecutionPoint = executionPoint;
        }

        public string RulebaseName { get; private set; }
        public string RuleName { get; private set; }
        public string ExecutionPoint { get; private set; }
    }
}
