/*
 * Implements the JavaScript ++ and -- operators, in prefix and postfix form, for both the
 * interpreter and the IL compiler. Evaluate reads the operand element and converts it to an int.
 * It writes the changed value back through Assign and returns the old value for postfix or the new
 * one for prefix. Compile asks the operand for its type and accepts only int, double or their
 * by-ref forms. It then emits a load, an add or subtract of 1, and a store through the operand's
 * own CompileAssign. Each IL push made here by hand is mirrored with emitter.Push, which keeps the
 * emitter's stack counter, used by loop statements to pop leftovers, in step with the IL.
 */
using System;
using System.Reflection.Emit;

using com.calitha.goldparser;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Built from a nonterminal reduction whose rule id selects one of the four operator forms; the
    /// operand is the Element stored in the UserObject of one of its child tokens.
    /// </summary>
    public class IncrementDecrementElement : Expressions.Element
    {
        #region Constructors
        public IncrementDecrementElement(Token token) : base(token) {}
        #endregion

        #region Element Interface
        public override object Evaluate(IContext context, object input)
        {
            object result = null;
            NonterminalToken ntToken = Token as NonterminalToken;

            // Rule ids 54 and 55 are postfix, with the operand as the first child; 70 and 71 are
            // prefix, with the operand as the second child. Any other id matches no case and the
            // method returns null.
            switch (ntToken.Rule.Id)
            {
                // <Postfix Increment%Decrement> ::= <Left Side Expression> 'inc'
                case 54:
                    {
                        Element expression = ntToken.Tokens[0].UserObject as Element;
                        result = expression.Evaluate(context, input);
                        // Convert.ToInt32 makes the arithmetic integer-only, so the value written
                        // back by Assign is an int whatever type the operand held.
                        int ivalue = Convert.ToInt32(result);
                        // Postfix ++ returns the value before the change: for an operand holding
                        // 5, result becomes 5 and ivalue becomes 6, which is then assigned back.
                        result = ivalue++;
                        expression.Assign(context, ivalue);
                        break;
                    }

                // <Postfix Increment%Decrement> ::= <Left Side Expression> 'dec'
                case 55:
                    {
                        Element expression = ntToken.Tokens[0].UserObject as Element;
                        result = expression.Evaluate(context, input);
                        int ivalue = Convert.ToInt32(result);
                        // Postfix -- keeps the old value as the result while ivalue is lowered: 5
                        // yields result 5 and stores 4.
                        result = ivalue--;
                        expression.Assign(context, ivalue);
                        break;
                    }

                // <Prefix Increment%Decrement> ::= 'inc' <Left Side Expression>
                case 70:
                    {
                        Element expression = ntToken.Tokens[1].UserObject as Element;
                        result = expression.Evaluate(context, input);
                        int ivalue = Convert.ToInt32(result);
                        // Prefix ++ returns the changed value: for 5, both the result and the
                        // stored value are 6.
                        result = ivalue = ivalue + 1;
                        expression.Assign(context, ivalue);
                        break;
                    }
                // <Prefix Increment%Decrement> ::= 'dec' <Left Side Expression>
                case 71:
                    {             
                        Element expression = ntToken.Tokens[1].UserObject as Element;
                        result = expression.Evaluate(context, input);
                        int ivalue = Convert.ToInt32(result);
                        // Prefix -- returns and stores the lowered value: 5 gives 4 for both.
                        result = ivalue = ivalue - 1;
                        expression.Assign(context, ivalue);
                        break;
                    }
            }

            return result;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            bool isReference = false;
            // ComputeType may report these by-ref types; in that case the operand is handled
            // through an address, using CompileLoadRef and an indirect load, instead of as a plain
            // value.
            Type intByRef = typeof(Int32).MakeByRefType();
            Type doubleByRef = typeof(Double).MakeByRefType();
            ILGenerator il = emitter.ILGenerator;
            NonterminalToken ntToken = Token as NonterminalToken;

            // An expression can be left side (i.e. assignable) or right side
            // A left side expression is either something like a variable or a property name,
            // a right side expression is anything else, e.g. a literal

            switch (ntToken.Rule.Id)
            {
                // <Postfix Increment%Decrement> ::= <Left Side Expression> 'inc'
                case 54:
                    {
                        Element expression = ntToken.Tokens[0].UserObject as Element;

                        // The computed type decides both the address handling and whether Int32 or
                        // Double loads and constants are emitted; any other type is rejected
                        // further down.
                        Type type = expression.ComputeType(scope, null);
                        if (type.Equals(intByRef) ||
                            type.Equals(doubleByRef))
                        {
                            isReference = true;
                        }

                        // Plain int trace for an operand holding 5: after Compile the stack holds
                        // 5; Dup gives 5,5; loading 1 and Add give 5,6; CompileAssign stores 6,
                        // and the original 5 stays as the postfix result.
                        expression.Compile(scope, emitter);
                        if (isReference)
                        {
                            // In the by-ref case the address is pushed after the compiled operand
                            // and then duplicated; one copy is dereferenced with Ldind below and
                            // the other stays beneath the sum.
                            expression.CompileLoadRef(scope, emitter);
                        }

                        il.Emit(OpCodes.Dup);
                        // The emitter counts stack depth separately from the IL, so the value
                        // pushed here by hand must be counted; the loop compilers rely on this
                        // count to pop leftovers.
                        emitter.Push();

                        string msg;
                        if (type.Equals(typeof(Int32)) ||
                            type.Equals(intByRef))
                        {
                            if (isReference)
                            {
                                il.Emit(OpCodes.Ldind_I4);
                            }
                            il.Emit(OpCodes.Ldc_I4_1);
                        }
                        else if (type.Equals(typeof(Double)) ||
                            type.Equals(doubleByRef))
                        {
                            if (isReference)
                            {
                                il.Emit(OpCodes.Ldind_R8);
                            }
                            il.Emit(OpCodes.Ldc_R8, (Double)1);
                        }
                        else
                        {
                            // Operands that are neither int nor double, by value or by ref, stop
                            // compilation with a ScriptException that carries the source line and
                            // column.
                            msg = String.Format("Expression {0}: Unable to increment values of type {1}. Line {2}, column {3}", Expression, type, LineNo, ColumnNo);
                            LogUtility.Error(msg);
                            throw new ScriptException(msg, LineNo, ColumnNo);
                        }
                        
                        il.Emit(OpCodes.Add);

                        // For a by-ref operand the store is given the element type, int or double,
                        // which matches the value that Add just produced.
                        Type assignType = isReference ? type.GetElementType() : type;
                        expression.CompileAssign(scope, emitter, assignType);

                        // On exit for our script the left side expression is on the stack
                        break;
                    }

                // <Postfix Increment%Decrement> ::= <Left Side Expression> 'dec'
                case 55:
                    {
                        Element expression = ntToken.Tokens[0].UserObject as Element;

                        Type type = expression.ComputeType(scope, null);
                        if (type.Equals(intByRef) ||
                            type.Equals(doubleByRef))
                        {
                            isReference = true;
                        }

                        expression.Compile(scope, emitter);
                        if (isReference)
                        {
                            expression.CompileLoadRef(scope, emitter);
                        }

                        // Same layout as the postfix increment but ending in Sub: a plain int 5
                        // stores 4 and leaves 5 on the stack as the result.
                        il.Emit(OpCodes.Dup);
                        emitter.Push();

                        string msg;
                        if (type.Equals(typeof(Int32)) ||
                            type.Equals(intByRef))
                        {
                            if (isReference)
                            {
                                il.Emit(OpCodes.Ldind_I4);
                            }
                            il.Emit(OpCodes.Ldc_I4_1);
                        }
                        else if (type.Equals(typeof(Double)) ||
                            type.Equals(doubleByRef))
                        {
                            if (isReference)
                            {
                                il.Emit(OpCodes.Ldind_R8);
                            }
                            il.Emit(OpCodes.Ldc_R8, (Double)1);
                        }
                        else
                        {
                            msg = String.Format("Expression {0}: Unable to decrement values of type {1}. Line {2}, column {3}", Expression, type, LineNo, ColumnNo);
                            LogUtility.Error(msg);
                            throw new ScriptException(msg, LineNo, ColumnNo);
                        }

                        il.Emit(OpCodes.Sub);

                        Type assignType = isReference ? type.GetElementType() : type;
                        expression.CompileAssign(scope, emitter, assignType);

                        // On exit for our script the left side expression is on the stack
                        break;
                    }

                // <Prefix Increment%Decrement> ::= 'inc' <Left Side Expression>
                case 70:
                    {
                        // A prefix increment expression will evaluate to the
                        // expression + 1 (add).

                        Element expression = ntToken.Tokens[1].UserObject as Element;

                        Type type = expression.ComputeType(scope, null);
                        if (type.Equals(intByRef) ||
                            type.Equals(doubleByRef))
                        {
                            isReference = true;
                        }

                        // A plain operand needs only its value. A by-ref operand needs its address
                        // twice: one copy to dereference and one left under the new value.
                        if (!isReference)
                        {
                            expression.Compile(scope, emitter);
                        }
                        else
                        {
                            // We assume that we are dealing with a primitive type
                            // so that we are dealing with a value type at this
                            // point.
                            expression.CompileLoadRef(scope, emitter);
                            il.Emit(OpCodes.Dup);
                            emitter.Push();
                        }

                        string msg;
                        if (type.Equals(typeof(Int32)) ||
                            type.Equals(intByRef))
                        {
                            if (isReference)
                            {
                                il.Emit(OpCodes.Ldind_I4);
                            }
                            il.Emit(OpCodes.Ldc_I4_1);
                        }
                        else if (type.Equals(typeof(Double)) ||
                            type.Equals(doubleByRef))
                        {
                            if (isReference)
                            {
                                il.Emit(OpCodes.Ldind_R8);
                            }
                            il.Emit(OpCodes.Ldc_R8, (Double)1);
                        }
                        else
                        {
                            // Unlike the postfix cases, an unsupported type here raises
                            // NotSupportedException without a source position.
                            msg = String.Format("Expression {0}: Unable to increment values of type {1}", Expression, type);
                            LogUtility.Error(msg);
                            throw new NotSupportedException(msg);
                        }

                        il.Emit(OpCodes.Add); // Now TOS is the expression value

                        // Now if we are doing an assignment

                        Type assignType = isReference ? type.GetElementType() : type;
                        // CompileAssign consumes the new value, and the operand is then compiled
                        // again so that the freshly stored value becomes the result: 5 is stored
                        // as 6 and 6 is reloaded.
                        expression.CompileAssign(scope, emitter, assignType);

                        // There is now the result we wish to obtain on TOS
                        expression.Compile(scope, emitter);
                        break;
                    }

                // <Prefix Increment%Decrement> ::= 'dec' <Left Side Expression>
                case 71:
                    {
                        // A prefix decrement expression will evaluate to the
                        // expression - 1 (sub).

                        Element expression = ntToken.Tokens[1].UserObject as Element;

                        Type type = expression.ComputeType(scope, null);
                        if (type.Equals(intByRef) ||
                            type.Equals(doubleByRef))
                        {
                            isReference = true;
                        }

                        if (!isReference)
                        {
                            expression.Compile(scope, emitter);
                        }
                        else
                        {
                            // We assume that we are dealing with a primitive type
                            // so that we are dealing with a value type at this
                            // point.
                            expression.CompileLoadRef(scope, emitter);
                            il.Emit(OpCodes.Dup);
                            emitter.Push();
                        }

                        string msg;
                        if (type.Equals(typeof(Int32)) ||
                            type.Equals(intByRef))
                        {
                            if (isReference)
                            {
                                il.Emit(OpCodes.Ldind_I4);
                            }
                            il.Emit(OpCodes.Ldc_I4_1);
                        }
                        else if (type.Equals(typeof(Double)) ||
                            type.Equals(doubleByRef))
                        {
                            if (isReference)
                            {
                                il.Emit(OpCodes.Ldind_R8);
                            }
                            il.Emit(OpCodes.Ldc_R8, (Double)1);
                        }
                        else
                        {
                            msg = String.Format("Expression {0}: Unable to increment values of type {1}", Expression, type);
                            LogUtility.Error(msg);
                            throw new NotSupportedException(msg);
                        }

                        // Mirrors the prefix increment with Sub: a plain int 5 is stored as 4, and
                        // the reload after the assignment yields 4.
                        il.Emit(OpCodes.Sub); // Now TOS is the expression value

                        // Now if we are doing an assignment

                        Type assignType = isReference ? type.GetElementType() : type;
                        expression.CompileAssign(scope, emitter, assignType);

                        // There is now the result we wish to obtain on TOS
                        expression.Compile(scope, emitter);
                        break;
                    }
            }
        }
        #endregion
    }
}
