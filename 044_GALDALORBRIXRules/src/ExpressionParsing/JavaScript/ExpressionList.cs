/*
 * Evaluates a list of expressions, parsed by a left-recursive grammar rule, into a List<object>.
 * Each list node first evaluates its inner list node, passing one shared list down to it, and then
 * appends its own value, so the values end up in source order. A value that is an unresolved
 * member lookup (DeferredMemberInvocation) stops evaluation with a logged ScriptException. Compile
 * likewise reports the first member expression beneath this node that failed to compile.
 */
using System.Collections.Generic;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class ExpressionList : Element
    {
        /// <summary>
        /// _listElement holds the inner, shorter list and stays null for the single-value rule;
        /// _valueElement holds the last expression of this node.
        /// </summary>
        private Element _listElement = null;
        private Element _valueElement = null;

        public ExpressionList(Token token)
            : base(token)
        {
            NonterminalToken nt = token as NonterminalToken;
            // EXPRLIST is a lone expression at sub-element 0. EXPRLIST2 keeps the inner list at
            // index 0 and the value at index 2, and the sub-element at index 1 between them is not
            // kept. Any other rule leaves both fields null.
            switch (nt.Rule.Id)
            {
                case (int)Production.EXPRLIST:
                    this._valueElement = this.GetSubElement(0);
                    break;
                case (int)Production.EXPRLIST2:
                    this._listElement = this.GetSubElement(0);
                    this._valueElement = this.GetSubElement(2);
                    break;
            }
        }

        /// <summary>
        /// Returns null at once when a JavaScriptExecutionContext reports cancellation; no other
        /// context type is checked.
        /// </summary>
        public override object Evaluate(IContext context, object input)
        {
            //abort evaluation if termination flag is set
            if (context is JavaScriptExecutionContext)
                if (((JavaScriptExecutionContext)context).IsCanceled)
                    return null;

            List<object> result = null;
            // A single-value node returns the bare value, not a list. If the caller passed a
            // List<object>, the value is also appended to it, so at top level a one-item list
            // evaluates to that item itself.
            if (this._listElement == null)
            {
                //evaluate value element
                object x = this._valueElement.Evaluate(context, null);
                if (x is MemberExpression.DeferredMemberInvocation)
                {
                    //throw runtime error indicating that member has not been found
                    MemberExpression.DeferredMemberInvocation i = x as MemberExpression.DeferredMemberInvocation;
                    string message = null;
                    // The message names the declared target type when TargetType is known, and
                    // otherwise the runtime type of Target.
                    if (i.TargetType != null)
                    {
                        message = string.Format("The expression {0} is incorrect. Member {1} of type {2} is not found. Line# {3}",
                            this._valueElement.Expression, i.MemberName, i.TargetType.Name, LineNo);
                    }
                    else
                    {
                        message = string.Format("The expression {0} is incomplete. Check if member {1} of type {2} should be called as a method. Line# {3}",
                            this._valueElement.Expression, i.MemberName, i.Target.GetType().FullName, this.LineNo);
                    }
                    LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                    throw new GALDALOR.BRIX.Scripting.ScriptException(message, LineNo, ColumnNo);
                }
                if(input is List<object>)
                {
                    result = input as List<object>;
                    result.Add(x);
                }
                return x;
            }
            else
            {
                // Reuses the caller's list when this node is nested inside a larger list, so every
                // level appends to the same instance; only the outermost node creates one.
                if (input is List<object>)
                {
                    result = input as List<object>;
                }
                else
                {
                    result = new List<object>();
                }
                // The return value is ignored because the inner node works by appending. Example:
                // for a, b, c the top node creates the list and passes it to the (a, b) node. That
                // node passes it to (a), which adds a; the (a, b) node then adds b, and the top
                // node adds c, giving [a, b, c].
                this._listElement.Evaluate(context, result);
                if (this._valueElement != null)
                {
                    object x = this._valueElement.Evaluate(context, null);
                    if (x is MemberExpression.DeferredMemberInvocation)
                    {
                        MemberExpression.DeferredMemberInvocation i = x as MemberExpression.DeferredMemberInvocation;
                        string message = string.Format("The expression {0} is incomplete. Check if member {1} of type {2} should be called as a method. Line {3}, column {4}",
                            this._valueElement.Expression, i.MemberName, i.Target.GetType().FullName, this._valueElement.LineNo, this._valueElement.ColumnNo);
                        LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                        throw new GALDALOR.BRIX.Scripting.ScriptException(message, LineNo, ColumnNo);
                    }
                    result.Add(x);
                }
            }
            return result;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            base.Compile(scope, emitter);
            List<Element> invalidElements = new List<Element>();
            // After base.Compile has run, searches the child elements for MemberExpression nodes
            // whose CompiledOK is false. Only the first one found is reported, and the exception
            // carries that node's position.
            this.FindChildElements(invalidElements, (e) => ( e is MemberExpression) && (!((MemberExpression)e).CompiledOK), false);
            if (invalidElements.Count > 0)
            {
                MemberExpression test = invalidElements[0] as MemberExpression;
                string message = string.Format("Error while compiling the following expression: {0} at line {1}. Check if the member is a method and not a property",
                    test.Expression, test.LineNo);
                LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                throw new GALDALOR.BRIX.Scripting.ScriptException(message, test.LineNo, test.ColumnNo);
            }
        }
    }
}
