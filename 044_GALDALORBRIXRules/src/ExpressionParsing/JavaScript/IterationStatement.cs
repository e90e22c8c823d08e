/*
 * Runs and compiles JavaScript loops: do-while, while, for in two forms, and a loop over an
 * enumerable collection in two forms. Evaluate interprets them directly, passing each step's
 * result into the next evaluation as its input and returning the last value. Compile hands each
 * form to a helper that lays out IL with the condition at the bottom and a brtrue back to the body
 * start. After each sub-statement the helpers pop any values the emitter still counts on the
 * stack, because IL requires the same stack depth at every branch target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

using com.calitha.goldparser;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Grammar rules 188 to 193 select the loop form; child token positions differ by form,
    /// including a shift by one between the plain and the declaring variants.
    /// </summary>
    public class IterationStatement : Expressions.Element
    {
        #region Constructors
        public IterationStatement(Token token) : base(token) { }
        #endregion

        #region Element Interface
        public override object Evaluate(IContext context, object input)
        {
            object result = null;
            NonterminalToken ntToken = Token as NonterminalToken;

            Element loopBodyStatement = null;

            switch (ntToken.Rule.Id)
            {
                case 188:
                    {
                        // Do-while keeps its body at child 1 and its condition at child 4. The
                        // body runs once before the condition is first checked, and that first
                        // body evaluation receives null rather than the caller's input.
                        Element whileCondition = ntToken.Tokens[4].UserObject as Element;
                        loopBodyStatement = ntToken.Tokens[1].UserObject as Element;

                        bool iterate;
                        do
                        {
                            result = loopBodyStatement.Evaluate(context, result);
                            result = whileCondition.Evaluate(context, result);
                            iterate = Convert.ToBoolean(result);
                        } while (iterate);
                        break;
                    }
                case 189:
                    {
                        Element condition = ntToken.Tokens[2].UserObject as Element;
                        loopBodyStatement = ntToken.Tokens[4].UserObject as Element;

                        // The condition is tested before the body, so a false first test runs the
                        // body zero times and the method returns the condition's own value.
                        result = condition.Evaluate(context, result);
                        bool iterate = Convert.ToBoolean(result);
                        while (iterate)
                        {
                            result = loopBodyStatement.Evaluate(context, result);
                            result = condition.Evaluate(context, result);
                            iterate = Convert.ToBoolean(result);
                        }
                        break;
                    }
                case 190:
                    {
                        Element initialExpression = ntToken.Tokens[2].UserObject as Element;
                        Element terminatingCondition = ntToken.Tokens[4].UserObject as Element;
                        Element increment = ntToken.Tokens[6].UserObject as Element;
                        loopBodyStatement = ntToken.Tokens[8].UserObject as Element;

                        // Only the initial expression receives the caller's input. After that, the
                        // condition, body and increment each receive the previous step's result,
                        // and the value returned is the last condition result, the one that
                        // converted to false.
                        result = initialExpression.Evaluate(context, input);
                        result = terminatingCondition.Evaluate(context, result);

                        bool iterate = Convert.ToBoolean(result);
                        while (iterate)
                        {
                            result = loopBodyStatement.Evaluate(context, result);
                            result = increment.Evaluate(context, result);
                            result = terminatingCondition.Evaluate(context, result);
                            iterate = Convert.ToBoolean(result);
                        }
                        break;
                    }
                // Declaration of variable within for
                case 191:
                    // Rule 191 does nothing in this interpreter path, so the result stays null;
                    // only Compile handles it.
                    break;
                // Inline AddressingFor statement
                case 192:
                    {
                        Element variable = ntToken.Tokens[2].UserObject as Element;
                        Element collection = ntToken.Tokens[4].UserObject as Element;
                        loopBodyStatement = ntToken.Tokens[6].UserObject as Element;

                        // A result that is not enumerable, including null, fails the as-cast and
                        // leads to the ApplicationException below.
                        IEnumerable enumerable = collection.Evaluate(context, input) as IEnumerable;
                        if (enumerable != null)
                        {
                            foreach (object value in enumerable)
                            {
                                // Each element is written into the loop variable before the body
                                // runs, and the body always receives the original input. The
                                // returned value is the last body result, or null for an empty
                                // collection.
                                variable.Assign(context, value);
                                result = loopBodyStatement.Evaluate(context, input);
                            }
                        }
                        else
                        {
                            string msg = String.Format("Collection in expression {0} can not be enumerated", Expression);
                            LogUtility.Error(msg);
                            throw new ApplicationException(msg);
                        }
                        break;
                    }
                // AddressingFor statement with declaration
                case 193:
                    {
                        // Same as rule 192 with every child shifted by one; the declaration
                        // element itself receives each value through Assign.
                        Element variableDeclaration = ntToken.Tokens[3].UserObject as Element;
                        Element collection = ntToken.Tokens[5].UserObject as Element;
                        loopBodyStatement = ntToken.Tokens[7].UserObject as Element;

                        IEnumerable enumerable = collection.Evaluate(context, input) as IEnumerable;
                        if (enumerable != null)
                        {
                            foreach (object value in enumerable)
                            {
                                variableDeclaration.Assign(context, value);
                                result = loopBodyStatement.Evaluate(context, input);
                            }
                        }
                        else
                        {
                            string msg = String.Format("Collection in expression {0} can not be enumerated", Expression);
                            LogUtility.Error(msg);
                            throw new ApplicationException(msg);
                        }
                        break;
                    }
                default:
                    throw new NotImplementedException("Unknown parsing rule");
            }

            return result;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            NonterminalToken ntToken = Token as NonterminalToken;
            // Both for forms share one helper and both collection-loop forms share another; those
            // helpers read the rule id again to pick child positions.
            switch (ntToken.Rule.Id)
            {
                case 188: _CompileDoWhile(ntToken, scope, emitter); break;
                case 189: _CompileWhile(ntToken, scope, emitter); break;
                case 190: _CompileFor(ntToken, scope, emitter); break;
                case 191: _CompileFor(ntToken, scope, emitter); break;
                case 192: _CompileForeach(ntToken, scope, emitter); break;
                case 193: _CompileForeach(ntToken, scope, emitter); break;
                default:
                    throw new NotImplementedException("Unknown parsing rule");
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Emits the body followed by the condition, with a true condition branching back to
        /// loopStart, so the body always runs at least once.
        /// </summary>
        private void _CompileDoWhile(NonterminalToken ntToken, IScope scope, IEmitter emitter)
        {
            Element whileCondition = ntToken.Tokens[4].UserObject as Element;
            Element loopBodyStatement = ntToken.Tokens[1].UserObject as Element;

            ILGenerator il = emitter.ILGenerator;

            LocalBuilder loopConditionResult = il.DeclareLocal(typeof(Boolean));

            Label loopStart = il.DefineLabel();
            Label conditionTest = il.DefineLabel();

            /* loopStart:
             * loop body statement code IL
             * 
             * conditionTest:
             * (cond_code_IL)
             * stloc loopConditionResult
             * ldloc loopConditionResult
             * brtrue loopStart
             */

            il.MarkLabel(loopStart);
            loopBodyStatement.Compile(scope, emitter);
            // Unwind the stack if we need to - the loop body statement should have balanced things out..
            int stackPosition = emitter.StackCounter;
            const int initialStackPosition = 0;
            // IL requires the same evaluation stack depth at every branch target, so values the
            // body left behind, as counted by the emitter, are popped one at a time. emitter.Pop
            // returns the new count, and the loop ends at zero.
            while (stackPosition > initialStackPosition)
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
                stackPosition = emitter.Pop();
            }
            Assertion.IsTrue(stackPosition == initialStackPosition);

            il.MarkLabel(conditionTest);
            whileCondition.Compile(scope, emitter);
            // The condition value is stored and reloaded, and the emitter is told once that it is
            // gone, because brtrue consumes the reloaded copy.
            il.Emit(OpCodes.Stloc, loopConditionResult);
            emitter.Pop(); // Done with the contents of the stack
            il.Emit(OpCodes.Ldloc, loopConditionResult);
            il.Emit(OpCodes.Brtrue, loopStart);
        }

        private void _CompileWhile(NonterminalToken ntToken, IScope scope, IEmitter emitter)
        {
            Element condition = ntToken.Tokens[2].UserObject as Element;
            Element loopBodyStatement = ntToken.Tokens[4].UserObject as Element;

            ILGenerator il = emitter.ILGenerator;

            LocalBuilder loopConditionResult = il.DeclareLocal(typeof(Boolean));

            Label loopStart = il.DefineLabel();
            Label conditionTest = il.DefineLabel();

            /* br conditionTest
             * 
             * loopStart:
             * loop body statement code IL
             * 
             * conditionTest:            
             * (cond_code_IL)
             * stloc loopConditionResult
             * ldloc loopConditionResult
             * brtrue loopStart
             */

            il.Emit(OpCodes.Br, conditionTest);

            // The unconditional branch just before this label jumps over the body to the
            // condition, so a condition that is false on entry skips the body entirely; each later
            // pass needs only the brtrue at the bottom.
            il.MarkLabel(loopStart);
            loopBodyStatement.Compile(scope, emitter);
            // Unwind the stack if we need to - the loop body statement should have balanced things out..
            int stackPosition = emitter.StackCounter;
            const int initialStackPosition = 0;
            // The stack must be empty when control falls into conditionTest, because the entry
            // branch also reaches that label with an empty stack.
            while (stackPosition > initialStackPosition)
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
                stackPosition = emitter.Pop();
            }
            Assertion.IsTrue(stackPosition == initialStackPosition);

            il.MarkLabel(conditionTest);
            condition.Compile(scope, emitter);
            il.Emit(OpCodes.Stloc, loopConditionResult);
            emitter.Pop(); // Done with the contents of the stack
            il.Emit(OpCodes.Ldloc, loopConditionResult);
            il.Emit(OpCodes.Brtrue, loopStart);
        }

        private void _CompileFor(NonterminalToken ntToken, IScope scope, IEmitter emitter)
        {
            Element initialExpression = null;
            Element terminatingCondition = null;
            Element increment = null;
            Element loopBodyStatement = null;
            // Rule 191 places each part one child later than rule 190; any other rule is reported
            // as a parser error.
            switch (ntToken.Rule.Id)
            {
                case 190:
                    {
                        initialExpression = ntToken.Tokens[2].UserObject as Element;
                        terminatingCondition = ntToken.Tokens[4].UserObject as Element;
                        increment = ntToken.Tokens[6].UserObject as Element;
                        loopBodyStatement = ntToken.Tokens[8].UserObject as Element;
                        break;
                    }
                case 191:
                    {
                        initialExpression = ntToken.Tokens[3].UserObject as Element;
                        terminatingCondition = ntToken.Tokens[5].UserObject as Element;
                        increment = ntToken.Tokens[7].UserObject as Element;
                        loopBodyStatement = ntToken.Tokens[9].UserObject as Element;
                        break;
                    }
                default:
                    throw new NotSupportedException(string.Format("Parser error: Expression {0} could not be compiled - unexpected parsing rule", Expression));
            }

            ILGenerator il = emitter.ILGenerator;
            LocalBuilder loopConditionResult = il.DeclareLocal(typeof(Boolean));

            Label loopStart = il.DefineLabel();
            Label conditionTest = il.DefineLabel();

            /* for (int i = 0; i < 100; i++)
             * {
             *     // loop body
             * }
             * 
             * initialExpression...   // int i = 0
             * br conditionTest:
             *  
             * loopStart:
             * 
             * Loop body statement{{
             * loop body statement code IL
             * }}
             *
             * Increment{{
             * increment code IL (i++ --> add i=i+1)
             * }}
             *
             * Condition{{
             * 
             * conditionTest:
             * (cond_code_IL)
             * stloc loopConditionResult
             * ldloc loopConditionResult
             * brtrue loopStart
             * 
             * for true condition, continue at start of loop, otherwise exit loop
             * }}
             */
            initialExpression.Compile(scope, emitter);
            // Unwind the stack if we need to - the initial expression may leave a value behind..
            while (emitter.StackCounter > 0)
            {
                // The initial expression, for example an assignment, may leave its value on the
                // stack; it is dropped so that the branch to conditionTest leaves with an empty
                // stack.
                il.Emit(OpCodes.Pop);
                emitter.Pop();
            }
            il.Emit(OpCodes.Br, conditionTest);

            il.MarkLabel(loopStart);
            loopBodyStatement.Compile(scope, emitter);
            // Unwind the stack if we need to - the loop body statement should have balanced things out..
            int stackPosition = emitter.StackCounter;
            const int initialStackPosition = 0;
            while (stackPosition > initialStackPosition)
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
                stackPosition = emitter.Pop();
            }
            Assertion.IsTrue(stackPosition == initialStackPosition);

            // A postfix i++ compiled by IncrementDecrementElement leaves the old value on the
            // stack and counts it with emitter.Push, so the unwinding right after this emits
            // exactly one Pop for it.
            increment.Compile(scope, emitter);

            // Unwind the stack if we need to - the increment should have balanced things out..
            stackPosition = emitter.StackCounter;
            while (stackPosition > initialStackPosition)
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
                stackPosition = emitter.Pop();
            }
            Assertion.IsTrue(stackPosition == initialStackPosition);

            // The condition comes last so that both the entry branch and the fall-through from the
            // increment reach it with an empty stack.
            il.MarkLabel(conditionTest);
            terminatingCondition.Compile(scope, emitter);
            il.Emit(OpCodes.Stloc, loopConditionResult);
            emitter.Pop(); // Done with the contents of the stack
            il.Emit(OpCodes.Ldloc, loopConditionResult);
            il.Emit(OpCodes.Brtrue, loopStart);
        }

        /// <summary>
        /// Declares or reuses the loop variable, then emits a hand-built enumeration. It casts the
        /// collection to IEnumerable, throws if that fails, and calls GetEnumerator. It then
        /// repeats MoveNext, Current, the store into the variable and the body until MoveNext
        /// returns false.
        /// </summary>
        private void _CompileForeach(NonterminalToken ntToken, IScope scope, IEmitter emitter)
        {
            Element variableDeclaration = null;
            Element body = null;
            Element collectionExpression = null;

            switch (ntToken.Rule.Id)
            {
                case 192:
                    variableDeclaration = ntToken.Tokens[2].UserObject as Element;
                    collectionExpression = ntToken.Tokens[4].UserObject as Element;
                    body = ntToken.Tokens[6].UserObject as Element;
                    break;
                case 193:
                    variableDeclaration = ntToken.Tokens[3].UserObject as Element;
                    collectionExpression = ntToken.Tokens[5].UserObject as Element;
                    body = ntToken.Tokens[7].UserObject as Element;
                    break;
                default:
                    throw new NotImplementedException("Unrecognized token");
            }

            // 1. Create a variable of the correct type
            List<Element> elements = new List<Element>();
            // The variable's name comes from the first PrimaryExpression found inside the
            // declaration element.
            variableDeclaration.FindElements(elements, delegate(Element e) { return e is PrimaryExpression; }, false);
            PrimaryExpression variableName = elements[0] as PrimaryExpression;
            string variableNameString = variableName.Expression;

            LocalBuilder localBuilder = scope.TypedVariableList.GetLocal(variableNameString);
            Type localVariableType = null;
            // A variable already bound in the scope keeps its local, and its type is recomputed
            // from the declaration element.
            if (localBuilder != null)
            {
                localVariableType = variableDeclaration.ComputeType(scope, null);
            }
            else
            {
                Type type = null;
                // A new variable gets its written type if one is given. Otherwise it takes the
                // element type of the collection's static type, such as int for an int[]
                // collection, or object when that type has no element type.
                if (variableName.IsTyped)
                {
                    string typeString = variableName.TypeName;
                    type = Scope.BindType(scope, typeString);
                }
                else
                {
                    Type collectionType = collectionExpression.ComputeType(scope, null);
                    if (collectionType.HasElementType)
                    {
                        type = collectionType.GetElementType();
                    }
                    else
                    {
                        type = typeof(Object);
                    }
                }
                // The new variable is added and bound through the CLR scope, and its local is then
                // fetched back from the typed variable list for the store inside the loop.
                ICLRScope iscope = scope as ICLRScope;
                iscope.AddVar(variableNameString, type);
                iscope.BindVariable(variableNameString, emitter);
                localBuilder = scope.TypedVariableList.GetLocal(variableNameString);
                localVariableType = type;
            }

            ILGenerator il = emitter.ILGenerator;

            Type ienumerableType = typeof(IEnumerable);
            Type ienumeratorType = typeof(IEnumerator);
            Type idisposableType = typeof(IDisposable);
            Type exceptionType = typeof(ApplicationException);
            LocalBuilder ienumerableLocal = il.DeclareLocal(ienumerableType);
            LocalBuilder ienumeratorLocal = il.DeclareLocal(ienumeratorType);
            LocalBuilder idisposableLocal = il.DeclareLocal(idisposableType);
            LocalBuilder exceptionLocal = il.DeclareLocal(exceptionType);
            Label loopStart = il.DefineLabel();
            Label loopCondition = il.DefineLabel();
            Label castfail = il.DefineLabel();

            // Cast the collection expression to an IEnumerable
            collectionExpression.Compile(scope, emitter);
            // Isinst yields null instead of throwing when the value is not IEnumerable. The result
            // is kept in a local, and the emitter count drops because the store takes the value
            // off the stack.
            il.Emit(OpCodes.Isinst, ienumerableType);
            il.Emit(OpCodes.Stloc, ienumerableLocal);
            emitter.Pop();
            il.Emit(OpCodes.Ldloc, ienumerableLocal);
            // The label named castfail is reached when the cast succeeded; a null reference falls
            // through to the throw emitted next.
            il.Emit(OpCodes.Brtrue, castfail);

            // Generate exception code
            // instantiate exception
            ConstructorInfo ctor = exceptionType.GetConstructor(new Type[] { typeof(string) });
            il.Emit(OpCodes.Ldstr, "Unable to cast the collection in the foreach statement to an ICollection");
            il.Emit(OpCodes.Newobj, ctor);
            il.Emit(OpCodes.Stloc, exceptionLocal);
            // load exception
            il.Emit(OpCodes.Ldloc, exceptionLocal);
            // throw exception
            il.Emit(OpCodes.Throw);

            il.MarkLabel(castfail);

            // Find GetEnumerator
            MethodInfo getEnumerator = ienumerableType.GetMethod("GetEnumerator");
            MethodInfo moveNext = ienumeratorType.GetMethod("MoveNext");
            MethodInfo getCurrent = ienumeratorType.GetProperty("Current").GetGetMethod();
            il.Emit(OpCodes.Ldloc, ienumerableLocal);
            // The enumerator is obtained once and stored, and control then jumps to the MoveNext
            // test, so an empty collection never runs the body.
            il.EmitCall(OpCodes.Callvirt, getEnumerator, null);
            il.Emit(OpCodes.Stloc, ienumeratorLocal);
            il.Emit(OpCodes.Br, loopCondition);

            il.MarkLabel(loopStart);
            // Assignment inside loop
            il.Emit(OpCodes.Ldloc, ienumeratorLocal);
            il.EmitCall(OpCodes.Callvirt, getCurrent, null);
            // Current returns object. Value types are unboxed to an address and read with Ldobj,
            // while reference types pass through Castclass, which throws at run time on an element
            // of another type.
            if (localVariableType.IsValueType)
            {
                il.Emit(OpCodes.Unbox, localVariableType);
                il.Emit(OpCodes.Ldobj, localVariableType);
            }
            else
            {
               il.Emit(OpCodes.Castclass, localVariableType);
            }
            il.Emit(OpCodes.Stloc, localBuilder);

            int initialStackPosition = emitter.StackCounter;
            // Storing into the loop variable consumed Current, so the body starts with an empty
            // tracked stack, and the same depth is restored after it.
            Assertion.IsTrue(initialStackPosition == 0);
            body.Compile(scope, emitter);

            // Unwind the stack if we need to - the loop body statement should have balanced things out..
            int stackPosition = emitter.StackCounter;
            while (stackPosition > initialStackPosition)
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
                stackPosition = emitter.Pop();
            }
            Assertion.IsTrue(stackPosition == initialStackPosition);

            il.MarkLabel(loopCondition);
            il.Emit(OpCodes.Ldloc, ienumeratorLocal);
            // MoveNext advances the enumerator and returns false after the last element, which
            // ends the loop by falling through.
            il.EmitCall(OpCodes.Callvirt, moveNext, null);
            il.Emit(OpCodes.Brtrue, loopStart);
        }
        #endregion
    }
}
