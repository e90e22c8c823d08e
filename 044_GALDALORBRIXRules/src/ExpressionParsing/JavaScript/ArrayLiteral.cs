/*
 * Handles array literals in three ways. Evaluate builds an object array from the evaluated
 * elements. ComputeType infers a single element type by widening across the types of all elements.
 * Compile emits IL that allocates an array of that type in a local, stores each element with a
 * conversion where needed, and leaves the array on the stack. The empty literal evaluates to a
 * zero-length array but cannot be typed or compiled and throws ScriptException.
 */
#region Using Directives

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Scripting;

using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.Generic;

using com.calitha.goldparser;
#endregion

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// ArrayLiteral class
    /// </summary>
    ///--------------------------------------------------------------------------------
    public class ArrayLiteral : Element
    {
        #region Constructors (1) 

        /// <summary>
        /// Constructs a new instance of <c>ArrayLiteral</c>
        /// </summary>
        /// <param name="token"></param>
        ///--------------------------------------------------------------------------------
        public ArrayLiteral(Token token)
            : base(token)
        {
        }

        #endregion Constructors 

        #region Methods (3) 

        // Public Methods (3) 

        public override object Evaluate(IContext context, object input)
        {
            // Stays null for rule ids other than 19 and 20, so Evaluate then returns null.
            object[] elements = null;

            NonterminalToken nterm = (NonterminalToken)Token;
            switch (nterm.Rule.Id)
            {
                case 019: // ArrayLiteral ::= '[' ']' 
                    elements = new object[0];
                    break;
                case 020: // ArrayLiteral ::= '[' Elision+ ']'
                    {
                        Element el = nterm.Tokens[1].UserObject as Element;
                        object arg = el.Evaluate(context, null);
                        // A list node returns an ArgumentList whose values become the elements. A
                        // single non-list element is wrapped in a one-item array.
                        if (el is ArgumentListElement)
                        {
                            ArgumentList argList = arg as ArgumentList;
                            elements = argList.ArgumentValues.ToArray();
                        }
                        else
                        {
                            elements = new object[] { arg };
                        }
                        
                    }
                    break;
            }


            return elements;
        }

        public override Type ComputeType(IScope scope, Type inputType)
        {
            Type retType = null;
            NonterminalToken nterm = (NonterminalToken)Token;

            switch (nterm.Rule.Id)
            {
                case 019: // ArrayLiteral ::= '[' ']' 
                    // With no elements there is no type to infer, so the error is logged and then
                    // thrown.
                    string msg = string.Format("Unable to infer type of empty array. Line {0}, column {1}", LineNo, ColumnNo);
                    LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                    throw new ScriptException(msg, LineNo, ColumnNo);
                case 020: // ArrayLiteral ::= '[' Elision+ ']'
                    ArgumentListElement el = nterm.Tokens[1].UserObject as ArgumentListElement;
                    List<Type> typeList = new List<Type>();
                    if (el != null)
                    {
                        el.GetTypeList(scope, null, typeList);
                    }
                    else
                    {
                        // A single non-list element contributes just its own computed type.
                        typeList.Add((nterm.Tokens[1].UserObject as Element).ComputeType(scope, null));
                    }
                    // Starts from the first element's type and widens across the rest. A base type
                    // replaces its subtype, and a mix of Int32 and Double gives Double. Unrelated
                    // types give Object. For example, [1, 2.5] yields Double[] and [1, "a"] yields
                    // Object[].
                    Type elemType = typeList[0];
                    foreach (Type t in typeList)
                    {
                        if (!t.Equals(elemType))
                        {
                            if (t.IsAssignableFrom(elemType))
                            {
                                elemType = t;
                            }
                            else if (elemType.IsAssignableFrom(t))
                            {
                            }
                            else if (elemType.Equals(typeof(Int32)) && t.Equals(typeof(Double)))
                            {
                                elemType = typeof(Double);
                            }
                            else if (elemType.Equals(typeof(Double)) && t.Equals(typeof(Int32)))
                            {
                                elemType = typeof(Double);
                            }
                            else
                            {
                                elemType = typeof(Object);
                            }
                        }
                    }
                    if (elemType != null)
                    {
                        // MakeArrayType turns the element type T into T[].
                        retType = elemType.MakeArrayType();
                    }
                    break;
            }

            return retType;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            // AssignmentExpression or ArgumentList ending as a PrimaryExpression using this literal
            // should load this value on the stack.
            NonterminalToken nterm = (NonterminalToken)Token;
            // Only the rule named by this constant is compiled, and any other rule is logged and
            // thrown.
            if (nterm.Rule.Id != (int)RuleConstants.RULE_ARRAYLITERAL_LBRACKET_RBRACKET2)
            {
                string msg = string.Format("Unable to compile array literal: {0}. Line {1}, column {2}", Expression, LineNo, ColumnNo);
                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                throw new ScriptException(msg, LineNo, ColumnNo);
            }
            ArgumentListElement arg = nterm.Tokens[1].UserObject as ArgumentListElement;

            // Compute the actual target element type.
            Type arrayType = ComputeType(scope, null);
            // The array's element type is what Newarr and Stelem need.
            Type elemType = arrayType.GetElementType();


            List<Element> elements = new List<Element>();
            // Create a top level arg list containg any arg lists elements.
            if (arg != null)
            {
                // Collects the ArgumentListElement nodes, each compiled separately below. Their
                // count n becomes the array length.
                arg.FindElements(elements, (Element e) => e is ArgumentListElement, true, true);
            }
            else
            {
                elements.Add(nterm.Tokens[1].UserObject as Element);
            }
            int n = elements.Count;

            // A local holds the array so that each element store can reload it.
            LocalBuilder arrayLocal = emitter.ILGenerator.DeclareLocal(arrayType);

            // Initialize the argument list.
            emitter.ILGenerator.Emit(OpCodes.Ldc_I4, n);
            emitter.ILGenerator.Emit(OpCodes.Newarr, elemType);
            emitter.ILGenerator.Emit(OpCodes.Stloc, arrayLocal);

            int i = 0;
            // Types are listed in source order, so typeList[i] is the type of the element stored
            // at index i.
            List<Type> typeList = new List<Type>();
            if (arg != null)
            {
                arg.GetTypeList(scope, null, typeList);
            }
            else
            {
                typeList.Add(elements[0].ComputeType(scope, null));
            }
            foreach (Element e in elements)
            {
                ArgumentListElement a = e as ArgumentListElement;
                // push address of argument list on to stack.
                emitter.ILGenerator.Emit(OpCodes.Ldloc, arrayLocal);
                emitter.ILGenerator.Emit(OpCodes.Ldc_I4, i);
                if (a != null)
                {
                    // CompileSingleArgument compiles only this node's own argument. A plain
                    // Compile would also compile its left part and push the earlier elements.
                    a.CompileSingleArgument(scope, emitter);
                }
                else
                {
                    e.Compile(scope, emitter);
                }
                Type argType = typeList[i];
                // A value whose type differs from the array's element type is converted first. For
                // example, an Int32 stored into a Double[] inferred from [1, 2.5].
                if (!argType.Equals(elemType))
                {
                    _EmitImplicitConversion(elemType, argType, emitter);
                }
                emitter.ILGenerator.Emit(OpCodes.Stelem, elemType);
                // Updates the emitter's stack count after the store.
                emitter.Pop();
                ++i;
            }
            // Will get absorbed if needed by outer methods.             
            // Push address of argument list onto stack.
            emitter.ILGenerator.Emit(OpCodes.Ldloc, arrayLocal);
            // The array reference is left on the stack as the literal's value and recorded with
            // Push.
            emitter.Push();
        }


        #endregion Methods 

    }
}
