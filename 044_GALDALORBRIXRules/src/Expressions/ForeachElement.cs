/*
 * Turns a foreach loop over a collection, with an optional filter, into IL; also hands the same
 * loop to the code generator as source text and renders it back as literal text. Compile,
 * BuildCode and _GetSubElements read the same child layout: the type at 2, the variable at 3, the
 * collection at 5, and the body at 8, or at 9 with a filter at 6 when the rule is
 * RULE_ITERATION_COND. Compile declares the loop variable in the scope before emitting the loop,
 * and it throws if the scope already has a local with that name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.calitha.goldparser;
using System.Reflection;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
namespace GALDALOR.BRIX.Rules.Expressions
{
    public class ForeachElement : Element
    {
        public ForeachElement(Token token) : base(token) { }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            NonterminalToken ntToken = Token as NonterminalToken;
            // Only the RULE_ITERATION_COND rule carries a filter; every other rule id is read with
            // the body at child 8 and no filter.
            bool hasFilter = (ntToken.Rule.Id == (int)GrammarConstants.RULE_ITERATION_COND) ? true : false;
            Element varTypeElement = null;
            VarElement varElement = null;
            Element collectionElement = null;
            Element filterElement = null;
            Element statementsElement = null;

            // first determine as much info as possible from the parse tree itself.
            // if we cannot, then ask the client for it.
            varTypeElement = ntToken.Tokens[2].UserObject as Element;
            varElement = ntToken.Tokens[3].UserObject as VarElement;
            collectionElement = ntToken.Tokens[5].UserObject as Element;
            if (!hasFilter)
            {
                statementsElement = ntToken.Tokens[8].UserObject as Element;
            }
            else
            {
                statementsElement = ntToken.Tokens[9].UserObject as Element;
                // The filter child is cast with as, so a child of any other element type leaves
                // filterElement null.
                filterElement = ntToken.Tokens[6].UserObject as FilterElement;
            }
        
            // perform variable name resolution
            // first obtain values
            string varTypeName = varTypeElement.ComputeLiteralValue(null);
            string loopVarName = varElement.VarName;
            // Checked before anything is declared: an existing local with the loop variable's name
            // stops compilation instead of reusing that local.
            LocalBuilder declLocal = scope.TypedVariableList.GetLocal(loopVarName);
            if(declLocal != null)
            {
                throw new System.ApplicationException("For each element: Duplicate declaration of iteration variable " + loopVarName);
            }
            
            // First lets create the variables - we don't want to unnecessarily create variables
            // for none-sense loop variables
            Type loopVarType = Scope.BindType(scope, varTypeName);
            // BindType resolves the type name written in the loop header; null means no type of
            // that name was found, and the error quotes the whole loop's literal text.
            if (loopVarType == null)
            {
                throw new System.TypeLoadException(
                    String.Format("Type {0} declared for iteration variable in foreach expression {1} could not be found",
                    varTypeName, this.ComputeLiteralValue(null))); 
            }
            ILGenerator il = emitter.ILGenerator;
            ICLRScope clrScope = scope as ICLRScope;
            // The variable is added and bound only after its type resolves, so a failed lookup
            // creates no local; the local is then fetched again because the lookup above returned
            // null.
            clrScope.AddVar(loopVarName, loopVarType);
            clrScope.BindVariable(loopVarName, emitter);
            // redo
            LocalBuilder tvLocal = scope.TypedVariableList.GetLocal(loopVarName);
            
            // get the types that we need
            Type ICollectionType = typeof(System.Collections.ICollection);
            Type IEnumerableType = typeof(System.Collections.IEnumerable);
            Type IEnumType = typeof(System.Collections.IEnumerator);
            Type IDisposableType = typeof(System.IDisposable);
            Type ExceptionType = typeof(System.ApplicationException);
            // Locals hold the collection and the enumerator across iterations, so neither has to
            // stay on the evaluation stack while the body runs.
            LocalBuilder lbColl = il.DeclareLocal(ICollectionType);
            LocalBuilder lbGetEnum = il.DeclareLocal(IEnumType);
            LocalBuilder lbDisposable = il.DeclareLocal(IDisposableType);
            LocalBuilder lbException = il.DeclareLocal(ExceptionType);
            LocalBuilder boolLocal = il.DeclareLocal(typeof(bool));
            Label top = il.DefineLabel();
            Label checkEnd = il.DefineLabel();
            Label notException = il.DefineLabel();

            // first, cast to a collection
            collectionElement.Compile(scope, emitter);
            // Isinst leaves null when the value is not an ICollection, so the Brtrue below falls
            // through to the throw only in that case; a null collection also takes the throw path.
            il.Emit(OpCodes.Isinst, ICollectionType);
            il.Emit(OpCodes.Stloc, lbColl);
            // Stloc consumed the collection value, so the emitter's stack count drops by one to
            // match.
            emitter.Pop(1);
            il.Emit(OpCodes.Ldloc, lbColl);
            il.Emit(OpCodes.Brtrue, notException);
            // At run time a non-collection raises ApplicationException with this message; the
            // throw ends that path, so nothing is left on the stack at notException.
            ConstructorInfo exceptionctor = ExceptionType.GetConstructor(new Type[]{typeof(String)});
            il.Emit(OpCodes.Ldstr, "Unable to cast the collection in the foreach statement to an ICollection");
            il.Emit(OpCodes.Newobj, exceptionctor);
            il.Emit(OpCodes.Stloc, lbException);
            il.Emit(OpCodes.Ldloc, lbException);
            il.Emit(OpCodes.Throw);
            il.MarkLabel(notException);
            
            // GetEnumerator comes from IEnumerable, which ICollection extends, so it can be called
            // on the stored ICollection local.
            MethodInfo getEnumMethod = IEnumerableType.GetMethod("GetEnumerator");
            MethodInfo nextMethod = IEnumType.GetMethod("MoveNext");
            MethodInfo currentMethod = IEnumType.GetProperty("Current").GetGetMethod();
            
            il.Emit(OpCodes.Ldloc, lbColl);
            il.EmitCall(OpCodes.Callvirt, getEnumMethod, null);
            il.Emit(OpCodes.Stloc, lbGetEnum);
            // Jumping straight to the MoveNext test means Current is never read before the first
            // MoveNext, and an empty collection skips the body entirely.
            il.Emit(OpCodes.Br, checkEnd);
            
            il.MarkLabel(top);
            // load the collection to enumerate
            il.Emit(OpCodes.Ldloc, lbGetEnum);
            // get the current enumerable element - invoke the get method
            il.EmitCall(OpCodes.Callvirt, currentMethod, null);
            // cast the element to the appropriate type        
            if(loopVarType.IsValueType)
            {
                // Current returns object, so a value-type loop variable is unboxed and copied out
                // with Ldobj; a reference type goes through Castclass, which throws
                // InvalidCastException when an element is of another type.
                il.Emit(OpCodes.Unbox, loopVarType);
                il.Emit(OpCodes.Ldobj, loopVarType);
            }
            else
            {
                il.Emit(OpCodes.Castclass, loopVarType);
            }
            // store it in our iteration variable
            il.Emit(OpCodes.Stloc, tvLocal);
            // Compile filter element
            if(hasFilter == true)
            {
                // emit filter element code, and verify that it is of the right type
                filterElement.Compile(scope, emitter);
                // A false filter skips the body and goes on to the next MoveNext; Brfalse pops the
                // filter value, which Pop(1) mirrors in the emitter's count.
                il.Emit(OpCodes.Brfalse, checkEnd);
                emitter.Pop(1);
            }
            // The depth before the body is recorded so that whatever the statements leave can be
            // dropped; otherwise values would pile up on the stack with each iteration.
            int nStack = emitter.StackCounter;
            // Compile the statements Element
            statementsElement.Compile(scope, emitter);
            // Each pass emits one IL Pop and takes emitter.Pop's result as the new depth, stopping
            // once the depth is back to nStack.
            for(int diff = emitter.StackCounter; diff > nStack; diff = emitter.Pop(1))
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
            }
            // checkEnd is the loop test: MoveNext is called on the stored enumerator and control
            // branches back to top while it returns true, otherwise it falls out after the loop.
            il.MarkLabel(checkEnd);
            // push the current IEnum ref onto the stack
            il.Emit(OpCodes.Ldloc, lbGetEnum);
            // get the next value
            il.EmitCall(OpCodes.Callvirt, nextMethod, null);
            // check if we are done
            il.Emit(OpCodes.Brtrue, top);
        }
        /// <summary>
        /// Produces source text through the emitter's CodeGenerator instead of IL; the filter
        /// argument is null when the rule has no filter.
        /// </summary>
        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            NonterminalToken ntToken = Token as NonterminalToken;
            bool hasFilter = (ntToken.Rule.Id == (int)GrammarConstants.RULE_ITERATION_COND) ? true : false;
            Element varTypeElement = null;
            VarElement varElement = null;
            Element collectionElement = null;
            Element filterElement = null;
            Element statementsElement = null;

            // first determine as much info as possible from the parse tree itself.
            // if we cannot, then ask the client for it.
            varTypeElement = ntToken.Tokens[2].UserObject as Element;
            varElement = ntToken.Tokens[3].UserObject as VarElement;
            collectionElement = ntToken.Tokens[5].UserObject as Element;
            if (!hasFilter)
            {
                statementsElement = ntToken.Tokens[8].UserObject as Element;
            }
            else
            {
                filterElement = ntToken.Tokens[6].UserObject as FilterElement;
                statementsElement = ntToken.Tokens[9].UserObject as Element;
            }
        
            // perform variable name resolution
            // first obtain values
            string varTypeName = varTypeElement.ComputeLiteralValue(null);
            string loopVarName = varElement.VarName;
            if(!hasFilter)
            {
                emitter.CodeGenerator.EmitForeachBlock(scope, emitter, codeBuilder, varTypeName, 
                                                   loopVarName, 
                                                    collectionElement, statementsElement, null, "\t");
            }
            else
            {
                filterElement = ntToken.Tokens[6].UserObject as FilterElement;
                statementsElement = ntToken.Tokens[9].UserObject as Element;
                emitter.CodeGenerator.EmitForeachBlock(scope, emitter, codeBuilder, varTypeName, loopVarName, 
                                                    collectionElement, statementsElement, filterElement, "\t");
            }
            
        }// BuildCode method

        /// <summary>
        /// Rebuilds the loop's text from each child's own literal form; if the children render as
        /// int, i and list with no filter, the result is foreach(int i in list ){ ... }, with a
        /// space before the closing parenthesis because of the separate appends.
        /// </summary>
        internal override void EvaluateLiteral(IContext context, 
                                                ref StringBuilder input)
        {
            Element varTypeElement;
            VarElement varElement;            
            Element collectionElement;
            Element filterElement;
            Element statementsElement;            

            bool hasFilter;
            
            NonterminalToken ntToken = Token as NonterminalToken;
            this._GetSubElements(ntToken, out varTypeElement, out varElement, 
                                                    out collectionElement, 
                                                    out hasFilter, 
                                                    out filterElement, 
                                                    out statementsElement);
            input.Append("foreach(");
            varTypeElement.EvaluateLiteral(context, ref input);
            input.Append(" ");
            varElement.EvaluateLiteral(context, ref input);
            input.Append(" in ");
            collectionElement.EvaluateLiteral(context, ref input);
            if(hasFilter == true)
            {
                input.Append(" where ");
                filterElement.EvaluateLiteral(context, ref input);
            }
            input.Append(" ");
            input.Append(")");
            input.Append("{ ");
            statementsElement.EvaluateLiteral(context, ref input);
            input.Append(" }");
        }

        /// <summary>
        /// Child lookup used by EvaluateLiteral, with the same indices as Compile and BuildCode;
        /// filterElement is set to null first so that the out parameter is assigned when there is
        /// no filter.
        /// </summary>
        private void _GetSubElements(NonterminalToken ntToken,
                                                            out Element varTypeElement, 
                                                            out VarElement varElement, 
                                                            out Element collectionElement, 
                                                            out bool hasFilter, 
                                                            out Element filterElement, 
                                                            out Element statementsElement)
        {
            hasFilter = (ntToken.Rule.Id == (int)GrammarConstants.RULE_ITERATION_COND) ? true : false;
            varTypeElement = ntToken.Tokens[2].UserObject as Element;
            varElement = ntToken.Tokens[3].UserObject as VarElement;
            collectionElement = ntToken.Tokens[5].UserObject as Element;
            filterElement = null;
            if (hasFilter == false)
            {
                statementsElement = ntToken.Tokens[8].UserObject as Element;
            }
            else
            {
                filterElement = ntToken.Tokens[6].UserObject as FilterElement;
                statementsElement = ntToken.Tokens[9].UserObject as Element;
            }
            return;
        }// private void _GetSubElements

    } // class ForeachElement : Element
    
} // namespace GALDALOR.BRIX.Rules.Expressions
