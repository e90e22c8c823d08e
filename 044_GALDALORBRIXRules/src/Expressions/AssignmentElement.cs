/*
 * Executes an assignment node whose children are the target, the operator and the value. Evaluate
 * computes the value at run time and hands it to the target element's Assign, Compile emits IL
 * through the target's CompileLoadRef and CompileAssign around the compiled value, and BuildCode
 * writes source text. Compound forms first read the target's current value. They then combine it
 * with the new value through a user-defined op_Addition, a list append, or the binary-operator
 * arithmetic reached through the nested Arithmetic class.
 */
using System;
using System.Collections.Generic;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using static GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript.MemberExpression;
using System.Reflection.Emit;
using System.Reflection;
using GALDALOR.BRIX.Scripting;
using System.Text;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Expressions
{
    public class AssignmentElement : Element
    {
        /// <summary>
        /// With this constructor the assignment kind keeps the enum's default value until the
        /// AssignmentType property is set.
        /// </summary>
        public AssignmentElement(Token token)
            :
            base(token)
        {
        }

        public AssignmentElement(Token token, AssignmentType type)
            :
            base(token)
        {
            _assignmentType = type;
        }

        public AssignmentType AssignmentType
        {
            get { return _assignmentType; }
            set { _assignmentType = value; }
        }

        /// <summary>
        /// The value side is evaluated before the target is read, and for compound forms the target
        /// is evaluated with a null input. The stored result is also returned, so an assignment can
        /// be used as a value.
        /// </summary>
        public override object Evaluate(IContext context, object input)
        {
            object obj;

            var theToken = Token as NonterminalToken;
            var lhs = theToken.Tokens[0].UserObject as Element;
            var rhs = theToken.Tokens[2].UserObject as Element;
            obj = rhs.Evaluate(context, input);

            //  Check that the SLOPE expression is well formed and not incomplete, due to 
            //  incomplete class member invocation: translationUnit.ornateWidthInInches; 
            if (obj is DeferredMemberInvocation)
            {
                var unfinishedObj = (obj as DeferredMemberInvocation);
                var message = $"The expression {rhs.Expression} is incomplete. Check if member {unfinishedObj.MemberName} of type {unfinishedObj.Target.GetType().FullName} is misspelled or should be called as a method. Line {rhs.LineNo}, column {rhs.ColumnNo}";
                LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                throw new ScriptException(message, LineNo, ColumnNo);
            }

            // objType stays null for a null value, which makes += skip any combination and store
            // the null directly.
            var objType = obj?.GetType();

            switch (_assignmentType)
            {
                case AssignmentType.Equals:
                    /// Nothing to do, just assignment
                break;
                case AssignmentType.Plus_Equals:
                    var lhsVal = lhs.Evaluate(context, null);
                    // When either side is null, += behaves as plain assignment of the right-hand
                    // value.
                    if (lhsVal != null && objType != null)
                    {
                        var lhsType = lhsVal.GetType();
                        // A public static op_Addition on the left operand's type taking (left
                        // type, right type) is tried first. For example, a DateTime plus a
                        // TimeSpan finds one, while primitive numbers and strings define no such
                        // method and reach the fallback below.
                        var methodCallInfo = 
                                lhsType.GetMethod("op_Addition",
                                                  BindingFlags.Static |
                                                  BindingFlags.Public | 
                                                  BindingFlags.FlattenHierarchy,
                                                  null,
                                                  new Type[] { lhsType,
                                                               objType },
                                                  null);
                        if (methodCallInfo != null)
                            obj = methodCallInfo.Invoke(null,
                                                   	    new object[] { lhsVal, 
                                                                       obj });
                        else
                        {
							// We are assuming that if += is called with lhs of type System.Collections.Generic.List<>
							// and rhs a System.Collections.Generic.List<>, that this should be taken to mean that
							// the entity on the rhs should be inserted into lhs as a single item, ie lhs will end up with
							// a nesting level 1 higher than it was prior to the '+=' statement.
							// This applies to only lists since there is no sensible way to interpret what + should mean
							// with rhs and lhs being collections
							var lhsCandidateType = typeof(List<>);
							// Example: a left List<string> with a right "x" gives List<string>, so
							// "x" is appended. A right value of type List<int> would need the left
							// to be List<List<int>> or derived from it.
							var lhsGenericType = lhsCandidateType.MakeGenericType(new Type[] { objType });
							if ((lhsType.Equals(lhsGenericType) == true) || (lhsType.IsSubclassOf(lhsGenericType) == true))
							{
								var methodInfo = lhsGenericType.GetMethod("Add", new Type[] { objType });
								methodInfo.Invoke(lhsVal, new object[] { obj });
								// The list is changed in place, and the same list instance is then
								// assigned back to the target.
								obj = lhsVal;
							}
							else
							{
								// Neither an operator method nor a matching list applies, so the
								// binary operators' run-time addition decides the result.
								obj = Arithmetic.Apply(_assignmentType, lhsVal, obj);
							}
                        }
                    }
                break;
                case AssignmentType.Minus_Equals:
                case AssignmentType.Multiply_Equals:
                case AssignmentType.Divide_Equals:
                    // These forms go through Arithmetic with the target's current value, including
                    // when either side is null.
                    obj = Arithmetic.Apply(_assignmentType, lhs.Evaluate(context, null), obj);
                break;
            }
            // Every assignment kind ends here, so the target element decides how the value is
            // stored in the context.
            lhs.Assign(context, obj);
            return obj;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            var theToken = Token as NonterminalToken;
            var lhs = theToken.Tokens[0].UserObject as Element;
            var rhs = theToken.Tokens[2].UserObject as Element;
            // The target's reference is pushed before the value, so CompileAssign finds both on
            // the stack in store order. The value's static type lets the target insert a
            // conversion.
            lhs.CompileLoadRef(scope, emitter);
            rhs.Compile(scope, emitter);
            var rhType = rhs.ComputeType(scope, null);
            lhs.CompileAssign(scope, emitter, rhType);
        }

        public override void BuildCode(IScope scope, IEmitter emitter,
                                       StringBuilder codeBuilder)
        {
            var theToken = Token as NonterminalToken;
            var lhs = theToken.Tokens[0].UserObject as Element;
            var rhs = theToken.Tokens[2].UserObject as Element;
            lhs.BuildCode(scope, emitter, codeBuilder);
            codeBuilder.Append(" = ");
            rhs.BuildCode(scope, emitter, codeBuilder);
        }

        /// <summary>
        /// Set by the two-argument constructor or the property, and read only by Evaluate.
        /// </summary>
        private AssignmentType _assignmentType;

        /// <summary>The binary operators' run-time arithmetic, so "a op= b" computes as "a op b".</summary>
        private class Arithmetic : BinaryOperatorElement
        {
            /// <summary>
            /// An instance is created only for the multiply case, because _Times is called on an
            /// instance. The other helpers are called without one.
            /// </summary>
            private Arithmetic() : base(null, BinaryOperator.Plus) { }

            internal static object Apply(AssignmentType type, object v1, object v2)
            {
                switch (type)
                {
                    case AssignmentType.Plus_Equals: return _Plus(v1, v2);
                    case AssignmentType.Minus_Equals: return _Diff(v1, v2);
                    case AssignmentType.Multiply_Equals: return new Arithmetic()._Times(v1, v2);
                    // Divide_Equals and any other value, Equals included, fall to division.
                    default: return _Div(v1, v2);
                }
            }
        }
    }
}
